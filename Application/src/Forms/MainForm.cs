/*
 * Runs the main window. Menu items carry ActionType tags, which OnMenuAction hands to ContAction,
 * and MainForm_KeyDown sends raw key data there too. One combo box picks the view driver, a second
 * edits and applies the packet filter, and five gate buttons each hold one selected gate.
 * ContProfile.Instance.AppState is the shared state: the constructor and LoadProfile read window
 * and gate settings from it, and MainForm_SizeChanged and OnProfileBackup write them back. Menus
 * must be tagged before LoadProfile runs, because MenuTextUpdate unboxes each tag, and closing the
 * form ends the program through Program.Shutdown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Application.Controllers;
using Application.Controls;
using Application.Interface;
using Application.Modules;
using Application.Setup;
using SDK;
using SDK.General;
using SDK.Packets;
using VDK;

namespace Application.Forms
{
    /// <summary>
    /// メインフォーム
    /// </summary>
    internal partial class MainForm : Form
    {
        #region <Constant Definition>

        /// <summary>ゲートボタンの幅</summary>
        private const int GATE_BUTTON_WIDTH = 140;

        /// <summary>ゲートボタンの高さ</summary>
        private const int GATE_BUTTON_HEIGHT = 32;

        /// <summary>ゲートコントローラーリストボックスの幅</summary>
        private const int GATE_CONTROLLER_WIDTH = 120;

        #endregion

        #region <Private Fields>

        /// <summary>ゲートコントローラーボタン#1</summary>
        private GateButton GateBtn_01;

        /// <summary>ゲートコントローラーボタン#2</summary>
        private GateButton GateBtn_02;

        /// <summary>ゲートコントローラーボタン#3</summary>
        private GateButton GateBtn_03;

        /// <summary>ゲートコントローラーボタン#4</summary>
        private GateButton GateBtn_04;

        /// <summary>ゲートコントローラーボタン#5</summary>
        private GateButton GateBtn_05;

        #endregion

        /// <summary>
        /// Each Initialize step below works on controls created by InitializeComponent, so that
        /// call has to stay first. Choosing the view driver and applying localized menu texts and
        /// shortcuts are not done here; LoadProfile does those.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // メニューバーの初期化
            InitializeMenuBar();

            // ビュータイプの初期化
            InitializeViewType();

            // フィルターの初期化
            InitializeFilter();

            // ゲートボタンの初期化
            InitializeGateButton();

            // ステータスバーの初期化
            InitializeStatusBar();

            // タイトルバー情報の更新
            TitleUpdate();

            // アイコン設定
            Icon = SetupProfile.FormIcon;

            // ウィンドウ状態に関する設定
            WindowState = ContProfile.Instance.AppState.MainFormState;
            // AppState's size is only written while the window is in Normal state (see
            // MainForm_SizeChanged), so it holds the restored size even when the stored state is
            // Maximized.
            Location = ContProfile.Instance.AppState.MainFormPosition;
            Size = ContProfile.Instance.AppState.MainFormSize;

            // ウィンドウサイズの変更を記録
            // Hooked only now: the scaling in InitializeComponent changes the size too, and would
            // overwrite the saved state and size before they are applied.
            SizeChanged += MainForm_SizeChanged;

            // プロファイルの保存前イベントをフック
            ContProfile.Instance.SaveReady += OnProfileBackup;

            // オブジェクトが破棄された時のイベント
            Disposed += OnDisposed;
        }

        /// <summary>
        /// メニューバーの初期化
        /// </summary>
        private void InitializeMenuBar()
        {
            // 各アクションにタグを割り当てる
            // ※タグ注入方式によるアクションの一元管理を行っている。
            Menu_File_Open.Tag = ActionType.FileOpen;
            // The designer hooks every item below to OnMenuAction, which reads the tag to know
            // which ActionType to run, and MenuTextUpdate casts the same tags to look up
            // shortcuts. A new menu item therefore needs both a Click hook and a tag here.
            Menu_File_Save.Tag = ActionType.FileSave;
            Menu_File_SaveAs.Tag = ActionType.FileSaveAs;
            Menu_File_AutoLog.Tag = ActionType.Toggle_AutoLogState;
            Menu_File_Exit.Tag = ActionType.Shutdown;
            Menu_Edit_ScreenClear.Tag = ActionType.ScreenClear;
            Menu_Edit_BufferClear.Tag = ActionType.PacketClear;
            Menu_View_AutoScroll.Tag = ActionType.Toggle_AutoScrollState;
            Menu_Tool_Script.Tag = ActionType.Show_ScriptOpenDialog;
            Menu_Tool_RelaySetting.Tag = ActionType.Show_RelaySettingDialog;
            Menu_Tool_Option.Tag = ActionType.Show_OptionSettingDialog;
            Menu_Help_Version.Tag = ActionType.Show_VersionDialog;
        }

        /// <summary>
        /// ビュータイプコンボボックスの初期化
        /// </summary>
        private void InitializeViewType()
        {
            // BeginUpdate and EndUpdate stop a redraw per item while the list is replaced, and
            // clearing first keeps a repeated call from duplicating drivers. The items are the
            // driver objects themselves, so SelectedItem can later be cast back to ViewDriver;
            // nothing is selected here.
            CBox_ViewType.BeginUpdate();
            CBox_ViewType.Items.Clear();
            CBox_ViewType.Items.AddRange(ContView.Instance.ViewManager.Drivers);
            CBox_ViewType.EndUpdate();
        }

        /// <summary>
        /// フィルターの初期化
        /// </summary>
        private void InitializeFilter()
        {
            // フィルター文字列のロケール対応
            Label_PacketFilter.Text = ContLocale.Instance.Language.ToolBar_Filter;

            // フィルターに関する情報を更新
            PacketFilterUpdate();
        }

        /// <summary>
        /// ゲートボタンの初期化
        /// </summary>
        private void InitializeGateButton()
        {
            // The five buttons are built in code, each with a fixed 140x32 size (AutoSize off so
            // its text cannot resize it) and its own color. Each gate is looked up from the GUID
            // that AppState stores for that slot.
            GateBtn_01 = new GateButton();
            GateBtn_02 = new GateButton();
            GateBtn_03 = new GateButton();
            GateBtn_04 = new GateButton();
            GateBtn_05 = new GateButton();

            // ゲートボタンの設定
            GateBtn_01.AutoSize = false;
            GateBtn_01.Width = GATE_BUTTON_WIDTH;
            GateBtn_01.Height = GATE_BUTTON_HEIGHT;
            GateBtn_01.BackColor = Color.LightGoldenrodYellow;
            GateBtn_01.SelectedGate = ContGate.Instance.FindGate(ContProfile.Instance.AppState.GateControllerAssignID_01);

            GateBtn_02.AutoSize = false;
            GateBtn_02.Width = GATE_BUTTON_WIDTH;
            GateBtn_02.Height = GATE_BUTTON_HEIGHT;
            GateBtn_02.BackColor = Color.LightBlue;
            GateBtn_02.SelectedGate = ContGate.Instance.FindGate(ContProfile.Instance.AppState.GateControllerAssignID_02);

            GateBtn_03.AutoSize = false;
            GateBtn_03.Width = GATE_BUTTON_WIDTH;
            GateBtn_03.Height = GATE_BUTTON_HEIGHT;
            GateBtn_03.BackColor = Color.LightPink;
            GateBtn_03.SelectedGate = ContGate.Instance.FindGate(ContProfile.Instance.AppState.GateControllerAssignID_03);

            GateBtn_04.AutoSize = false;
            GateBtn_04.Width = GATE_BUTTON_WIDTH;
            GateBtn_04.Height = GATE_BUTTON_HEIGHT;
            GateBtn_04.BackColor = Color.LightGreen;
            GateBtn_04.SelectedGate = ContGate.Instance.FindGate(ContProfile.Instance.AppState.GateControllerAssignID_04);

            GateBtn_05.AutoSize = false;
            GateBtn_05.Width = GATE_BUTTON_WIDTH;
            GateBtn_05.Height = GATE_BUTTON_HEIGHT;
            GateBtn_05.BackColor = Color.LightSalmon;
            GateBtn_05.SelectedGate = ContGate.Instance.FindGate(ContProfile.Instance.AppState.GateControllerAssignID_05);

            // ゲートボタンを登録
            Panel_GateButtons.Controls.Add(GateBtn_01);
            // Buttons are laid out left to right in this order, so slot 1 is leftmost. The panel
            // is docked at the top and is 36 pixels high, and CommView_Main is positioned at y=36
            // just below it.
            Panel_GateButtons.Controls.Add(GateBtn_02);
            Panel_GateButtons.Controls.Add(GateBtn_03);
            Panel_GateButtons.Controls.Add(GateBtn_04);
            Panel_GateButtons.Controls.Add(GateBtn_05);

        }

        /// <summary>
        /// ステータスバーの初期化
        /// </summary>
        private void InitializeStatusBar()
        {
        }

        /// <summary>
        /// オブジェクトの破棄が完了した時のイベント
        /// </summary>
        private void OnDisposed(object sender, EventArgs e)
        {
        }

        /// <summary>ゲートコントローラー#1</summary>
        public MdGate Gate01
        {
            // Returns the gate the button holds at the moment, which can be null, as
            // OnProfileBackup allows for.
            get { return GateBtn_01.SelectedGate; }
        }

        /// <summary>ゲートコントローラー#2</summary>
        public MdGate Gate02
        {
            get { return GateBtn_02.SelectedGate; }
        }

        /// <summary>ゲートコントローラー#3</summary>
        public MdGate Gate03
        {
            get { return GateBtn_03.SelectedGate; }
        }

        /// <summary>ゲートコントローラー#4</summary>
        public MdGate Gate04
        {
            get { return GateBtn_04.SelectedGate; }
        }

        /// <summary>ゲートコントローラー#5</summary>
        public MdGate Gate05
        {
            get { return GateBtn_05.SelectedGate; }
        }

        /// <summary>
        /// プロファイル保存前のバックアップ
        /// </summary>
        private void OnProfileBackup()
        {
            // Runs when ContProfile raises SaveReady, so the saved profile holds the current
            // button choices. A button with no gate stores Guid.Empty, and that GUID is what the
            // constructor and LoadProfile pass to FindGate on the next load.
            ContProfile.Instance.AppState.GateControllerAssignID_01 = GateBtn_01.SelectedGate != null ? GateBtn_01.SelectedGate.ID : Guid.Empty;
            ContProfile.Instance.AppState.GateControllerAssignID_02 = GateBtn_02.SelectedGate != null ? GateBtn_02.SelectedGate.ID : Guid.Empty;
            ContProfile.Instance.AppState.GateControllerAssignID_03 = GateBtn_03.SelectedGate != null ? GateBtn_03.SelectedGate.ID : Guid.Empty;
            ContProfile.Instance.AppState.GateControllerAssignID_04 = GateBtn_04.SelectedGate != null ? GateBtn_04.SelectedGate.ID : Guid.Empty;
            ContProfile.Instance.AppState.GateControllerAssignID_05 = GateBtn_05.SelectedGate != null ? GateBtn_05.SelectedGate.ID : Guid.Empty;
        }

        /// <summary>
        /// フォームが閉じられた時の動作
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this window ends the whole program, not just the form.
            Program.Shutdown();
        }

        /// <summary>
        /// メニューバーの動作
        /// </summary>
        private void OnMenuAction(object sender, EventArgs e)
        {
            // Every menu Click hook points here. A null tag, or one that is not an ActionType,
            // makes the is check false, so the click is ignored instead of throwing on the cast.
            // After the action runs, MenuStateUpdate re-reads AppState so the AutoLog and
            // AutoScroll check marks follow whatever the action changed.
            var menu = sender as ToolStripItem;
            if (menu == null)
                return;
            if (!(menu.Tag is ActionType))
                return;

            // Actionの実行
            ContAction.Instance.Exec((ActionType)menu.Tag);

            // メニューの状態を更新
            MenuStateUpdate();
        }

        /// <summary>
        /// プロファイルの展開
        /// </summary>
        public void LoadProfile()
        {
            // パケットビュー
            CBox_ViewType.SelectedItem = ContView.Instance.ViewManager.LoadDriver(ContProfile.Instance.AppState.SelectView);

            // ドライバが見つからなかった場合は、リストの先頭にある項目を表示する
            if (CBox_ViewType.SelectedIndex < 0)
                CBox_ViewType.SelectedIndex = 0;

            // ゲートボタンの展開
            GateBtn_01.SelectedGate = ContGate.Instance.FindGate(ContProfile.Instance.AppState.GateControllerAssignID_01);
            // These repeat the constructor's lookups against the AppState in effect now, so the
            // buttons follow a profile that was loaded after construction.
            GateBtn_02.SelectedGate = ContGate.Instance.FindGate(ContProfile.Instance.AppState.GateControllerAssignID_02);
            GateBtn_03.SelectedGate = ContGate.Instance.FindGate(ContProfile.Instance.AppState.GateControllerAssignID_03);
            GateBtn_04.SelectedGate = ContGate.Instance.FindGate(ContProfile.Instance.AppState.GateControllerAssignID_04);
            GateBtn_05.SelectedGate = ContGate.Instance.FindGate(ContProfile.Instance.AppState.GateControllerAssignID_05);

            // メニューバーのテキスト情報の展開
            MenuTextUpdate();

            // メニューバーの状態情報の展開
            MenuStateUpdate();
        }

        /// <summary>
        /// タイトルバー情報の更新
        /// </summary>
        public void TitleUpdate()
        {
            // The title is always GateDebugger, with " - " and the localized script-running text
            // added only while ContScript reports a running script; the {0:G} format leaves a
            // string argument unchanged. Nothing here tracks the script, so the method must be
            // called again when the script state changes.
            StringBuilder title = new StringBuilder();
            title.Append("GateDebugger");

            // スクリプト状態の確認
            if (ContScript.Instance.ScriptRunning)
                title.AppendFormat(" - {0:G}", ContLocale.Instance.Language.MainForm_Title_ScriptRunning);

            this.Text = title.ToString();
        }

        /// <summary>
        /// メニューバーのテキスト情報の展開
        /// </summary>
        private void MenuTextUpdate()
        {
            // メニュー情報
            Menu_File.Text = ContLocale.Instance.Language.Menu_File;
            // These replace the designer's Japanese captions with the current ContLocale language,
            // so the designer captions show only until LoadProfile runs.
            Menu_File_Open.Text = ContLocale.Instance.Language.Menu_File_Open;
            Menu_File_Save.Text = ContLocale.Instance.Language.Menu_File_Save;
            Menu_File_SaveAs.Text = ContLocale.Instance.Language.Menu_File_SaveAs;
            Menu_File_AutoLog.Text = ContLocale.Instance.Language.Menu_File_AutoLog;
            Menu_File_Exit.Text = ContLocale.Instance.Language.Menu_File_Exit;
            Menu_Edit.Text = ContLocale.Instance.Language.Menu_Edit;
            Menu_Edit_ScreenClear.Text = ContLocale.Instance.Language.Menu_Edit_ScreenClear;
            Menu_Edit_BufferClear.Text = ContLocale.Instance.Language.Menu_Edit_BufferClear;
            Menu_View.Text = ContLocale.Instance.Language.Menu_View;
            Menu_View_AutoScroll.Text = ContLocale.Instance.Language.Menu_View_AutoScroll;
            Menu_Tool.Text = ContLocale.Instance.Language.Menu_Tool;
            Menu_Tool_Script.Text = ContLocale.Instance.Language.Menu_Tool_Script;
            Menu_Tool_RelaySetting.Text = ContLocale.Instance.Language.Menu_Tool_RelaySetting;
            Menu_Tool_Option.Text = ContLocale.Instance.Language.Menu_Tool_Option;
            Menu_Help.Text = ContLocale.Instance.Language.Menu_Help;
            Menu_Help_Version.Text = ContLocale.Instance.Language.Menu_Help_Version;

            // ショートカット
            Menu_File_Open.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_File_Open.Tag);
            // Shortcuts come from ContAction's key mapping for each tag and replace the designer's
            // Ctrl+O and Ctrl+S. Each cast unboxes a tag set in InitializeMenuBar and throws if
            // that tag is missing.
            Menu_File_Save.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_File_Save.Tag);
            Menu_File_SaveAs.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_File_SaveAs.Tag);
            Menu_File_AutoLog.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_File_AutoLog.Tag);
            Menu_File_Exit.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_File_Exit.Tag);
            Menu_Edit_ScreenClear.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_Edit_ScreenClear.Tag);
            Menu_Edit_BufferClear.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_Edit_BufferClear.Tag);
            Menu_View_AutoScroll.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_View_AutoScroll.Tag);
            Menu_Tool_Script.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_Tool_Script.Tag);
            Menu_Tool_RelaySetting.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_Tool_RelaySetting.Tag);
            Menu_Tool_Option.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_Tool_Option.Tag);
            Menu_Help_Version.ShortcutKeys = ContAction.Instance.GetKeysFromAction((ActionType)Menu_Help_Version.Tag);
        }

        /// <summary>
        /// メニューバーの状態を更新
        /// </summary>
        private void MenuStateUpdate()
        {
            // The check marks only mirror AppState. CheckOnClick is not set on these items, so
            // clicking does not flip Checked, and this refresh is what updates them.
            Menu_File_AutoLog.Checked = ContProfile.Instance.AppState.AutoLogState;
            Menu_View_AutoScroll.Checked = ContProfile.Instance.AppState.AutoScrollState;
        }

        /// <summary>
        /// パケットフィルター情報の更新
        /// </summary>
        private void PacketFilterUpdate()
        {
            // Rebuilds the drop-down from ContView's recent filters, asking for
            // AppOption.RecentFilterLogNum entries. Clearing first keeps repeated calls from
            // stacking duplicates, and BeginUpdate and EndUpdate hold off redraws until the list
            // is complete.
            CBox_PacketFilter.BeginUpdate();
            CBox_PacketFilter.Items.Clear();
            CBox_PacketFilter.Items.AddRange(ContView.Instance.GetRecentFilters(ContProfile.Instance.AppOption.RecentFilterLogNum).ToArray());
            CBox_PacketFilter.EndUpdate();
        }

        /// <summary>
        /// 指定したビューを表示
        /// </summary>
        public void SelectView(ViewControl viewc)
        {
            // Hands the control straight to CommView_Main, the view area under the gate buttons.
            CommView_Main.SelectView(viewc);
        }

        /// <summary>
        /// ビュータイプが選択された時のイベント
        /// </summary>
        private void CBox_ViewType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Fires on a user's choice and also when LoadProfile sets SelectedItem or
            // SelectedIndex, so loading a profile switches ContView to the stored driver. When
            // SelectedItem is null (index -1) the cast gives null and nothing changes.
            // LoadProfile's fallback to index 0 needs at least one driver in the list.
            var driver = CBox_ViewType.SelectedItem as ViewDriver;
            if (driver == null)
                return;

            ContView.Instance.SelectView(driver.ID);
        }

        /// <summary>
        /// ドラッグ＆ドロップのホバー時
        /// </summary>
        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only file-list drags are accepted, as Copy. For any other data Effect keeps its
            // default of None, which refuses the drop so MainForm_DragDrop is not raised.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// ドラッグ＆ドロップ時
        /// </summary>
        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            // All dropped paths go to ContChrome in one call, in the order the drag data lists
            // them. A payload that is not a string array is ignored.
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null)
                return;

            // 受信したファイルを全て開く
            ContChrome.Instance.DragDropOpen(files);
        }

        /// <summary>
        /// ウィンドウのサイズが変更された時のイベント
        /// </summary>
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // ウィンドウサイズ
            if (WindowState == FormWindowState.Normal)
            {
                // Size is saved only in Normal state, so maximizing or minimizing does not
                // overwrite the restored size. For example, maximizing a 723x506 window leaves
                // 723x506 stored and records only Maximized as the state.
                ContProfile.Instance.AppState.MainFormSize = Size;
            }

            // ウィンドウ状態
            ContProfile.Instance.AppState.MainFormState = WindowState;
        }

        /// <summary>
        /// パケットフィルターの更新イベント
        /// </summary>
        private void CBox_PacketFilter_TextUpdate(object sender, EventArgs e)
        {
            // Runs on each edit. Non-empty text is parsed with CreateFilter only to color the box:
            // light sky blue when a filter came back, light pink when it was null. Empty text
            // resets the box to white, and nothing is applied to the view here; that waits for
            // Return.
            string filter_string = CBox_PacketFilter.Text;
            PacketFilter filter = null;

            if (filter_string != null && filter_string.Length > 0)
            {
                // フィルター式を有効化した場合は、色を変更して解析結果を報知する
                filter = ContPacket.Instance.CreateFilter(filter_string);
                CBox_PacketFilter.BackColor = (filter != null) ? Color.LightSkyBlue : Color.LightPink;
            }
            else
            {
                CBox_PacketFilter.BackColor = Color.White;
            }
        }

        /// <summary>
        /// パケットフィルターでのキー操作
        /// </summary>
        private void CBox_PacketFilter_KeyDown(object sender, KeyEventArgs e)
        {
            // Return passes the text as typed to SetDrawFilter, whatever color TextUpdate gave it.
            // The drop-down is then rebuilt, since the recent-filter list may now include this
            // text.
            if (e.KeyCode == Keys.Return)
            {
                // 正常なフィルター値を登録して、受信バッファへドロー解析を実行する
                ContView.Instance.SetDrawFilter(CBox_PacketFilter.Text);

                // フィルター内容一覧が更新された可能性があるので、一覧を更新しておく。
                PacketFilterUpdate();
            }
        }

        /// <summary>
        /// KeyPreview is on, so this handler sees key presses before the focused control, including
        /// typing in the filter box. KeyData carries modifiers, so Ctrl+S arrives as Keys.S |
        /// Keys.Control, and ContAction decides which action, if any, that maps to.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            ContAction.Instance.Exec(e.KeyData);
        }
    }
}

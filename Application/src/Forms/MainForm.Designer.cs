namespace Application.Forms
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.StatusStrip StatusBar_Main;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem Menu_File;
        private System.Windows.Forms.ToolStripMenuItem Menu_File_Open;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem Menu_File_Save;
        private System.Windows.Forms.ToolStripMenuItem Menu_File_SaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem Menu_File_Exit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem Menu_Edit;
        private System.Windows.Forms.ToolStripMenuItem Menu_Edit_ScreenClear;
        private System.Windows.Forms.ToolStripMenuItem Menu_Edit_BufferClear;
        private System.Windows.Forms.ToolStripMenuItem Menu_Tool;
        private System.Windows.Forms.ToolStripMenuItem Menu_Tool_Script;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem Menu_Tool_Option;
        private System.Windows.Forms.ToolStripMenuItem Menu_Help;
        private System.Windows.Forms.ToolStripMenuItem Menu_Help_Version;
        private System.Windows.Forms.ToolStripComboBox CBox_ViewType;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private Application.Controls.CommView CommView_Main;
        private System.Windows.Forms.ToolStripMenuItem Menu_File_AutoLog;
        private System.Windows.Forms.ToolStripMenuItem Menu_View;
        private System.Windows.Forms.ToolStripMenuItem Menu_View_AutoScroll;
        private System.Windows.Forms.ToolStripMenuItem Menu_Tool_RelaySetting;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel Label_PacketFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripComboBox CBox_PacketFilter;
        private System.Windows.Forms.FlowLayoutPanel Panel_GateButtons;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナのサポートに必要なメソッドです。
        /// このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.StatusBar_Main = new System.Windows.Forms.StatusStrip();
            this.Panel_GateButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.CommView_Main = new Application.Controls.CommView();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.Menu_File = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_File_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_File_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_File_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_File_AutoLog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_File_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Edit_ScreenClear = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Edit_BufferClear = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_View = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_View_AutoScroll = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Tool = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Tool_Script = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_Tool_RelaySetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_Tool_Option = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Help_Version = new System.Windows.Forms.ToolStripMenuItem();
            this.CBox_ViewType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.Label_PacketFilter = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.CBox_PacketFilter = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.StatusBar_Main);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.Panel_GateButtons);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.CommView_Main);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(723, 429);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(723, 506);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // StatusBar_Main
            // 
            this.StatusBar_Main.Dock = System.Windows.Forms.DockStyle.None;
            this.StatusBar_Main.Location = new System.Drawing.Point(0, 0);
            this.StatusBar_Main.Name = "StatusBar_Main";
            this.StatusBar_Main.ShowItemToolTips = true;
            this.StatusBar_Main.Size = new System.Drawing.Size(723, 22);
            this.StatusBar_Main.TabIndex = 1;
            // 
            // Panel_GateButtons
            // 
            this.Panel_GateButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.Panel_GateButtons.Location = new System.Drawing.Point(0, 0);
            this.Panel_GateButtons.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.Panel_GateButtons.Name = "Panel_GateButtons";
            this.Panel_GateButtons.Size = new System.Drawing.Size(723, 36);
            this.Panel_GateButtons.TabIndex = 1;
            // 
            // CommView_Main
            // 
            this.CommView_Main.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CommView_Main.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.CommView_Main.Location = new System.Drawing.Point(0, 36);
            this.CommView_Main.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.CommView_Main.Name = "CommView_Main";
            this.CommView_Main.Size = new System.Drawing.Size(723, 390);
            this.CommView_Main.TabIndex = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_File,
            this.Menu_Edit,
            this.Menu_View,
            this.Menu_Tool,
            this.Menu_Help,
            this.CBox_ViewType});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(723, 30);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // Menu_File
            // 
            this.Menu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_File_Open,
            this.toolStripSeparator,
            this.Menu_File_Save,
            this.Menu_File_SaveAs,
            this.toolStripSeparator3,
            this.Menu_File_AutoLog,
            this.toolStripSeparator4,
            this.Menu_File_Exit});
            this.Menu_File.Name = "Menu_File";
            this.Menu_File.Size = new System.Drawing.Size(85, 26);
            this.Menu_File.Text = "ファイル(&F)";
            // 
            // Menu_File_Open
            // 
            this.Menu_File_Open.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Menu_File_Open.Name = "Menu_File_Open";
            this.Menu_File_Open.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
            this.Menu_File_Open.Size = new System.Drawing.Size(201, 22);
            this.Menu_File_Open.Text = "開く(&O)";
            this.Menu_File_Open.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(198, 6);
            // 
            // Menu_File_Save
            // 
            this.Menu_File_Save.Image = ((System.Drawing.Image)(resources.GetObject("Menu_File_Save.Image")));
            this.Menu_File_Save.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Menu_File_Save.Name = "Menu_File_Save";
            this.Menu_File_Save.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
            this.Menu_File_Save.Size = new System.Drawing.Size(201, 22);
            this.Menu_File_Save.Text = "上書き保存(&S)";
            this.Menu_File_Save.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // Menu_File_SaveAs
            // 
            this.Menu_File_SaveAs.Name = "Menu_File_SaveAs";
            this.Menu_File_SaveAs.Size = new System.Drawing.Size(201, 22);
            this.Menu_File_SaveAs.Text = "名前を付けて保存(&A)";
            this.Menu_File_SaveAs.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(198, 6);
            // 
            // Menu_File_AutoLog
            // 
            this.Menu_File_AutoLog.Name = "Menu_File_AutoLog";
            this.Menu_File_AutoLog.Size = new System.Drawing.Size(201, 22);
            this.Menu_File_AutoLog.Text = "自動ログ(&L)";
            this.Menu_File_AutoLog.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(198, 6);
            // 
            // Menu_File_Exit
            // 
            this.Menu_File_Exit.Name = "Menu_File_Exit";
            this.Menu_File_Exit.Size = new System.Drawing.Size(201, 22);
            this.Menu_File_Exit.Text = "終了(&X)";
            this.Menu_File_Exit.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // Menu_Edit
            // 
            this.Menu_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Edit_ScreenClear,
            this.Menu_Edit_BufferClear});
            this.Menu_Edit.Name = "Menu_Edit";
            this.Menu_Edit.Size = new System.Drawing.Size(61, 26);
            this.Menu_Edit.Text = "編集(&E)";
            // 
            // Menu_Edit_ScreenClear
            // 
            this.Menu_Edit_ScreenClear.Name = "Menu_Edit_ScreenClear";
            this.Menu_Edit_ScreenClear.Size = new System.Drawing.Size(172, 22);
            this.Menu_Edit_ScreenClear.Text = "画面クリア";
            this.Menu_Edit_ScreenClear.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // Menu_Edit_BufferClear
            // 
            this.Menu_Edit_BufferClear.Name = "Menu_Edit_BufferClear";
            this.Menu_Edit_BufferClear.Size = new System.Drawing.Size(172, 22);
            this.Menu_Edit_BufferClear.Text = "バッファのクリア";
            this.Menu_Edit_BufferClear.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // Menu_View
            // 
            this.Menu_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_View_AutoScroll});
            this.Menu_View.Name = "Menu_View";
            this.Menu_View.Size = new System.Drawing.Size(62, 26);
            this.Menu_View.Text = "表示(&V)";
            // 
            // Menu_View_AutoScroll
            // 
            this.Menu_View_AutoScroll.Name = "Menu_View_AutoScroll";
            this.Menu_View_AutoScroll.Size = new System.Drawing.Size(178, 22);
            this.Menu_View_AutoScroll.Text = "自動スクロール(&S)";
            this.Menu_View_AutoScroll.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // Menu_Tool
            // 
            this.Menu_Tool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Tool_Script,
            this.toolStripSeparator1,
            this.Menu_Tool_RelaySetting,
            this.toolStripSeparator2,
            this.Menu_Tool_Option});
            this.Menu_Tool.Name = "Menu_Tool";
            this.Menu_Tool.Size = new System.Drawing.Size(74, 26);
            this.Menu_Tool.Text = "ツール(&T)";
            // 
            // Menu_Tool_Script
            // 
            this.Menu_Tool_Script.Name = "Menu_Tool_Script";
            this.Menu_Tool_Script.Size = new System.Drawing.Size(155, 22);
            this.Menu_Tool_Script.Text = "スクリプト(&S)";
            this.Menu_Tool_Script.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(152, 6);
            // 
            // Menu_Tool_RelaySetting
            // 
            this.Menu_Tool_RelaySetting.Name = "Menu_Tool_RelaySetting";
            this.Menu_Tool_RelaySetting.Size = new System.Drawing.Size(155, 22);
            this.Menu_Tool_RelaySetting.Text = "中継設定(&R)";
            this.Menu_Tool_RelaySetting.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(152, 6);
            // 
            // Menu_Tool_Option
            // 
            this.Menu_Tool_Option.Name = "Menu_Tool_Option";
            this.Menu_Tool_Option.Size = new System.Drawing.Size(155, 22);
            this.Menu_Tool_Option.Text = "オプション(&O)";
            this.Menu_Tool_Option.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // Menu_Help
            // 
            this.Menu_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Help_Version});
            this.Menu_Help.Name = "Menu_Help";
            this.Menu_Help.Size = new System.Drawing.Size(75, 26);
            this.Menu_Help.Text = "ヘルプ(&H)";
            // 
            // Menu_Help_Version
            // 
            this.Menu_Help_Version.Name = "Menu_Help_Version";
            this.Menu_Help_Version.Size = new System.Drawing.Size(190, 22);
            this.Menu_Help_Version.Text = "バージョン情報(&A)...";
            this.Menu_Help_Version.Click += new System.EventHandler(this.OnMenuAction);
            // 
            // CBox_ViewType
            // 
            this.CBox_ViewType.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.CBox_ViewType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBox_ViewType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CBox_ViewType.Name = "CBox_ViewType";
            this.CBox_ViewType.Size = new System.Drawing.Size(135, 26);
            this.CBox_ViewType.SelectedIndexChanged += new System.EventHandler(this.CBox_ViewType_SelectedIndexChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Label_PacketFilter,
            this.toolStripSeparator6,
            this.CBox_PacketFilter});
            this.toolStrip1.Location = new System.Drawing.Point(0, 30);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(723, 25);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 1;
            // 
            // Label_PacketFilter
            // 
            this.Label_PacketFilter.Name = "Label_PacketFilter";
            this.Label_PacketFilter.Size = new System.Drawing.Size(56, 22);
            this.Label_PacketFilter.Text = "フィルタ";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // CBox_PacketFilter
            // 
            this.CBox_PacketFilter.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.CBox_PacketFilter.Font = new System.Drawing.Font("ＭＳ ゴシック", 10F);
            this.CBox_PacketFilter.MaxLength = 1024;
            this.CBox_PacketFilter.Name = "CBox_PacketFilter";
            this.CBox_PacketFilter.Size = new System.Drawing.Size(480, 25);
            this.CBox_PacketFilter.TextUpdate += new System.EventHandler(this.CBox_PacketFilter_TextUpdate);
            this.CBox_PacketFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CBox_PacketFilter_KeyDown);
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(723, 506);
            this.Controls.Add(this.toolStripContainer1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Shows a modal options dialog with a category list beside a panel, where only one page is visible
 * at a time. The constructor adds each page through AddPage, which hides the page and records its
 * category name as both its Tag and a list entry. Choosing an entry then shows the page whose Tag
 * equals that name. The OK and Cancel buttons only set the dialog result.
 */
namespace Application.Forms
{
    using System;
    using System.Windows.Forms;
    using Application.Controllers;
    using Application.Controls;
    using Application.Database;
    using SDK.General;

    /// <summary>
    /// オプション設定ダイアログです。左の分類一覧で選んだページを右に表示します。
    /// </summary>
    internal class OptionForm : Form
    {
        /// <summary>
        /// OptionFormの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="option">編集するオプションデータ。ページが直接書き換えます。</param>
        public OptionForm(DbAppOption option)
        {
            this.InitializeComponent();

            var lang = Singleton<ContLocale>.Instance.Language;
            this.Text = lang.OptForm_Title;
            this.Btn_Ok.Text = lang.Btn_Ok;
            this.Btn_Cancel.Text = lang.Btn_Cancel;

            this.AddPage(lang.OptCategory_General, new OptPage_General(option));
            this.AddPage(lang.OptCategory_AutoLog, new OptPage_AutoLog(option));
            // Selecting index 0 raises SelectedIndexChanged, which makes the first page added
            // visible; it must follow the AddPage calls, since an empty list has no index 0.
            this.LBox_Category.SelectedIndex = 0;
        }

        /// <summary>
        /// ページを登録します。
        /// </summary>
        private void AddPage(string name, OptPage page)
        {
            page.Dock = DockStyle.Fill;
            page.Visible = false;
            // The Tag is the only link between a list entry and its page, so two pages with the
            // same name would be shown together.
            page.Tag = name;
            this.Panel_Page.Controls.Add(page);
            this.LBox_Category.Items.Add(name);
        }

        /// <summary>
        /// 分類が選択された時の処理です。
        /// </summary>
        private void LBox_Category_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (Control page in this.Panel_Page.Controls)
            {
                // A page is visible only when its Tag equals the selected entry; with nothing
                // selected, every page is hidden.
                page.Visible = (page.Tag as string) == (this.LBox_Category.SelectedItem as string);
            }
        }

        /// <summary>
        /// 「OK」ボタンを押した時の処理です。
        /// </summary>
        private void Btn_Ok_Click(object sender, EventArgs e)
        {
            // In a dialog opened with ShowDialog, setting DialogResult closes it and returns this
            // value to the caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 「キャンセル」ボタンを押した時の処理です。
        /// </summary>
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        #region Windowsフォーム デザイナ

        /// <summary>
        /// 使用されているリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// コンポーネントを初期化します。
        /// </summary>
        private void InitializeComponent()
        {
            this.LBox_Category = new System.Windows.Forms.ListBox();
            this.Panel_Page = new System.Windows.Forms.Panel();
            this.Btn_Ok = new System.Windows.Forms.Button();
            this.Btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LBox_Category
            // 
            this.LBox_Category.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.LBox_Category.IntegralHeight = false;
            this.LBox_Category.Location = new System.Drawing.Point(12, 12);
            this.LBox_Category.Name = "LBox_Category";
            this.LBox_Category.Size = new System.Drawing.Size(120, 295);
            this.LBox_Category.TabIndex = 0;
            this.LBox_Category.SelectedIndexChanged += new System.EventHandler(this.LBox_Category_SelectedIndexChanged);
            // 
            // Panel_Page
            // 
            this.Panel_Page.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Panel_Page.Location = new System.Drawing.Point(138, 12);
            this.Panel_Page.Name = "Panel_Page";
            this.Panel_Page.Size = new System.Drawing.Size(317, 295);
            this.Panel_Page.TabIndex = 1;
            // 
            // Btn_Ok
            // 
            this.Btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_Ok.Location = new System.Drawing.Point(289, 313);
            this.Btn_Ok.Name = "Btn_Ok";
            this.Btn_Ok.Size = new System.Drawing.Size(80, 30);
            this.Btn_Ok.TabIndex = 2;
            this.Btn_Ok.UseVisualStyleBackColor = true;
            this.Btn_Ok.Click += new System.EventHandler(this.Btn_Ok_Click);
            // 
            // Btn_Cancel
            // 
            this.Btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_Cancel.Location = new System.Drawing.Point(375, 313);
            this.Btn_Cancel.Name = "Btn_Cancel";
            this.Btn_Cancel.Size = new System.Drawing.Size(80, 30);
            this.Btn_Cancel.TabIndex = 3;
            this.Btn_Cancel.UseVisualStyleBackColor = true;
            this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // OptionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(467, 355);
            this.Controls.Add(this.LBox_Category);
            this.Controls.Add(this.Panel_Page);
            this.Controls.Add(this.Btn_Ok);
            this.Controls.Add(this.Btn_Cancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ListBox LBox_Category;
        private System.Windows.Forms.Panel   Panel_Page;
        private System.Windows.Forms.Button  Btn_Ok;
        private System.Windows.Forms.Button  Btn_Cancel;

        #endregion // コンポーネントデザイナで生成されたコード
    }
}

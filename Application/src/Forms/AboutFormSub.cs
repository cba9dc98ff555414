namespace Application.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Application.Controllers;
    using Application.Setup;
    using SDK.General;

    /// <summary>
    /// AboutForm補助クラスです。
    /// </summary>
    public class AboutFormSub : Form
    {
        /// <summary>
        /// コンポーネントを初期化します。
        /// </summary>
        /// <remarks>
        /// このメソッドはデザイナ変更しないでください。
        /// コード エディタを使って変更してください。
        /// </remarks>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.TabPage_Main = new System.Windows.Forms.TabPage();
            this.TBox_Comment = new System.Windows.Forms.RichTextBox();
            this.PBox_Icon = new System.Windows.Forms.PictureBox();
            this.TBox_Details = new System.Windows.Forms.RichTextBox();
            this.tabControl1.SuspendLayout();
            this.TabPage_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PBox_Icon)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.TabPage_Main);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(384, 222);
            this.tabControl1.TabIndex = 0;
            // 
            // TabPage_Main
            // 
            this.TabPage_Main.Controls.Add(this.TBox_Details);
            this.TabPage_Main.Controls.Add(this.TBox_Comment);
            this.TabPage_Main.Controls.Add(this.PBox_Icon);
            this.TabPage_Main.Location = new System.Drawing.Point(4, 22);
            this.TabPage_Main.Name = "TabPage_Main";
            this.TabPage_Main.Padding = new System.Windows.Forms.Padding(3);
            this.TabPage_Main.Size = new System.Drawing.Size(376, 196);
            this.TabPage_Main.TabIndex = 0;
            this.TabPage_Main.Text = "メイン";
            this.TabPage_Main.UseVisualStyleBackColor = true;
            // 
            // TBox_Comment
            // 
            this.TBox_Comment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TBox_Comment.BackColor = System.Drawing.SystemColors.Window;
            this.TBox_Comment.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TBox_Comment.Location = new System.Drawing.Point(8, 140);
            this.TBox_Comment.Name = "TBox_Comment";
            this.TBox_Comment.ReadOnly = true;
            this.TBox_Comment.Size = new System.Drawing.Size(360, 48);
            this.TBox_Comment.TabIndex = 1;
            this.TBox_Comment.Text = "";
            // 
            // PBox_Icon
            // 
            this.PBox_Icon.Location = new System.Drawing.Point(8, 6);
            this.PBox_Icon.Name = "PBox_Icon";
            this.PBox_Icon.Size = new System.Drawing.Size(128, 128);
            this.PBox_Icon.TabIndex = 0;
            this.PBox_Icon.TabStop = false;
            // 
            // TBox_Details
            // 
            this.TBox_Details.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TBox_Details.BackColor = System.Drawing.SystemColors.Window;
            this.TBox_Details.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TBox_Details.Location = new System.Drawing.Point(142, 42);
            this.TBox_Details.Name = "TBox_Details";
            this.TBox_Details.ReadOnly = true;
            this.TBox_Details.Size = new System.Drawing.Size(226, 92);
            this.TBox_Details.TabIndex = 2;
            this.TBox_Details.Text = "";
            // 
            // AboutFormSub
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 222);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AboutForm";
            this.tabControl1.ResumeLayout(false);
            this.TabPage_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PBox_Icon)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage TabPage_Main;
        private System.Windows.Forms.RichTextBox TBox_Comment;
        private System.Windows.Forms.PictureBox PBox_Icon;
        private System.Windows.Forms.RichTextBox TBox_Details;

        /// <summary>
        /// 使用されているリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on managed disposal, and the base form is
            // disposed in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 初期化

        /// <summary>
        /// AboutFormSubクラスのインスタンスを初期化します。
        /// </summary>
        public AboutFormSub()
        {
            // Must come first: InitializeLogo, InitializeDetails and InitializeComment all use
            // controls that are only created here, and calling them earlier would dereference null
            // fields.
            this.InitializeComponent();
            this.InitializeLogo();
            this.InitializeDetails();
            this.InitializeComment();

            // The title is read from the language data once, at construction, so a dialog that is
            // already open keeps its old title after the language changes.
            this.Text     = Singleton<ContLocale>.Instance.Language.AboutForm_Title;
            // This replaces the "メイン" caption that InitializeComponent gave the tab.
            this.TabPage_Main.Text = "GateDebugger";
        }

        /// <summary>
        /// ロゴの初期化を行います。
        /// </summary>
        private void InitializeLogo()
        {
            // Zoom fits the logo inside the 128x128 box and keeps its aspect ratio.
            this.PBox_Icon.SizeMode = PictureBoxSizeMode.Zoom;
            this.PBox_Icon.Image    = SetupProfile.AppIcon128;
        }

        /// <summary>
        /// 詳細情報の初期化を行います。
        /// </summary>
        private void InitializeDetails()
        {
            // Setting the selection font and colour before AppendText styles the text that is
            // appended next. Here the name is set in 24 pt Impact violet, and the version line
            // below in 12 pt black.
            this.TBox_Details.SelectionFont  = new Font("Impact", 24, FontStyle.Regular);
            this.TBox_Details.SelectionColor = Color.BlueViolet;
            this.TBox_Details.AppendText("GateDebugger");
            this.TBox_Details.AppendText(Environment.NewLine);

            this.TBox_Details.SelectionFont  = new Font("Courier New", 12, FontStyle.Regular);
            this.TBox_Details.SelectionColor = Color.Black;
            this.TBox_Details.AppendText("0.3.0.0");
            this.TBox_Details.AppendText(Environment.NewLine);
        }

        /// <summary>
        /// コメントの初期化を行います。
        /// </summary>
        private void InitializeComment()
        {
            this.TBox_Comment.SelectionFont  = new Font("Courier New", 10, FontStyle.Regular);
            this.TBox_Comment.SelectionColor = Color.Black;
            this.TBox_Comment.AppendText("Copyright " + "\u00a9" + "  2012-2013 quabenex");
            this.TBox_Comment.AppendText(Environment.NewLine);
        }

        #endregion 初期化
    }
}

/*
 * Dialog that edits a list of links in a two-column grid, with the source alias first and the
 * destination alias second. The constructor localizes the texts and adds one row per given link.
 * OK rebuilds Result from the rows and closes with OK, and Cancel closes without touching Result.
 * Since only OK assigns result_, Result stays the empty list from the field initializer when the
 * dialog was not confirmed.
 */
namespace Application.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Application.Controllers;
    using Application.Interface;
    using SDK.General;

    /// <summary>
    /// ゲート中継設定ダイアログです。一行が一つの中継 (送信元の別称から宛先の別称へ) です。
    /// </summary>
    internal class LinkEditForm : Form
    {
        /// <summary>
        /// 結果を取得します。
        /// </summary>
        public IEnumerable<DtLinkInfo> Result
        {
            // Result holds the rows as they were when OK was pressed.
            get { return this.result_; }
        }

        /// <summary>
        /// LinkEditFormの新しいインスタンスを初期化します。
        /// </summary>
        public LinkEditForm(IEnumerable<DtLinkInfo> links)
        {
            this.InitializeComponent();

            var lang = Singleton<ContLocale>.Instance.Language;
            this.Text = lang.LinkEditor_Title;
            this.Column_Src.HeaderText = lang.LinkEditor_Column_Src;
            this.Column_Dst.HeaderText = lang.LinkEditor_Column_Dst;
            this.Btn_Ok.Text = lang.Btn_Ok;
            this.Btn_Cancel.Text = lang.Btn_Cancel;

            // links must not be null, since foreach over null throws; it is enumerated once here
            // and not kept.
            foreach (var link in links)
            {
                // Rows.Add fills cells in column order, so index 0 is the source and index 1 the
                // destination, matching what Btn_Ok_Click reads.
                this.Grid_Links.Rows.Add(link.AliasSrc, link.AliasDst);
            }
        }

        /// <summary>
        /// 「OK」ボタンを押した時の処理です。
        /// </summary>
        private void Btn_Ok_Click(object sender, EventArgs e)
        {
            // A row needs both aliases; the empty row for new entries is left out.
            this.result_ = new List<DtLinkInfo>();
            foreach (DataGridViewRow row in this.Grid_Links.Rows)
            {
                // The as string cast gives null for a cell that was never filled, and
                // IsNullOrEmpty then skips it along with empty text.
                var src = row.Cells[0].Value as string;
                var dst = row.Cells[1].Value as string;
                if (string.IsNullOrEmpty(src) || string.IsNullOrEmpty(dst))
                {
                    continue;
                }

                // Rows pass as typed, so duplicates, spaces and a link from an alias to itself are
                // kept.
                this.result_.Add(new DtLinkInfo() { AliasSrc = src, AliasDst = dst });
            }

            // Setting DialogResult closes a form shown with ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 「キャンセル」ボタンを押した時の処理です。
        /// </summary>
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        // 変数
        private List<DtLinkInfo> result_ = new List<DtLinkInfo>();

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
            this.Grid_Links = new System.Windows.Forms.DataGridView();
            this.Column_Src = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Dst = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Btn_Ok = new System.Windows.Forms.Button();
            this.Btn_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.Grid_Links)).BeginInit();
            this.SuspendLayout();
            // 
            // Grid_Links
            // 
            this.Grid_Links.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Grid_Links.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.Grid_Links.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_Src,
            this.Column_Dst});
            this.Grid_Links.Location = new System.Drawing.Point(13, 13);
            this.Grid_Links.Name = "Grid_Links";
            this.Grid_Links.Size = new System.Drawing.Size(366, 201);
            this.Grid_Links.TabIndex = 0;
            // 
            // Column_Src
            // 
            this.Column_Src.MaxInputLength = 12;
            this.Column_Src.Name = "Column_Src";
            // 
            // Column_Dst
            // 
            this.Column_Dst.MaxInputLength = 12;
            this.Column_Dst.Name = "Column_Dst";
            // 
            // Btn_Ok
            // 
            this.Btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_Ok.Location = new System.Drawing.Point(213, 220);
            this.Btn_Ok.Name = "Btn_Ok";
            this.Btn_Ok.Size = new System.Drawing.Size(80, 30);
            this.Btn_Ok.TabIndex = 1;
            this.Btn_Ok.UseVisualStyleBackColor = true;
            this.Btn_Ok.Click += new System.EventHandler(this.Btn_Ok_Click);
            // 
            // Btn_Cancel
            // 
            this.Btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_Cancel.Location = new System.Drawing.Point(299, 220);
            this.Btn_Cancel.Name = "Btn_Cancel";
            this.Btn_Cancel.Size = new System.Drawing.Size(80, 30);
            this.Btn_Cancel.TabIndex = 2;
            this.Btn_Cancel.UseVisualStyleBackColor = true;
            this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // LinkEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(391, 262);
            this.Controls.Add(this.Grid_Links);
            this.Controls.Add(this.Btn_Ok);
            this.Controls.Add(this.Btn_Cancel);
            this.Name = "LinkEditForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.Grid_Links)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.DataGridView              Grid_Links;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Src;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Dst;
        private System.Windows.Forms.Button                    Btn_Ok;
        private System.Windows.Forms.Button                    Btn_Cancel;

        #endregion // コンポーネントデザイナで生成されたコード
    }
}

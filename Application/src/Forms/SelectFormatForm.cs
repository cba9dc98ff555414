/*
 * Modal dialog that lists the FileFormat objects it is given, paints each row as an icon with
 * text, and returns the chosen format. OK with a selection stores that format in Result and closes
 * with DialogResult.OK. OK with no selection, or Cancel, closes with DialogResult.Cancel. A caller
 * should read Result only after an OK result.
 */
namespace Application.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Application.Controllers;
    using Application.FileFormats;
    using SDK.General; 

    /// <summary>
    /// 読込みフォーマット選択ダイアログです。
    /// </summary>
    internal class SelectFormatForm : Form
    {
        /// <summary>
        /// 結果を取得します。
        /// </summary>
        public FileFormat Result
        {
            // Stays null until OK is pressed while an item is selected.
            get { return this.result_; }
        }

        /// <summary>
        /// SelectFormatFormの新しいインスタンスを初期化します。
        /// </summary>
        public SelectFormatForm(IEnumerable<FileFormat> formats)
        {
            this.InitializeComponent();
            // The sequence is enumerated once with ToArray, so formats must not be null.
            this.InitializeFormatList(formats);
            this.Text = Singleton<ContLocale>.Instance.Language.SelFmtForm_Title;
        }

        /// <summary>
        /// 対応ファイルの一覧を初期化します。
        /// </summary>
        private void InitializeFormatList(IEnumerable<FileFormat> formats)
        {
            // BeginUpdate and EndUpdate hold off repainting while the whole array is added in one
            // call.
            this.LBox_Formats.BeginUpdate();
            this.LBox_Formats.Items.AddRange(formats.ToArray());
            this.LBox_Formats.EndUpdate();
        }

        /// <summary>
        /// 「OK」ボタンを押した時の処理です。
        /// </summary>
        private void Btn_Ok_Click(object sender, EventArgs e)
        {
            // The `as` cast gives null when nothing is selected, which sends the click down the
            // Cancel path below.
            var format = LBox_Formats.SelectedItem as FileFormat;
            if (format != null)
            {
                this.result_ = format;
                // Setting DialogResult on a modal form closes it, and the return keeps the Cancel
                // assignment from overwriting OK.
                this.DialogResult = DialogResult.OK;
                return;
            }
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 「キャンセル」ボタンを押した時の処理です。
        /// </summary>
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// フォーマットリストの項目を描画する時の処理です。
        /// </summary>
        private void LBox_Formats_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 comes when the list has no item to draw, for example when it is
            // empty.
            if (e.Index < 0)
            {
                return;
            }

            var format = this.LBox_Formats.Items[e.Index] as FileFormat;
            if (format == null)
            {
                return;
            }

            Rectangle image_pos = new Rectangle();
            Point     text_pos  = new Point();

            // Worked layout with ItemHeight 40 and a spacing of 2: the image is a 36x36 square at
            // (X+2, Y+2). The text then starts at X+2+36+4 = X+42 and is centred vertically as (40
            // − font height) / 2 + Y.
            image_pos.X = e.Bounds.X + this.LBOX_IMAGE_SPACE;
            image_pos.Y = e.Bounds.Y + this.LBOX_IMAGE_SPACE;
            image_pos.Width  = e.Bounds.Height - this.LBOX_IMAGE_SPACE * 2;
            image_pos.Height = image_pos.Width;

            text_pos.X = image_pos.Right + this.LBOX_TEXT_SPACE;
            text_pos.Y = ((e.Bounds.Height - (int)e.Font.GetHeight()) / 2) + e.Bounds.Y;

            var img = format.GetFormatImage();

            // The order matters: the background goes first so that the image, the text and the
            // focus frame paint over it. The separator lines are drawn last so they stay visible.
            e.DrawBackground(); // 背景色を描画.

            if (img != null)
            {
                e.Graphics.DrawImage(img, image_pos); // フォーマットイメージを描画.
            }
            using (var brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString( // テキストを描画
                    format.ToString(),
                    e.Font,
                    brush,
                    text_pos);
            }
            e.DrawFocusRectangle(); // フォーカス枠を描画.

            e.Graphics.DrawLine(this.DRAWOBJ_PEN_BORDER, // 上線.
                    e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Top);
            e.Graphics.DrawLine(this.DRAWOBJ_PEN_BORDER, // 下線.
                    e.Bounds.Left, e.Bounds.Bottom, e.Bounds.Right, e.Bounds.Bottom);
        }

        // 描画オブジェクト
        private readonly Pen DRAWOBJ_PEN_BORDER = new Pen(Color.LightGray);

        // 定数
        private int LBOX_IMAGE_SPACE = 2;
        /// <summary>
        /// Pixel gap between the image's right edge and the text. LBOX_IMAGE_SPACE is the margin
        /// applied on every side of the image.
        /// </summary>
        private int LBOX_TEXT_SPACE  = 4;

        // 変数
        private FileFormat result_;

        #region Windowsフォーム デザイナ

        /// <summary>
        /// 使用されているリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The border pen belongs to this form and is released only on managed disposal.
                this.DRAWOBJ_PEN_BORDER.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// コンポーネントを初期化します。
        /// </summary>
        /// <remarks>
        /// このメソッドはデザイナ変更しないでください。
        /// コード エディタを使って変更してください。
        /// </remarks>
        private void InitializeComponent()
        {
            this.Btn_Ok = new System.Windows.Forms.Button();
            this.Btn_Cancel = new System.Windows.Forms.Button();
            this.LBox_Formats = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // Btn_Ok
            // 
            this.Btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_Ok.Location = new System.Drawing.Point(213, 220);
            this.Btn_Ok.Name = "Btn_Ok";
            this.Btn_Ok.Size = new System.Drawing.Size(80, 30);
            this.Btn_Ok.TabIndex = 1;
            this.Btn_Ok.Text = "OK";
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
            this.Btn_Cancel.Text = "キャンセル";
            this.Btn_Cancel.UseVisualStyleBackColor = true;
            this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // LBox_Formats
            // 
            this.LBox_Formats.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LBox_Formats.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.LBox_Formats.Font = new System.Drawing.Font("MS UI Gothic", 11F);
            this.LBox_Formats.FormattingEnabled = true;
            this.LBox_Formats.IntegralHeight = false;
            this.LBox_Formats.ItemHeight = 40;
            this.LBox_Formats.Location = new System.Drawing.Point(13, 13);
            this.LBox_Formats.Name = "LBox_Formats";
            this.LBox_Formats.Size = new System.Drawing.Size(366, 201);
            this.LBox_Formats.TabIndex = 3;
            this.LBox_Formats.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.LBox_Formats_DrawItem);
            // 
            // SelectFormatForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(391, 262);
            this.ControlBox = false;
            this.Controls.Add(this.LBox_Formats);
            this.Controls.Add(this.Btn_Cancel);
            this.Controls.Add(this.Btn_Ok);
            this.Name = "SelectFormatForm";
            this.ShowIcon = false;
            this.Text = "フォーマット選択";
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button  Btn_Ok;
        private System.Windows.Forms.Button  Btn_Cancel;
        /// <summary>
        /// InitializeComponent sets this list to OwnerDrawFixed with 40-pixel rows, so
        /// LBox_Formats_DrawItem paints every row.
        /// </summary>
        private System.Windows.Forms.ListBox LBox_Formats;

        #endregion // コンポーネントデザイナで生成されたコード
    }
}

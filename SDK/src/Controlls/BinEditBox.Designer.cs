namespace SDK.Controlls
{
	partial class BinEditBox
	{
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				font_system_.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.VScrollBar = new System.Windows.Forms.VScrollBar();
            this.SuspendLayout();
            // 
            // VScrollBar
            // 
            this.VScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.VScrollBar.Location = new System.Drawing.Point(692, 0);
            this.VScrollBar.Name = "VScrollBar";
            this.VScrollBar.Size = new System.Drawing.Size(17, 513);
            this.VScrollBar.TabIndex = 0;
            this.VScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.VScrollBar_Scroll);
            // 
            // BinEditBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.VScrollBar);
            this.Name = "BinEditBox";
            this.Size = new System.Drawing.Size(709, 513);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BinEditBox_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BinEditBox_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BinEditBox_MouseUp);
            this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.VScrollBar VScrollBar;
    }
}

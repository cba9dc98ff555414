namespace Application.Views.CaiViewer.ChartObjects
{
    using System.Drawing;
    using System.Windows.Forms;


    partial class ChartCanvas
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region WINDOWS Generated code

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.VScroll_Canvas = new System.Windows.Forms.VScrollBar();
            this.HScroll_Canvas = new System.Windows.Forms.HScrollBar();
            this.PBox_Canvas = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PBox_Canvas)).BeginInit();
            this.SuspendLayout();
            // 
            // VScroll_Canvas
            // 
            this.VScroll_Canvas.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.VScroll_Canvas.Location = new System.Drawing.Point(336, 4);
            this.VScroll_Canvas.Name = "VScroll_Canvas";
            this.VScroll_Canvas.Size = new System.Drawing.Size(20, 301);
            this.VScroll_Canvas.TabIndex = 0;
            this.VScroll_Canvas.Scroll += new System.Windows.Forms.ScrollEventHandler(this.VScroll_Canvas_Scroll);
            // 
            // HScroll_Canvas
            // 
            this.HScroll_Canvas.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.HScroll_Canvas.Location = new System.Drawing.Point(0, 305);
            this.HScroll_Canvas.Name = "HScroll_Canvas";
            this.HScroll_Canvas.Size = new System.Drawing.Size(336, 17);
            this.HScroll_Canvas.TabIndex = 1;
            this.HScroll_Canvas.Scroll += new System.Windows.Forms.ScrollEventHandler(this.HScroll_Canvas_Scroll);
            // 
            // PBox_Canvas
            // 
            this.PBox_Canvas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PBox_Canvas.BackColor = System.Drawing.SystemColors.Window;
            this.PBox_Canvas.Location = new System.Drawing.Point(4, 4);
            this.PBox_Canvas.Name = "PBox_Canvas";
            this.PBox_Canvas.Size = new System.Drawing.Size(329, 298);
            this.PBox_Canvas.TabIndex = 2;
            this.PBox_Canvas.TabStop = false;
            this.PBox_Canvas.Paint += new System.Windows.Forms.PaintEventHandler(this.PBox_Canvas_Paint);
            // 
            // ChartCanvas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.PBox_Canvas);
            this.Controls.Add(this.HScroll_Canvas);
            this.Controls.Add(this.VScroll_Canvas);
            this.Name = "ChartCanvas";
            this.Size = new System.Drawing.Size(356, 322);
            ((System.ComponentModel.ISupportInitialize)(this.PBox_Canvas)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private VScrollBar VScroll_Canvas;
        private HScrollBar HScroll_Canvas;
        private PictureBox PBox_Canvas;
    }
}

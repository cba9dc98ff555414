namespace Application.Views.CaiViewer.ChartObjects
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;


    partial class ChartView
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
            if (disposing)
            {
                GOBJ_BASELINE.Dispose();
            }
            base.Dispose(disposing);
        }

        #region WINDOWS Generated code

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を変更しないでください。
        /// </summary>
        private void InitializeComponent()
		{
            this.GBox_Alias = new System.Windows.Forms.GroupBox();
            this.PBox_Chart = new System.Windows.Forms.PictureBox();
            this.Label_Rx = new System.Windows.Forms.Label();
            this.Label_Tx = new System.Windows.Forms.Label();
            this.Btn_MachineConfig = new System.Windows.Forms.Button();
            this.GBox_Alias.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PBox_Chart)).BeginInit();
            this.SuspendLayout();
            // 
            // GBox_Alias
            // 
            this.GBox_Alias.Controls.Add(this.Btn_MachineConfig);
            this.GBox_Alias.Controls.Add(this.PBox_Chart);
            this.GBox_Alias.Controls.Add(this.Label_Rx);
            this.GBox_Alias.Controls.Add(this.Label_Tx);
            this.GBox_Alias.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GBox_Alias.Location = new System.Drawing.Point(0, 0);
            this.GBox_Alias.Name = "GBox_Alias";
            this.GBox_Alias.Size = new System.Drawing.Size(1000, 230);
            this.GBox_Alias.TabIndex = 0;
            this.GBox_Alias.TabStop = false;
            // 
            // PBox_Chart
            // 
            this.PBox_Chart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.PBox_Chart.Location = new System.Drawing.Point(74, 63);
            this.PBox_Chart.Name = "PBox_Chart";
            this.PBox_Chart.Size = new System.Drawing.Size(920, 160);
            this.PBox_Chart.TabIndex = 7;
            this.PBox_Chart.TabStop = false;
            this.PBox_Chart.Paint += new System.Windows.Forms.PaintEventHandler(this.PBox_Chart_Paint);
            // 
            // Label_Rx
            // 
            this.Label_Rx.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Label_Rx.Location = new System.Drawing.Point(18, 153);
            this.Label_Rx.Name = "Label_Rx";
            this.Label_Rx.Size = new System.Drawing.Size(50, 40);
            this.Label_Rx.TabIndex = 6;
            this.Label_Rx.Text = "RX";
            this.Label_Rx.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label_Tx
            // 
            this.Label_Tx.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Label_Tx.Location = new System.Drawing.Point(18, 93);
            this.Label_Tx.Name = "Label_Tx";
            this.Label_Tx.Size = new System.Drawing.Size(50, 40);
            this.Label_Tx.TabIndex = 5;
            this.Label_Tx.Text = "TX";
            this.Label_Tx.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Btn_MachineConfig
            // 
            this.Btn_MachineConfig.Location = new System.Drawing.Point(6, 18);
            this.Btn_MachineConfig.Name = "Btn_MachineConfig";
            this.Btn_MachineConfig.Size = new System.Drawing.Size(100, 30);
            this.Btn_MachineConfig.TabIndex = 8;
            this.Btn_MachineConfig.Text = "無線機設定";
            this.Btn_MachineConfig.UseVisualStyleBackColor = true;
            this.Btn_MachineConfig.Click += new System.EventHandler(this.Btn_MachineConfig_Click);
            // 
            // ChartView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GBox_Alias);
            this.Name = "ChartView";
            this.Size = new System.Drawing.Size(1000, 230);
            this.GBox_Alias.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PBox_Chart)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private GroupBox GBox_Alias;
        private Label Label_Tx;
        private Label Label_Rx;
        private PictureBox PBox_Chart;
        private Button Btn_MachineConfig;
    }
}

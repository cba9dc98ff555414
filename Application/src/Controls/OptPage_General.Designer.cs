namespace Application.Controls
{
    partial class OptPage_General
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

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.GBox_LangConfig = new System.Windows.Forms.GroupBox();
            this.Btn_LangGenCurrent = new System.Windows.Forms.Button();
            this.Label_LangGenCurrent = new System.Windows.Forms.Label();
            this.Label_LangGenTemplete = new System.Windows.Forms.Label();
            this.Btn_LangGenTemplate = new System.Windows.Forms.Button();
            this.GBox_LangData = new System.Windows.Forms.GroupBox();
            this.CBox_LangData = new System.Windows.Forms.ComboBox();
            this.GBox_LangConfig.SuspendLayout();
            this.GBox_LangData.SuspendLayout();
            this.SuspendLayout();
            // 
            // GBox_LangConfig
            // 
            this.GBox_LangConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GBox_LangConfig.Controls.Add(this.Btn_LangGenCurrent);
            this.GBox_LangConfig.Controls.Add(this.Label_LangGenCurrent);
            this.GBox_LangConfig.Controls.Add(this.Label_LangGenTemplete);
            this.GBox_LangConfig.Controls.Add(this.Btn_LangGenTemplate);
            this.GBox_LangConfig.Controls.Add(this.GBox_LangData);
            this.GBox_LangConfig.Location = new System.Drawing.Point(4, 4);
            this.GBox_LangConfig.Name = "GBox_LangConfig";
            this.GBox_LangConfig.Size = new System.Drawing.Size(310, 135);
            this.GBox_LangConfig.TabIndex = 0;
            this.GBox_LangConfig.TabStop = false;
            this.GBox_LangConfig.Text = "言語設定";
            // 
            // Btn_LangGenCurrent
            // 
            this.Btn_LangGenCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_LangGenCurrent.Location = new System.Drawing.Point(229, 100);
            this.Btn_LangGenCurrent.Name = "Btn_LangGenCurrent";
            this.Btn_LangGenCurrent.Size = new System.Drawing.Size(75, 23);
            this.Btn_LangGenCurrent.TabIndex = 4;
            this.Btn_LangGenCurrent.Text = "作成";
            this.Btn_LangGenCurrent.UseVisualStyleBackColor = true;
            this.Btn_LangGenCurrent.Click += new System.EventHandler(this.Btn_LangGenCurrent_Click);
            // 
            // Label_LangGenCurrent
            // 
            this.Label_LangGenCurrent.AutoSize = true;
            this.Label_LangGenCurrent.Location = new System.Drawing.Point(8, 105);
            this.Label_LangGenCurrent.Name = "Label_LangGenCurrent";
            this.Label_LangGenCurrent.Size = new System.Drawing.Size(129, 12);
            this.Label_LangGenCurrent.TabIndex = 3;
            this.Label_LangGenCurrent.Text = "言語ファイル(現状)の作成";
            // 
            // Label_LangGenTemplete
            // 
            this.Label_LangGenTemplete.AutoSize = true;
            this.Label_LangGenTemplete.Location = new System.Drawing.Point(8, 76);
            this.Label_LangGenTemplete.Name = "Label_LangGenTemplete";
            this.Label_LangGenTemplete.Size = new System.Drawing.Size(159, 12);
            this.Label_LangGenTemplete.TabIndex = 2;
            this.Label_LangGenTemplete.Text = "言語ファイル(テンプレート)の作成";
            // 
            // Btn_LangGenTemplate
            // 
            this.Btn_LangGenTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_LangGenTemplate.Location = new System.Drawing.Point(229, 71);
            this.Btn_LangGenTemplate.Name = "Btn_LangGenTemplate";
            this.Btn_LangGenTemplate.Size = new System.Drawing.Size(75, 23);
            this.Btn_LangGenTemplate.TabIndex = 1;
            this.Btn_LangGenTemplate.Text = "作成";
            this.Btn_LangGenTemplate.UseVisualStyleBackColor = true;
            this.Btn_LangGenTemplate.Click += new System.EventHandler(this.Btn_LangGenTemplate_Click);
            // 
            // GBox_LangData
            // 
            this.GBox_LangData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GBox_LangData.Controls.Add(this.CBox_LangData);
            this.GBox_LangData.Location = new System.Drawing.Point(7, 19);
            this.GBox_LangData.Name = "GBox_LangData";
            this.GBox_LangData.Size = new System.Drawing.Size(297, 45);
            this.GBox_LangData.TabIndex = 0;
            this.GBox_LangData.TabStop = false;
            this.GBox_LangData.Text = "言語";
            // 
            // CBox_LangData
            // 
            this.CBox_LangData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CBox_LangData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBox_LangData.FormattingEnabled = true;
            this.CBox_LangData.Location = new System.Drawing.Point(3, 15);
            this.CBox_LangData.Name = "CBox_LangData";
            this.CBox_LangData.Size = new System.Drawing.Size(291, 20);
            this.CBox_LangData.TabIndex = 0;
            this.CBox_LangData.SelectedIndexChanged += new System.EventHandler(this.CBox_LangData_SelectedIndexChanged);
            // 
            // OptPage_General
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GBox_LangConfig);
            this.Name = "OptPage_General";
            this.Size = new System.Drawing.Size(317, 295);
            this.GBox_LangConfig.ResumeLayout(false);
            this.GBox_LangConfig.PerformLayout();
            this.GBox_LangData.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox GBox_LangConfig;
        private System.Windows.Forms.Button Btn_LangGenCurrent;
        private System.Windows.Forms.Label Label_LangGenCurrent;
        private System.Windows.Forms.Label Label_LangGenTemplete;
        private System.Windows.Forms.Button Btn_LangGenTemplate;
        private System.Windows.Forms.GroupBox GBox_LangData;
        private System.Windows.Forms.ComboBox CBox_LangData;
    }
}

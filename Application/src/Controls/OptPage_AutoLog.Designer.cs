namespace Application.Controls
{
    partial class OptPage_AutoLog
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
            this.GBox_SaveConfig = new System.Windows.Forms.GroupBox();
            this.Label_SaveMode = new System.Windows.Forms.Label();
            this.CBox_SaveMode = new System.Windows.Forms.ComboBox();
            this.Label_SaveFormat = new System.Windows.Forms.Label();
            this.CBox_SaveFormat = new System.Windows.Forms.ComboBox();
            this.Label_SaveDir = new System.Windows.Forms.Label();
            this.TBox_SaveDir = new System.Windows.Forms.TextBox();
            this.Btn_SaveDir = new System.Windows.Forms.Button();
            this.Label_SaveName = new System.Windows.Forms.Label();
            this.TBox_SaveName = new System.Windows.Forms.TextBox();
            this.GBox_SaveConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // GBox_SaveConfig
            // 
            this.GBox_SaveConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GBox_SaveConfig.Controls.Add(this.Label_SaveMode);
            this.GBox_SaveConfig.Controls.Add(this.CBox_SaveMode);
            this.GBox_SaveConfig.Controls.Add(this.Label_SaveFormat);
            this.GBox_SaveConfig.Controls.Add(this.CBox_SaveFormat);
            this.GBox_SaveConfig.Controls.Add(this.Label_SaveDir);
            this.GBox_SaveConfig.Controls.Add(this.TBox_SaveDir);
            this.GBox_SaveConfig.Controls.Add(this.Btn_SaveDir);
            this.GBox_SaveConfig.Controls.Add(this.Label_SaveName);
            this.GBox_SaveConfig.Controls.Add(this.TBox_SaveName);
            this.GBox_SaveConfig.Location = new System.Drawing.Point(4, 4);
            this.GBox_SaveConfig.Name = "GBox_SaveConfig";
            this.GBox_SaveConfig.Size = new System.Drawing.Size(310, 135);
            this.GBox_SaveConfig.TabIndex = 0;
            this.GBox_SaveConfig.TabStop = false;
            // 
            // Label_SaveMode
            // 
            this.Label_SaveMode.AutoSize = true;
            this.Label_SaveMode.Location = new System.Drawing.Point(8, 22);
            this.Label_SaveMode.Name = "Label_SaveMode";
            // 
            // CBox_SaveMode
            // 
            this.CBox_SaveMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBox_SaveMode.Location = new System.Drawing.Point(120, 18);
            this.CBox_SaveMode.Name = "CBox_SaveMode";
            this.CBox_SaveMode.Size = new System.Drawing.Size(184, 20);
            this.CBox_SaveMode.TabIndex = 0;
            this.CBox_SaveMode.SelectedIndexChanged += new System.EventHandler(this.CBox_SaveMode_SelectedIndexChanged);
            // 
            // Label_SaveFormat
            // 
            this.Label_SaveFormat.AutoSize = true;
            this.Label_SaveFormat.Location = new System.Drawing.Point(8, 49);
            this.Label_SaveFormat.Name = "Label_SaveFormat";
            // 
            // CBox_SaveFormat
            // 
            this.CBox_SaveFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBox_SaveFormat.Location = new System.Drawing.Point(120, 45);
            this.CBox_SaveFormat.Name = "CBox_SaveFormat";
            this.CBox_SaveFormat.Size = new System.Drawing.Size(184, 20);
            this.CBox_SaveFormat.TabIndex = 1;
            this.CBox_SaveFormat.SelectedIndexChanged += new System.EventHandler(this.CBox_SaveFormat_SelectedIndexChanged);
            // 
            // Label_SaveDir
            // 
            this.Label_SaveDir.AutoSize = true;
            this.Label_SaveDir.Location = new System.Drawing.Point(8, 76);
            this.Label_SaveDir.Name = "Label_SaveDir";
            // 
            // TBox_SaveDir
            // 
            this.TBox_SaveDir.Location = new System.Drawing.Point(120, 72);
            this.TBox_SaveDir.Name = "TBox_SaveDir";
            this.TBox_SaveDir.Size = new System.Drawing.Size(150, 19);
            this.TBox_SaveDir.TabIndex = 2;
            this.TBox_SaveDir.TextChanged += new System.EventHandler(this.TBox_SaveDir_TextChanged);
            // 
            // Btn_SaveDir
            // 
            this.Btn_SaveDir.Location = new System.Drawing.Point(274, 71);
            this.Btn_SaveDir.Name = "Btn_SaveDir";
            this.Btn_SaveDir.Size = new System.Drawing.Size(30, 21);
            this.Btn_SaveDir.TabIndex = 3;
            this.Btn_SaveDir.Text = "...";
            this.Btn_SaveDir.UseVisualStyleBackColor = true;
            this.Btn_SaveDir.Click += new System.EventHandler(this.Btn_SaveDir_Click);
            // 
            // Label_SaveName
            // 
            this.Label_SaveName.AutoSize = true;
            this.Label_SaveName.Location = new System.Drawing.Point(8, 103);
            this.Label_SaveName.Name = "Label_SaveName";
            // 
            // TBox_SaveName
            // 
            this.TBox_SaveName.Location = new System.Drawing.Point(120, 99);
            this.TBox_SaveName.Name = "TBox_SaveName";
            this.TBox_SaveName.Size = new System.Drawing.Size(184, 19);
            this.TBox_SaveName.TabIndex = 4;
            this.TBox_SaveName.TextChanged += new System.EventHandler(this.TBox_SaveName_TextChanged);
            // 
            // OptPage_AutoLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GBox_SaveConfig);
            this.Name = "OptPage_AutoLog";
            this.Size = new System.Drawing.Size(317, 295);
            this.GBox_SaveConfig.ResumeLayout(false);
            this.GBox_SaveConfig.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox GBox_SaveConfig;
        private System.Windows.Forms.Label Label_SaveMode;
        private System.Windows.Forms.ComboBox CBox_SaveMode;
        private System.Windows.Forms.Label Label_SaveFormat;
        private System.Windows.Forms.ComboBox CBox_SaveFormat;
        private System.Windows.Forms.Label Label_SaveDir;
        private System.Windows.Forms.TextBox TBox_SaveDir;
        private System.Windows.Forms.Button Btn_SaveDir;
        private System.Windows.Forms.Label Label_SaveName;
        private System.Windows.Forms.TextBox TBox_SaveName;
    }
}

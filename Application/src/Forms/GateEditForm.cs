/*
 * Dialog that edits a DtGateConfig in place. The constructor shows the alias, lists the drivers of
 * ContGate's DeviceManager and selects the config's driver, falling back to the first one. Each
 * change of the selected driver puts a property object into the PropertyGrid, either the config's
 * own or a new instance of that driver's PropertyType. OK copies the alias, driver and grid object
 * back into the config and closes the dialog; Cancel closes it without writing those three.
 */
namespace Application.Forms
{
    using System;
    using System.Windows.Forms;
    using Application.Controllers;
    using Application.Interface;
    using DDK;
    using SDK.General;

    /// <summary>
    /// ゲート編集ダイアログです。
    /// </summary>
    internal class GateEditForm : Form
    {
        /// <summary>
        /// GateEditFormの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="config">編集するゲート設定。OKで書き戻されます。</param>
        public GateEditForm(DtGateConfig config)
        {
            // The config must be stored before the driver is selected below, because that
            // selection raises SelectedIndexChanged and its handler reads config_.
            this.config_ = config;

            this.InitializeComponent();
            this.InitializeText();

            // Setting Text in code is not limited by the box's MaxLength of 12, which only limits
            // typing.
            this.TBox_Alias.Text = config.Alias;

            this.CBox_DeviceType.BeginUpdate();
            this.CBox_DeviceType.Items.AddRange(Singleton<ContGate>.Instance.DeviceManager.Drivers);
            this.CBox_DeviceType.EndUpdate();

            // The device of the gate is shown with its own property; a new gate starts with the
            // first device type.
            this.CBox_DeviceType.SelectedItem = config.DeviceDriver;
            // SelectedIndex stays -1 when the config has no driver or one not in the list; with no
            // drivers at all nothing is selected, the grid stays empty and OK does nothing.
            if (this.CBox_DeviceType.SelectedIndex < 0 && this.CBox_DeviceType.Items.Count > 0)
            {
                this.CBox_DeviceType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 表示文字列を初期化します。
        /// </summary>
        private void InitializeText()
        {
            var lang = Singleton<ContLocale>.Instance.Language;

            this.Text = lang.GateEditor_Title;
            this.GBox_Alias.Text = lang.GateEditor_AliasText;
            this.GBox_DeviceType.Text = lang.GateEditor_DeviceType;
            this.GBox_DeviceProperty.Text = lang.GateEditor_DeviceProperty;
            this.Btn_Ok.Text = lang.Btn_Ok;
            this.Btn_Cancel.Text = lang.Btn_Cancel;
        }

        /// <summary>
        /// デバイスの種類が選択された時の処理です。
        /// </summary>
        private void CBox_DeviceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var driver = this.CBox_DeviceType.SelectedItem as DeviceDriver;
            if (driver == null)
            {
                return;
            }

            // Another type starts from a new property of that type.
            if (driver == this.config_.DeviceDriver && this.config_.DeviceProperty != null)
            {
                // The grid edits this object itself, not a copy.
                this.PGrid_DeviceProperty.SelectedObject = this.config_.DeviceProperty;
            }
            else
            {
                // CreateInstance needs a public parameterless constructor on PropertyType and
                // throws otherwise. Switching back to the config's own driver shows the config's
                // property again, while a new instance is dropped once another driver is chosen.
                this.PGrid_DeviceProperty.SelectedObject = Activator.CreateInstance(driver.PropertyType);
            }
        }

        /// <summary>
        /// 「OK」ボタンを押した時の処理です。
        /// </summary>
        private void Btn_Ok_Click(object sender, EventArgs e)
        {
            var driver = this.CBox_DeviceType.SelectedItem as DeviceDriver;
            var property = this.PGrid_DeviceProperty.SelectedObject as DeviceProperty;
            // If the grid's object is not a DeviceProperty, or no driver is selected, OK neither
            // writes anything nor closes the dialog.
            if (driver == null || property == null)
            {
                return;
            }

            this.config_.Alias = this.TBox_Alias.Text;
            this.config_.DeviceDriver = driver;
            this.config_.DeviceProperty = property;
            // On a form shown with ShowDialog, setting DialogResult closes it and is the value the
            // caller reads.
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
        private DtGateConfig config_;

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
            this.GBox_Alias = new System.Windows.Forms.GroupBox();
            this.TBox_Alias = new System.Windows.Forms.TextBox();
            this.GBox_DeviceType = new System.Windows.Forms.GroupBox();
            this.CBox_DeviceType = new System.Windows.Forms.ComboBox();
            this.GBox_DeviceProperty = new System.Windows.Forms.GroupBox();
            this.PGrid_DeviceProperty = new System.Windows.Forms.PropertyGrid();
            this.Btn_Ok = new System.Windows.Forms.Button();
            this.Btn_Cancel = new System.Windows.Forms.Button();
            this.GBox_Alias.SuspendLayout();
            this.GBox_DeviceType.SuspendLayout();
            this.GBox_DeviceProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // GBox_Alias
            // 
            this.GBox_Alias.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GBox_Alias.Controls.Add(this.TBox_Alias);
            this.GBox_Alias.Location = new System.Drawing.Point(12, 12);
            this.GBox_Alias.Name = "GBox_Alias";
            this.GBox_Alias.Size = new System.Drawing.Size(330, 45);
            this.GBox_Alias.TabIndex = 0;
            this.GBox_Alias.TabStop = false;
            // 
            // TBox_Alias
            // 
            this.TBox_Alias.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TBox_Alias.MaxLength = 12;
            this.TBox_Alias.Name = "TBox_Alias";
            this.TBox_Alias.TabIndex = 0;
            // 
            // GBox_DeviceType
            // 
            this.GBox_DeviceType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GBox_DeviceType.Controls.Add(this.CBox_DeviceType);
            this.GBox_DeviceType.Location = new System.Drawing.Point(12, 63);
            this.GBox_DeviceType.Name = "GBox_DeviceType";
            this.GBox_DeviceType.Size = new System.Drawing.Size(330, 45);
            this.GBox_DeviceType.TabIndex = 1;
            this.GBox_DeviceType.TabStop = false;
            // 
            // CBox_DeviceType
            // 
            this.CBox_DeviceType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CBox_DeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBox_DeviceType.Name = "CBox_DeviceType";
            this.CBox_DeviceType.TabIndex = 0;
            this.CBox_DeviceType.SelectedIndexChanged += new System.EventHandler(this.CBox_DeviceType_SelectedIndexChanged);
            // 
            // GBox_DeviceProperty
            // 
            this.GBox_DeviceProperty.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GBox_DeviceProperty.Controls.Add(this.PGrid_DeviceProperty);
            this.GBox_DeviceProperty.Location = new System.Drawing.Point(12, 114);
            this.GBox_DeviceProperty.Name = "GBox_DeviceProperty";
            this.GBox_DeviceProperty.Size = new System.Drawing.Size(330, 230);
            this.GBox_DeviceProperty.TabIndex = 2;
            this.GBox_DeviceProperty.TabStop = false;
            // 
            // PGrid_DeviceProperty
            // 
            this.PGrid_DeviceProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PGrid_DeviceProperty.HelpVisible = false;
            this.PGrid_DeviceProperty.Name = "PGrid_DeviceProperty";
            this.PGrid_DeviceProperty.TabIndex = 0;
            this.PGrid_DeviceProperty.ToolbarVisible = false;
            // 
            // Btn_Ok
            // 
            this.Btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_Ok.Location = new System.Drawing.Point(176, 350);
            this.Btn_Ok.Name = "Btn_Ok";
            this.Btn_Ok.Size = new System.Drawing.Size(80, 30);
            this.Btn_Ok.TabIndex = 3;
            this.Btn_Ok.UseVisualStyleBackColor = true;
            this.Btn_Ok.Click += new System.EventHandler(this.Btn_Ok_Click);
            // 
            // Btn_Cancel
            // 
            this.Btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_Cancel.Location = new System.Drawing.Point(262, 350);
            this.Btn_Cancel.Name = "Btn_Cancel";
            this.Btn_Cancel.Size = new System.Drawing.Size(80, 30);
            this.Btn_Cancel.TabIndex = 4;
            this.Btn_Cancel.UseVisualStyleBackColor = true;
            this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // GateEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 392);
            this.Controls.Add(this.GBox_Alias);
            this.Controls.Add(this.GBox_DeviceType);
            this.Controls.Add(this.GBox_DeviceProperty);
            this.Controls.Add(this.Btn_Ok);
            this.Controls.Add(this.Btn_Cancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GateEditForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.GBox_Alias.ResumeLayout(false);
            this.GBox_Alias.PerformLayout();
            this.GBox_DeviceType.ResumeLayout(false);
            this.GBox_DeviceProperty.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox     GBox_Alias;
        private System.Windows.Forms.TextBox      TBox_Alias;
        private System.Windows.Forms.GroupBox     GBox_DeviceType;
        private System.Windows.Forms.ComboBox     CBox_DeviceType;
        private System.Windows.Forms.GroupBox     GBox_DeviceProperty;
        private System.Windows.Forms.PropertyGrid PGrid_DeviceProperty;
        private System.Windows.Forms.Button       Btn_Ok;
        private System.Windows.Forms.Button       Btn_Cancel;

        #endregion // コンポーネントデザイナで生成されたコード
    }
}

/*
 * Shows a fixed marquee dialog while a worker thread loads or saves a packet log, and lets that
 * thread close it through Complete. Complete and OnShown share complete_ under sync_. If the
 * window handle exists, Complete posts Close to the UI thread; otherwise it leaves the flag set,
 * and OnShown closes the dialog as soon as it appears.
 */
namespace Application.Forms
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// パケットログの読込み・保存中に表示する進捗ダイアログです。
    /// </summary>
    /// <remarks>
    /// Complete comes from the worker thread, possibly before the dialog is shown; the dialog then
    /// closes as soon as it appears.
    /// </remarks>
    internal class PacketProgressForm : Form
    {
        /// <summary>
        /// PacketProgressFormの新しいインスタンスを初期化します。
        /// </summary>
        protected PacketProgressForm(string title, string text)
        {
            this.InitializeComponent();
            this.Text = title;
            this.Label_Sequence.Text = text;
        }

        /// <summary>
        /// 処理の完了を通知し、ダイアログを閉じます。
        /// </summary>
        public void Complete()
        {
            // Setting the flag and testing the handle under one lock keeps OnShown from reading
            // the flag between those two steps.
            lock (this.sync_)
            {
                this.complete_ = true;
                if (!this.IsHandleCreated)
                {
                    return;
                }
            }

            // BeginInvoke needs a created handle, which was checked above, and it queues Close on
            // the UI thread that owns the form.
            this.BeginInvoke(new MethodInvoker(this.Close));
        }

        /// <summary>
        /// 表示された時の処理です。
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            lock (this.sync_)
            {
                // The flag is set only by Complete, so a dialog whose work has already finished
                // closes right after it is shown.
                if (this.complete_)
                {
                    this.Close();
                }
            }
        }

        // 変数
        private object sync_ = new object();
        private bool complete_ = false;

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
            this.Label_Sequence = new System.Windows.Forms.Label();
            this.PBar_Progress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // Label_Sequence
            // 
            this.Label_Sequence.AutoSize = true;
            this.Label_Sequence.Location = new System.Drawing.Point(12, 12);
            this.Label_Sequence.Name = "Label_Sequence";
            // 
            // PBar_Progress
            // 
            this.PBar_Progress.Location = new System.Drawing.Point(12, 36);
            this.PBar_Progress.Name = "PBar_Progress";
            this.PBar_Progress.Size = new System.Drawing.Size(300, 20);
            this.PBar_Progress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // PacketProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 68);
            this.ControlBox = false;
            this.Controls.Add(this.Label_Sequence);
            this.Controls.Add(this.PBar_Progress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PacketProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label       Label_Sequence;
        private System.Windows.Forms.ProgressBar PBar_Progress;

        #endregion // コンポーネントデザイナで生成されたコード
    }
}

/*
 * A user control that shows a view panel above a command bar with a target box and a command box.
 * SelectView swaps the control in the view panel. Pressing Return in the command box passes the
 * target text and command text to ContCommand.Exec, refreshes the recent-command list and clears
 * the box. The target text is written to the profile on every change and restored from it when the
 * list is filled.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Application.Controllers;
using VDK;

namespace Application.Controls
{
    /// <summary>
    /// The view area of the main window with the command bar below it: a target box and a command
    /// box, whose Return runs the command on the target.
    /// </summary>
    sealed class CommView : UserControl
    {
        /// <summary>Number of recent commands the command box lists.</summary>
        const int RECENT_COMMAND_NUM = 50;

        /// <summary>
        /// The control now shown in Panel_View; it is owned here and disposed when replaced.
        /// </summary>
        ViewControl viewc_;

        Panel Panel_View;
        TableLayoutPanel Panel_Command;
        Label Label_Target;
        ComboBox CBox_Target;
        Label Label_Command;
        ComboBox CBox_Command;

        public CommView()
        {
            InitializeComponent();

            Label_Target.Text = ContLocale.Instance.Language.CommView_Target;
            Label_Command.Text = ContLocale.Instance.Language.CommView_Command;

            TargetUpdate();
            CommandUpdate();
        }

        /// <summary>
        /// Shows the given view in the view area in place of the last one.
        /// </summary>
        public void SelectView(ViewControl viewc)
        {
            // The previous control is disposed, so a caller must not show it again.
            if (viewc_ != null)
            {
                Panel_View.Controls.Remove(viewc_);
                viewc_.Dispose();
            }

            viewc_ = viewc;

            if (viewc_ != null)
            {
                viewc_.Dock = DockStyle.Fill;
                Panel_View.Controls.Add(viewc_);
            }
        }

        void TargetUpdate()
        {
            CBox_Target.BeginUpdate();
            CBox_Target.Items.Clear();
            CBox_Target.Items.AddRange(ContCommand.Instance.GetTargets().ToArray());
            CBox_Target.EndUpdate();
            // The saved target is restored after the list is refilled, so it can name a target
            // missing from the list.
            CBox_Target.Text = ContProfile.Instance.AppState.CommandTarget;
        }

        void CommandUpdate()
        {
            CBox_Command.BeginUpdate();
            CBox_Command.Items.Clear();
            CBox_Command.Items.AddRange(ContCommand.Instance.GetRecentCommands(RECENT_COMMAND_NUM).ToArray());
            CBox_Command.EndUpdate();
        }

        void CBox_Target_DropDown(object sender, EventArgs e)
        {
            // Gates come and go, so the list is read again each time it opens.
            TargetUpdate();
        }

        void CBox_Target_TextChanged(object sender, EventArgs e)
        {
            // Every edit is stored at once, so the profile always has the last text typed.
            ContProfile.Instance.AppState.CommandTarget = CBox_Target.Text;
        }

        void CBox_Command_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return runs a command; other keys edit the text as usual.
            if (e.KeyCode != Keys.Return)
                return;

            ContCommand.Instance.Exec(CBox_Target.Text, CBox_Command.Text);

            // The list is read again after Exec, so a command just run can appear in it.
            CommandUpdate();
            CBox_Command.Text = "";
            // Suppressing the key press stops the combo box from also handling this Return.
            e.SuppressKeyPress = true;
        }

        void InitializeComponent()
        {
            this.Panel_View = new System.Windows.Forms.Panel();
            this.Panel_Command = new System.Windows.Forms.TableLayoutPanel();
            this.Label_Target = new System.Windows.Forms.Label();
            this.CBox_Target = new System.Windows.Forms.ComboBox();
            this.Label_Command = new System.Windows.Forms.Label();
            this.CBox_Command = new System.Windows.Forms.ComboBox();
            this.Panel_Command.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel_View
            // 
            this.Panel_View.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel_View.Name = "Panel_View";
            this.Panel_View.TabIndex = 0;
            // 
            // Panel_Command
            // 
            this.Panel_Command.ColumnCount = 4;
            this.Panel_Command.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Panel_Command.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.Panel_Command.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Panel_Command.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Panel_Command.Controls.Add(this.Label_Target, 0, 0);
            this.Panel_Command.Controls.Add(this.CBox_Target, 1, 0);
            this.Panel_Command.Controls.Add(this.Label_Command, 2, 0);
            this.Panel_Command.Controls.Add(this.CBox_Command, 3, 0);
            this.Panel_Command.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Panel_Command.Name = "Panel_Command";
            this.Panel_Command.RowCount = 1;
            this.Panel_Command.Size = new System.Drawing.Size(723, 28);
            this.Panel_Command.TabIndex = 1;
            // 
            // Label_Target
            // 
            this.Label_Target.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Label_Target.AutoSize = true;
            this.Label_Target.Name = "Label_Target";
            // 
            // CBox_Target
            // 
            this.CBox_Target.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CBox_Target.Name = "CBox_Target";
            this.CBox_Target.TabIndex = 0;
            this.CBox_Target.DropDown += new System.EventHandler(this.CBox_Target_DropDown);
            this.CBox_Target.TextChanged += new System.EventHandler(this.CBox_Target_TextChanged);
            // 
            // Label_Command
            // 
            this.Label_Command.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Label_Command.AutoSize = true;
            this.Label_Command.Name = "Label_Command";
            // 
            // CBox_Command
            // 
            this.CBox_Command.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CBox_Command.Font = new System.Drawing.Font("Courier New", 9F);
            this.CBox_Command.Name = "CBox_Command";
            this.CBox_Command.TabIndex = 1;
            this.CBox_Command.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CBox_Command_KeyDown);
            // 
            // CommView
            // 
            this.Controls.Add(this.Panel_View);
            this.Controls.Add(this.Panel_Command);
            this.Name = "CommView";
            this.Size = new System.Drawing.Size(723, 390);
            this.Panel_Command.ResumeLayout(false);
            this.Panel_Command.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Holds the state kept between runs as private fields with defaults, each exposed by a get/set
 * property that stores whatever it is given without checks. A new instance is therefore the
 * first-run state: command target "[ALL]", a normal main window at 100,100 sized 740 by 545, no
 * gate on any of the five buttons, no selected view, auto log off, auto scroll on and no recent
 * filters.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Application.Database
{
    /// <summary>
    /// What the application keeps of its state between runs; public so XML serialization can
    /// reach it.
    /// </summary>
    public sealed class DbAppState
    {
        string command_target_ = "[ALL]";
        string last_file_open_dir_ = "";
        string last_file_save_dir_ = "";
        FormWindowState main_form_state_ = FormWindowState.Normal;
        Point main_form_position_ = new Point(100, 100);
        Size main_form_size_ = new Size(740, 545);
        /// <summary>
        /// The five button bindings are separate fields rather than an array, so each one is a
        /// property of its own.
        /// </summary>
        Guid gate_assign_id_01_ = Guid.Empty;
        Guid gate_assign_id_02_ = Guid.Empty;
        Guid gate_assign_id_03_ = Guid.Empty;
        Guid gate_assign_id_04_ = Guid.Empty;
        Guid gate_assign_id_05_ = Guid.Empty;
        Guid select_view_ = Guid.Empty;
        bool autolog_state_ = false;
        bool autoscroll_state_ = true;
        /// <summary>
        /// Starts as an empty array rather than null, so a new instance can be iterated without a
        /// null check.
        /// </summary>
        string[] recent_filters_ = new string[0];

        /// <summary>
        /// Target alias of the command bar.
        /// </summary>
        public string CommandTarget
        {
            get { return command_target_; }
            set { command_target_ = value; }
        }

        public string LastFileOpenDirectory
        {
            get { return last_file_open_dir_; }
            set { last_file_open_dir_ = value; }
        }

        public string LastFileSaveDirectory
        {
            get { return last_file_save_dir_; }
            set { last_file_save_dir_ = value; }
        }

        public FormWindowState MainFormState
        {
            get { return main_form_state_; }
            set { main_form_state_ = value; }
        }

        public Point MainFormPosition
        {
            // Point is a struct, so the getter hands out a copy; changing its X or Y changes
            // nothing here until the value is assigned back.
            get { return main_form_position_; }
            set { main_form_position_ = value; }
        }

        public Size MainFormSize
        {
            // Size is a struct too, so change Width or Height on a copy and then assign it back.
            get { return main_form_size_; }
            set { main_form_size_ = value; }
        }

        /// <summary>
        /// Gate bound to each of the five gate buttons; Guid.Empty for an empty button.
        /// </summary>
        public Guid GateControllerAssignID_01
        {
            get { return gate_assign_id_01_; }
            set { gate_assign_id_01_ = value; }
        }

        public Guid GateControllerAssignID_02
        {
            get { return gate_assign_id_02_; }
            set { gate_assign_id_02_ = value; }
        }

        public Guid GateControllerAssignID_03
        {
            get { return gate_assign_id_03_; }
            set { gate_assign_id_03_ = value; }
        }

        public Guid GateControllerAssignID_04
        {
            get { return gate_assign_id_04_; }
            set { gate_assign_id_04_ = value; }
        }

        public Guid GateControllerAssignID_05
        {
            get { return gate_assign_id_05_; }
            set { gate_assign_id_05_ = value; }
        }

        /// <summary>
        /// ID of the view driver last shown.
        /// </summary>
        public Guid SelectView
        {
            get { return select_view_; }
            set { select_view_ = value; }
        }

        public bool AutoLogState
        {
            get { return autolog_state_; }
            set { autolog_state_ = value; }
        }

        public bool AutoScrollState
        {
            get { return autoscroll_state_; }
            set { autoscroll_state_ = value; }
        }

        /// <summary>
        /// Filter expressions last applied, newest first.
        /// </summary>
        public string[] RecentFilters
        {
            // The getter returns the stored array itself, so writing to its elements changes this
            // state without a set.
            get { return recent_filters_; }
            set { recent_filters_ = value; }
        }
    }
}

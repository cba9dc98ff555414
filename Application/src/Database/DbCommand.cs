/*
 * Holds one entry of the command log: a time, a target and the command text, where the two strings
 * start empty and Time starts at DateTime's default value until set.
 */
using System;

namespace Application.Database
{
    /// <summary>
    /// One entry of the saved command log.
    /// </summary>
    public sealed class DbCommand
    {
        DateTime time_;
        string target_ = "";
        string command_ = "";

        public DateTime Time
        {
            get { return time_; }
            set { time_ = value; }
        }

        public string Target
        {
            get { return target_; }
            set { target_ = value; }
        }

        public string Command
        {
            get { return command_; }
            set { command_ = value; }
        }
    }
}

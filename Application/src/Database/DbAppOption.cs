using Application.PacketAutoSavePatterns;
using Application.PacketLogFormats;

namespace Application.Database
{
    /// <summary>
    /// Application settings that the option dialog edits; public so XML serialization can reach
    /// it.
    /// </summary>
    public sealed class DbAppOption
    {
        string language_ = "";
        string default_command_ = "send";
        string default_alias_ = "Gate";
        bool startup_connect_ = false;
        int recent_filter_log_num_ = 10;

        PacketAutoSaveMode autolog_save_mode_ = PacketAutoSaveMode.TimeSpan_10min;
        PacketLogFormatType autolog_save_format_ = PacketLogFormatType.Original;
        string autolog_save_dir_ = "log";
        string autolog_save_name_ = "autolog_";

        /// <summary>
        /// Data name of the language file; empty for the built-in texts.
        /// </summary>
        public string Language
        {
            get { return language_; }
            set { language_ = value; }
        }

        /// <summary>
        /// Command run for a command line without a leading '/'.
        /// </summary>
        public string DefaultCommand
        {
            get { return default_command_; }
            set { default_command_ = value; }
        }

        /// <summary>
        /// Alias stem of a new gate, which gets a three-digit number after it.
        /// </summary>
        public string DefaultAlias
        {
            get { return default_alias_; }
            set { default_alias_ = value; }
        }

        /// <summary>
        /// Whether a newly created gate requests its connection at once.
        /// </summary>
        public bool StartupConnect
        {
            get { return startup_connect_; }
            set { startup_connect_ = value; }
        }

        public int RecentFilterLogNum
        {
            get { return recent_filter_log_num_; }
            set { recent_filter_log_num_ = value; }
        }

        public PacketAutoSaveMode AutoLogSaveMode
        {
            get { return autolog_save_mode_; }
            set { autolog_save_mode_ = value; }
        }

        public PacketLogFormatType AutoLogSaveFormat
        {
            get { return autolog_save_format_; }
            set { autolog_save_format_ = value; }
        }

        /// <summary>
        /// Folder of the auto log files; a relative one lies beside the executable.
        /// </summary>
        public string AutoLogSaveDir
        {
            get { return autolog_save_dir_; }
            set { autolog_save_dir_ = value; }
        }

        /// <summary>
        /// Start of each auto log file name, followed by the time of the save.
        /// </summary>
        public string AutoLogSaveName
        {
            get { return autolog_save_name_; }
            set { autolog_save_name_ = value; }
        }
    }
}

using System.Windows.Forms;

using Application.Database;

namespace Application.Controls
{
    /// <summary>
    /// One page of the option dialog; it edits the option data it is given, which the dialog
    /// keeps or drops.
    /// </summary>
    public class OptPage : UserControl
    {
        DbAppOption option_;

        public OptPage(DbAppOption option)
        {
            option_ = option;
        }

        /// <summary>編集中のオプションデータ</summary>
        public DbAppOption OptionData
        {
            get { return option_; }
        }
    }
}

/*
 * Builds the auto log option page. It localizes the labels, fills the two drop-down lists with
 * Item choices that carry an enum value and localized text, and sets the choices and text boxes to
 * match OptionData. Each change handler writes the new value straight back into OptionData, so
 * that object is updated while the user edits rather than on a later apply step. The folder button
 * only fills the folder text box, and storing the path is left to that box's TextChanged handler.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Application.Database;
using Application.PacketAutoSavePatterns;
using Application.PacketLogFormats;

using Application.Controllers;

namespace Application.Controls
{
    /// <summary>
    /// Auto log page: save interval, file format, folder and file name prefix.
    /// </summary>
    public partial class OptPage_AutoLog : OptPage
    {
        public OptPage_AutoLog(DbAppOption option)
            : base(option)
        {
            InitializeComponent();

            var lang = ContLocale.Instance.Language;
            GBox_SaveConfig.Text = lang.OptPage_AutoLog_SaveConfig;
            Label_SaveMode.Text = lang.OptPage_AutoLog_SaveMode;
            Label_SaveFormat.Text = lang.OptPage_AutoLog_SaveFormat;
            Label_SaveDir.Text = lang.OptPage_AutoLog_SaveDir;
            Label_SaveName.Text = lang.OptPage_AutoLog_SaveName;

            CBox_SaveMode.Items.AddRange(new object[]
            {
                new Item(PacketAutoSaveMode.TimeSpan_10min, lang.PASMode_TimeSpan_10min),
                new Item(PacketAutoSaveMode.TimeSpan_60min, lang.PASMode_TimeSpan_60min),
            });
            // Equals on the boxed enum matches only the same type and value; if no item matches,
            // FirstOrDefault gives null and the list shows no selection.
            CBox_SaveMode.SelectedItem = CBox_SaveMode.Items.Cast<Item>().FirstOrDefault(item => item.Value.Equals(OptionData.AutoLogSaveMode));

            CBox_SaveFormat.Items.AddRange(new object[]
            {
                new Item(PacketLogFormatType.Original, lang.FFmt_PLog_Original),
                new Item(PacketLogFormatType.Binary, lang.FFmt_PLog_Binary),
                new Item(PacketLogFormatType.Csv, lang.FFmt_PLog_Csv),
            });
            CBox_SaveFormat.SelectedItem = CBox_SaveFormat.Items.Cast<Item>().FirstOrDefault(item => item.Value.Equals(OptionData.AutoLogSaveFormat));

            TBox_SaveDir.Text = OptionData.AutoLogSaveDir;
            TBox_SaveName.Text = OptionData.AutoLogSaveName;
        }

        private void CBox_SaveMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = CBox_SaveMode.SelectedItem as Item;
            // SelectedItem is null when the list has no selection, and then OptionData keeps its
            // current mode.
            if (item != null)
                OptionData.AutoLogSaveMode = (PacketAutoSaveMode)item.Value;
        }

        private void CBox_SaveFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = CBox_SaveFormat.SelectedItem as Item;
            if (item != null)
                OptionData.AutoLogSaveFormat = (PacketLogFormatType)item.Value;
        }

        private void TBox_SaveDir_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke stores the text as typed; nothing checks that the folder exists.
            OptionData.AutoLogSaveDir = TBox_SaveDir.Text;
        }

        private void TBox_SaveName_TextChanged(object sender, EventArgs e)
        {
            OptionData.AutoLogSaveName = TBox_SaveName.Text;
        }

        private void Btn_SaveDir_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                // Starting from the current text opens the browser at that folder; on Cancel the
                // text box is left as it was.
                dialog.SelectedPath = TBox_SaveDir.Text;
                if (dialog.ShowDialog() == DialogResult.OK)
                    TBox_SaveDir.Text = dialog.SelectedPath;
            }
        }

        /// <summary>A choice of a list box with its localized text.</summary>
        private sealed class Item
        {
            public Item(object value, string text)
            {
                Value = value;
                Text = text;
            }

            public object Value { get; private set; }
            public string Text { get; private set; }

            /// <summary>
            /// A ComboBox with no DisplayMember shows each item by ToString, so the user sees Text
            /// while the handlers store Value.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }
    }
}

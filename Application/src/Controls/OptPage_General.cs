/*
 * An options page for choosing the language and writing language files. After the designer
 * controls are built, the labels are filled from ContLocale.Instance.Language. The combo box lists
 * "Default" followed by the loaded language modules. A new selection writes the module's DataName,
 * or an empty string, into OptionData.Language, and each Create button asks for a save path and
 * passes it to ContLocale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Application.Database;
using Application.Modules;

using Application.Controllers;

namespace Application.Controls
{
    public partial class OptPage_General : OptPage
    {
        public OptPage_General(DbAppOption option)
            : base(option)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the controls filled in here.
            InitializeLangConfig();
        }

        /// <summary>言語設定部を初期化</summary>
        void InitializeLangConfig()
        {
            GBox_LangConfig.Text = ContLocale.Instance.Language.OptPage_Lang_Config;
            GBox_LangData.Text = ContLocale.Instance.Language.OptPage_Lang_Data;

            CBox_LangData.BeginUpdate();
            CBox_LangData.Items.Add("Default");
            CBox_LangData.Items.AddRange(ContLocale.Instance.LangModules.ToArray());
            // Changing the selection raises CBox_LangData_SelectedIndexChanged, so
            // OptionData.Language is rewritten here. If no item matches, the index is -1 and the
            // fallback to "Default" stores an empty string.
            CBox_LangData.SelectedItem = OptionData.Language;
            if (CBox_LangData.SelectedIndex < 0)
                CBox_LangData.SelectedIndex = 0;
            CBox_LangData.EndUpdate();

            Label_LangGenTemplete.Text = ContLocale.Instance.Language.OptPage_Lang_GenTemplete;
            Btn_LangGenTemplate.Text = ContLocale.Instance.Language.Btn_Create;
            Label_LangGenCurrent.Text = ContLocale.Instance.Language.OptPage_Lang_GenCurrent;
            Btn_LangGenCurrent.Text = ContLocale.Instance.Language.Btn_Create;
        }

        /// <summary>言語変更通知</summary>
        private void CBox_LangData_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The "Default" entry is a plain string, so the cast yields null and the stored
            // language becomes empty.
            MdLanguage lang = CBox_LangData.SelectedItem as MdLanguage;
            if (lang != null)
            {
                OptionData.Language = lang.DataName;
            }
            else
            {
                OptionData.Language = "";
            }
        }

        /// <summary>言語テンプレートの作成</summary>
        private void Btn_LangGenTemplate_Click(object sender, EventArgs e)
        {
            string path = ContChrome.Instance.LoadSaveFilePath(null);
            // A null path ends the handler without saving anything.
            if (path == null)
                return;

            ContLocale.Instance.SaveTemplate(path);
        }

        /// <summary>言語リソース(現状)の生成</summary>
        private void Btn_LangGenCurrent_Click(object sender, EventArgs e)
        {
            string path = ContChrome.Instance.LoadSaveFilePath(null);
            if (path == null)
                return;

            ContLocale.Instance.SaveCurrent(path);
        }
    }
}

/*
 * Tests the option dialog, the general option page and language files, all of which work on the
 * shared profile and locale singletons. KeepLanguage wraps the language tests. It backs up the
 * current texts before each test, and afterwards deletes the test's language files, rescans the
 * modules and restores the option and texts. Test files are named opt-*.xml so that cleanup can
 * find them. OptionDialog drives the modal option form with a 20 ms timer whose ticks arrive
 * through the dialog's message loop. It runs the drive action on the first visible tick and closes
 * the form about a second later if it is still open.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Application.Controllers;
using Application.Database;
using Application.Modules;
using Application.PacketAutoSavePatterns;
using Application.PacketLogFormats;
using Xunit;

namespace Application.Tests
{
    [Collection("App")]
    public class OptionTests
    {
        /// <summary>
        /// With an empty name this yields the language folder itself, which is used for creating it
        /// and for cleanup.
        /// </summary>
        static string LanguageFile(string name)
        {
            return ContBoot.Instance.LanguageDataPath(name);
        }

        /// <summary>
        /// Runs the test and then puts the language back: the option, the texts of the shared
        /// DbLanguage, the files named opt-*.xml in the language folder and the module list.
        /// </summary>
        static void KeepLanguage(Action test)
        {
            var backup = Path.Combine(App.Root, "opt-backup.xml");
            var language = ContProfile.Instance.AppOption.Language;
            // CreateDirectory does nothing if the folder exists; it makes sure the later writes
            // and the GetFiles cleanup have a folder to work in.
            Directory.CreateDirectory(LanguageFile(""));
            // Written before the test runs, so the texts can be put back whatever the test
            // changes.
            ContLocale.Instance.SaveCurrent(backup);
            try
            {
                test();
            }
            finally
            {
                // Files are deleted before ReloadModule, so the rescanned module list no longer
                // holds them.
                Directory.GetFiles(LanguageFile(""), "opt-*.xml").ToList().ForEach(File.Delete);
                ContLocale.Instance.ReloadModule();
                // The option name comes back first, then the backup texts are loaded into the
                // shared Language object, then Load runs for the restored option.
                ContProfile.Instance.AppOption.Language = language;
                MdLanguage.LoadData(backup, ContLocale.Instance.Language);
                ContLocale.Instance.Load();
                File.Delete(backup);
            }
        }

        /// <summary>
        /// Opens the option dialog as the menu does and drives it once it is shown; a dialog still
        /// open a second later is closed and the test fails.
        /// </summary>
        static void OptionDialog(Action<Forms.OptionForm> drive)
        {
            Exception error = null;
            int ticks = 0;
            using (var timer = new Timer { Interval = 20 })
            {
                timer.Tick += (s, e) =>
                {
                    var form = System.Windows.Forms.Application.OpenForms.OfType<Forms.OptionForm>().FirstOrDefault(f => f.Visible);
                    if (form == null)
                        return;
                    // Drive runs on the first visible tick only; at a 20 ms interval the count
                    // passes 50 about a second later.
                    if (ticks++ == 0)
                        try { drive(form); } catch (Exception ex) { error = ex; }
                    else if (ticks > 50)
                    {
                        error = error ?? new Exception("the dialog stayed open");
                        // Setting DialogResult closes the modal dialog, so OpenOptionForm can
                        // return.
                        form.DialogResult = DialogResult.Abort;
                    }
                };
                timer.Start();
                // Blocks while the dialog is modal; the timer keeps ticking through the dialog's
                // message loop.
                ContChrome.Instance.OpenOptionForm();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            // A count of zero means no visible option dialog appeared while the call ran.
            Assert.True(ticks > 0, "no dialog was shown");
        }

        /// <summary>
        /// The indices depend on the item order in those controls. The OK test expects save mode
        /// index 1 to read back as TimeSpan_60min and format index 2 as Csv.
        /// </summary>
        static void SetAutoLog(Form form)
        {
            ((ListBox)form.Controls.Find("LBox_Category", true).Single()).SelectedIndex = 1;
            ((ComboBox)form.Controls.Find("CBox_SaveMode", true).Single()).SelectedIndex = 1;
            ((ComboBox)form.Controls.Find("CBox_SaveFormat", true).Single()).SelectedIndex = 2;
            form.Controls.Find("TBox_SaveDir", true).Single().Text = "optdir";
            form.Controls.Find("TBox_SaveName", true).Single().Text = "opt_";
        }

        [Fact]
        public void GeneralPageListsDefaultAndTheLanguageFilesAndSelectsTheCurrentOne()
        {
            KeepLanguage(() =>
            {
                // Writes a language file into the folder; ReloadModule then rescans so the page
                // built next can list it.
                ContLocale.Instance.SaveTemplate(LanguageFile("opt-template.xml"));
                ContLocale.Instance.ReloadModule();
                using (var page = new Controls.OptPage_General(new DbAppOption { Language = "template" }))
                {
                    var box = (ComboBox)page.Controls.Find("CBox_LangData", true).Single();
                    // Default always sits at index 0, with the language files after it.
                    Assert.Equal("Default", box.Items[0]);
                    Assert.Contains("template", box.Items.Cast<object>().Skip(1).Select(item => item.ToString()));
                    Assert.Equal("template", box.SelectedItem.ToString());
                }
            });
        }

        [Fact]
        public void SavedLanguageFileIsListedAndLoadAppliesItsTexts()
        {
            KeepLanguage(() =>
            {
                var path = LanguageFile("opt-current.xml");
                // The text is changed only long enough to save it, then restored in memory, so the
                // final assertion can only pass if the text comes from the file.
                var text = ContLocale.Instance.Language.Menu_File;
                ContLocale.Instance.Language.Menu_File = "Datei";
                ContLocale.Instance.SaveCurrent(path);
                ContLocale.Instance.Language.Menu_File = text;

                // Another reader that lets no one write the file, as a read-only file does, does
                // not stop the listing or the load.
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    ContLocale.Instance.ReloadModule();
                    // Finds the module by file path and uses its DataName as the option value,
                    // instead of assuming how names map to files.
                    var module = ContLocale.Instance.LangModules.Single(m => m.FilePath == path);
                    ContProfile.Instance.AppOption.Language = module.DataName;
                    ContLocale.Instance.Load();
                }
                Assert.Equal("Datei", ContLocale.Instance.Language.Menu_File);
            });
        }

        [Fact]
        public void AutoLogPageOkSetsTheOptionsAndCancelLeavesThem()
        {
            // Keeps the original option object. Cancel must leave this same instance in place, OK
            // installs a new one, and finally puts the original back.
            var option = ContProfile.Instance.AppOption;
            var dir = option.AutoLogSaveDir;
            try
            {
                OptionDialog(form =>
                {
                    SetAutoLog(form);
                    ((Button)form.Controls.Find("Btn_Cancel", true).Single()).PerformClick();
                });
                Assert.Same(option, ContProfile.Instance.AppOption);
                Assert.Equal(dir, option.AutoLogSaveDir);

                OptionDialog(form =>
                {
                    SetAutoLog(form);
                    ((Button)form.Controls.Find("Btn_Ok", true).Single()).PerformClick();
                });
                var now = ContProfile.Instance.AppOption;
                Assert.Equal(PacketAutoSaveMode.TimeSpan_60min, now.AutoLogSaveMode);
                Assert.Equal(PacketLogFormatType.Csv, now.AutoLogSaveFormat);
                Assert.Equal("optdir", now.AutoLogSaveDir);
                Assert.Equal("opt_", now.AutoLogSaveName);
            }
            finally
            {
                // Putting back the reference undoes the OK, since the settings were checked on the
                // object OK installed.
                ContProfile.Instance.AppOption = option;
            }
        }

        [Fact]
        public void LanguageFileUnknownAndMissingItemsAndALanguageWithoutFile()
        {
            KeepLanguage(() =>
            {
                // The same Language object is read after each Load, so these checks expect Load to
                // update it in place.
                var texts = ContLocale.Instance.Language;
                var edit = texts.Menu_Edit;
                var view = texts.Menu_View;
                // The file sets one known item, names an item that does not exist, and gives
                // Menu_Edit no data attribute. The unknown item must be ignored, the empty one
                // must keep its text, and items absent from the file must keep theirs.
                File.WriteAllText(LanguageFile("opt-partial.xml"),
                    "<language name='opt-partial'><item name='Menu_File' data='Datei'/><item name='NoSuchItem' data='x'/><item name='Menu_Edit'/></language>");
                ContLocale.Instance.ReloadModule();
                ContProfile.Instance.AppOption.Language = "opt-partial";
                ContLocale.Instance.Load();
                Assert.Equal("Datei", texts.Menu_File);
                Assert.Equal(edit, texts.Menu_Edit);
                Assert.Equal(view, texts.Menu_View);

                // A language that no file has keeps the texts loaded before.
                ContProfile.Instance.AppOption.Language = "opt-none";
                ContLocale.Instance.Load();
                Assert.Equal("Datei", texts.Menu_File);
            });
        }
    }
}

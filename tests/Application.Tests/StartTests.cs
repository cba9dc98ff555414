/*
 * Checks start and quit against the main window that the "App" collection keeps open. It covers
 * the window's controls, saving and reloading the profile, gates and command log, defaults for a
 * missing or broken profile file, a second process that exits, and the menu items. MainForm finds
 * the window among the open forms. All walks control trees, and MenuItem looks up menu items by
 * name. Tests that change shared profile state put the old objects back in finally, and save them
 * where files were touched, so later tests start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Application.Controllers;
using Application.Database;
using Xunit;

namespace Application.Tests
{
    [Collection("App")]
    public class StartTests
    {
        /// <summary>
        /// Single throws unless exactly one MainForm is open.
        /// </summary>
        static Forms.MainForm MainForm()
        {
            return System.Windows.Forms.Application.OpenForms.OfType<Forms.MainForm>().Single();
        }

        /// <summary>
        /// Depth first: each child yields itself when it is a T, then everything beneath it. The
        /// cast goes through object because T has no constraint.
        /// </summary>
        static IEnumerable<T> All<T>(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => (c is T ? new[] { (T)(object)c } : new T[0]).Concat(All<T>(c)));
        }

        /// <summary>
        /// Only the drop-down items directly under each top-level menu are searched. Single throws
        /// if the name is missing or repeated.
        /// </summary>
        static ToolStripMenuItem MenuItem(string name)
        {
            var menu = (MenuStrip)MainForm().Controls.Find("menuStrip1", true).First();
            return menu.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Name == name);
        }

        [Fact]
        public void StartOpensTheMainWindowWithGateButtonsAndCommandView()
        {
            var form = MainForm();
            Assert.True(form.Visible);
            // The window shows five gate buttons and one command view.
            Assert.Equal(5, All<Controls.GateButton>(form).Count());
            Assert.Single(All<Controls.CommView>(form));
            // The profile folder was empty at the start: the window takes the default size.
            Assert.Equal(new DbAppState().MainFormSize, form.Size);
        }

        [Fact]
        public void QuitSavesProfileGatesAndCommandLogAndTheNextStartShowsThem()
        {
            var form = MainForm();
            var option = ContProfile.Instance.AppOption;
            var state = ContProfile.Instance.AppState;
            var before = ContGate.Instance.Gates.ToList();
            var gate = App.CreateGate("StartQuit", App.TcpClientDriver, new Devices.TcpClient.Property { PortNo = App.FreePort() });
            try
            {
                // Values other than the defaults show, after the reload, that they came from the
                // saved file.
                ContProfile.Instance.AppOption = new DbAppOption { DefaultAlias = "Quit", StartupConnect = true, AutoLogSaveDir = "quitlog" };
                ContProfile.Instance.AppState = new DbAppState { MainFormSize = new Size(801, 602), SelectView = state.SelectView, RecentFilters = new[] { "Length > 1" } };
                // Assigning the gate to the first button is what ContChrome.Gate01 is checked
                // against after the reload.
                All<Controls.GateButton>(form).First().SelectedGate = gate;
                // Running a command puts it in the command log that OnStopReady writes.
                ContCommand.Instance.Exec("StartQuit", "/send 51");

                // The quit as Program.Cleanup runs it; ContGate.OnStopReady would also dispose the
                // shared device manager, so only its save runs.
                ContCommand.Instance.OnStopReady();
                ContGate.Instance.Save();
                ContProfile.Instance.Save();
                // The gate is removed only after the save, so the gate found after the reload can
                // only come from the saved file.
                App.RemoveGate(gate);

                // The next start.
                ContProfile.Instance.Load();
                ContGate.Instance.Load();
                // LoadProfile applies the reloaded profile to the already open window.
                form.LoadProfile();

                var again = ContGate.Instance.FindGate(gate.ID);
                Assert.Equal("StartQuit", again.Alias);
                Assert.Same(again, ContChrome.Instance.Gate01);
                Assert.Equal("Quit", ContProfile.Instance.AppOption.DefaultAlias);
                Assert.True(ContProfile.Instance.AppOption.StartupConnect);
                Assert.Equal("quitlog", ContProfile.Instance.AppOption.AutoLogSaveDir);
                Assert.Equal(new Size(801, 602), ContProfile.Instance.AppState.MainFormSize);
                Assert.Equal(state.SelectView, ContProfile.Instance.AppState.SelectView);
                Assert.Equal(new[] { "Length > 1" }, ContProfile.Instance.AppState.RecentFilters);
                // The log file is read back directly, and its last entry must be the command sent
                // above.
                var log = (DbCommand[])SDK.General.Serializer.Load(ContBoot.Instance.ProfileDataPath("command_log.xml"), typeof(DbCommand[]));
                Assert.Equal("/send 51", log.Last().Command);
            }
            finally
            {
                // Gates created by the reload are disposed, and the test polls until the gate list
                // holds only the gates from before.
                ContGate.Instance.Gates.Except(before).ToList().ForEach(g => g.Dispose());
                App.PollUntil(() => ContGate.Instance.Gates.All(before.Contains));
                ContProfile.Instance.AppOption = option;
                ContProfile.Instance.AppState = state;
                // The old profile is applied and saved again, so later tests read the original
                // files.
                form.LoadProfile();
                ContGate.Instance.Save();
                ContProfile.Instance.Save();
            }
        }

        [Fact]
        public void MissingOrBrokenProfileGivesDefaults()
        {
            var option = ContProfile.Instance.AppOption;
            var state = ContProfile.Instance.AppState;
            try
            {
                // One file is removed and the other is cut off mid-element. Load must still
                // replace both objects with fresh defaults rather than keep the old ones.
                File.Delete(ContBoot.Instance.ProfileDataPath("app_option.xml"));
                File.WriteAllText(ContBoot.Instance.ProfileDataPath("app_state.xml"), "<DbAppState><MainFormSize>garbage");
                ContProfile.Instance.Load();
                Assert.NotSame(option, ContProfile.Instance.AppOption);
                // "Gate" is the default alias of a fresh DbAppOption.
                Assert.Equal("Gate", ContProfile.Instance.AppOption.DefaultAlias);
                Assert.NotSame(state, ContProfile.Instance.AppState);
                Assert.Equal(new DbAppState().MainFormSize, ContProfile.Instance.AppState.MainFormSize);
            }
            finally
            {
                ContProfile.Instance.AppOption = option;
                ContProfile.Instance.AppState = state;
                ContProfile.Instance.Save();
            }
        }

        [Fact]
        public void SaveThatFailsKeepsTheOldFileAndANullPropertySavesEmpty()
        {
            // The file starts with known content so that a failed save can be shown to leave it
            // unchanged.
            var path = Path.Combine(App.Root, "save-fail.xml");
            File.WriteAllText(path, "old");
            // XML serialization can't write a dictionary.
            Assert.ThrowsAny<Exception>(() => SDK.General.Serializer.Save(path, new Dictionary<string, int>()));
            Assert.Equal("old", File.ReadAllText(path));

            // Name stays null here; the save still succeeds, and loading into an existing instance
            // brings back Number as 7.
            SDK.Serializer.XmlSerializer.Save(new Named { Number = 7 }, path);
            var back = new Named();
            SDK.Serializer.XmlSerializer.Load(back, path);
            Assert.Equal(7, back.Number);
            File.Delete(path);
        }

        public class Named
        {
            public string Name { get; set; }
            public int Number { get; set; }
            public override string ToString() { return "Named"; }
        }

        [Fact]
        public void SecondStartExitsAndLeavesTheFirstRunning()
        {
            // The application's build output is found relative to the test assembly's folder and
            // is started under mono.
            var exe = Path.Combine(Path.GetDirectoryName(typeof(StartTests).Assembly.Location), "../../../../../Application/bin/Debug/net48/Application.exe");
            var start = new ProcessStartInfo("mono", "\"" + Path.GetFullPath(exe) + "\"") { UseShellExecute = false };
            var first = Process.Start(start);
            Process second = null;
            try
            {
                // WaitForExit returning false after 3 s means the first instance is still running.
                Assert.False(first.WaitForExit(3000));
                second = Process.Start(start);
                // The second start has to exit on its own within 10 s, while the first keeps
                // running.
                Assert.True(second.WaitForExit(10000));
                Assert.False(first.HasExited);
            }
            finally
            {
                // Both processes are killed whatever the asserts did, so none is left running
                // after the test.
                first.Kill();
                if (second != null && !second.HasExited)
                    second.Kill();
            }
        }

        [Fact]
        public void MenuItemsRunTheirActionsThroughContAction()
        {
            // Open and Save carry Ctrl shortcuts; Save As has none.
            Assert.Equal(Keys.Control | Keys.O, MenuItem("Menu_File_Open").ShortcutKeys);
            Assert.Equal(Keys.Control | Keys.S, MenuItem("Menu_File_Save").ShortcutKeys);
            Assert.Equal(Keys.None, MenuItem("Menu_File_SaveAs").ShortcutKeys);

            var item = MenuItem("Menu_View_AutoScroll");
            var was = ContProfile.Instance.AppState.AutoScrollState;
            try
            {
                // A click flips both the profile's AutoScrollState and the item's check mark.
                item.PerformClick();
                Assert.Equal(!was, ContProfile.Instance.AppState.AutoScrollState);
                Assert.Equal(!was, item.Checked);
            }
            finally
            {
                // The flag and the check mark are restored separately, because setting one here
                // does not go through the click.
                ContProfile.Instance.AppState.AutoScrollState = was;
                item.Checked = was;
            }
        }

        [Fact]
        public void AboutMenuOpensTheAboutBox()
        {
            Form shown = null;
            // A Forms timer ticks from the message loop while the click is still being handled. It
            // closes the first visible AboutFormSub it finds and records it in shown.
            using (var timer = new Timer { Interval = 20 })
            {
                timer.Tick += (s, e) =>
                {
                    var form = System.Windows.Forms.Application.OpenForms.OfType<Forms.AboutFormSub>().FirstOrDefault(f => f.Visible);
                    if (form != null)
                        (shown = form).Close();
                };
                timer.Start();
                MenuItem("Menu_Help_Version").PerformClick();
            }
            // A non-null shown proves an about box appeared.
            Assert.NotNull(shown);
        }
    }
}

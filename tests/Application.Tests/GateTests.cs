/*
 * Tests gate creation, editing, saving, loading and alias choice against the shared gate
 * controller, driving the real gate editor as the gate button does. Edit starts a 20 ms WinForms
 * timer before the modal editor opens. The timer's ticks arrive through the dialog's own message
 * loop, so the test's drive action can run on the first tick where a visible editor exists. Any
 * exception from that action is held and rethrown after the modal call returns. Tests that Save
 * and then Load pass their earlier gate snapshot to RemoveNewGates, because Load can bring saved
 * gates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Application.Controllers;
using Application.Modules;
using Xunit;
using TcpProperty = Application.Devices.TcpClient.Property;

namespace Application.Tests
{
    /// <summary>
    /// Puts the class in the xUnit "App" collection, so its tests run one after another with the
    /// other classes in that collection; they all change the same singleton controllers.
    /// </summary>
    [Collection("App")]
    public class GateTests
    {
        /// <summary>
        /// Reads the bound port from the listener's local endpoint, so a gate can be pointed at
        /// whatever port the listener got.
        /// </summary>
        static int Port(TcpListener listener)
        {
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>
        /// Controls.Find with true searches nested containers too, and Single throws on no match or
        /// several matches; a renamed or duplicated control fails the test at once.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Opens the gate editor as the gate button does and drives it once it is shown; an editor
        /// still open a second later is closed and the test fails.
        /// </summary>
        static MdGate Edit(MdGate gate, Action<Forms.GateEditForm> drive)
        {
            // Holds the drive action's exception; it is caught inside the tick handler so it does
            // not escape the dialog's message loop, and is rethrown once the editor has closed.
            Exception error = null;
            // Counts ticks that saw a visible editor; zero after the call means no editor ever
            // appeared.
            int ticks = 0;
            MdGate result;
            using (var timer = new Timer { Interval = 20 })
            {
                timer.Tick += (s, e) =>
                {
                    // The Visible filter skips an editor that exists but is not shown yet.
                    var form = System.Windows.Forms.Application.OpenForms.OfType<Forms.GateEditForm>().FirstOrDefault(f => f.Visible);
                    if (form == null)
                        return;
                    // Post-increment makes drive run on the first visible tick only. Later ticks
                    // just count, so at 20 ms each, passing 50 takes about one more second.
                    if (ticks++ == 0)
                        try { drive(form); } catch (Exception ex) { error = ex; }
                    else if (ticks > 50)
                    {
                        // A failure from drive is kept in preference to the timeout message.
                        error = error ?? new Exception("the editor stayed open");
                        // Setting DialogResult closes the modal editor, which makes OpenGateEditor
                        // return.
                        form.DialogResult = DialogResult.Abort;
                    }
                };
                timer.Start();
                // Blocks while the editor is modal; its result is the gate, or null when the
                // editor is cancelled, as the cancel test expects.
                result = ContChrome.Instance.OpenGateEditor(gate);
            }
            // ExceptionDispatchInfo rethrows with the original stack, so an assertion that fails
            // inside drive reports where it failed.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            Assert.True(ticks > 0, "no editor was shown");
            return result;
        }

        /// <summary>
        /// Removes every gate that was not there before (Load also recreates the saved gates that
        /// are still open), and saves the gates as they are then.
        /// </summary>
        static void RemoveNewGates(List<MdGate> before)
        {
            // ToList materialises the new gates before any is disposed, so Dispose never runs
            // while Gates is being enumerated.
            ContGate.Instance.Gates.Except(before).ToList().ForEach(g => g.Dispose());
            // Removal is waited for by polling rather than assumed to be done when Dispose
            // returns.
            App.PollUntil(() => ContGate.Instance.Gates.All(before.Contains));
            // Saving after removal makes the stored gate set match the earlier snapshot, so a
            // later Load does not recreate test gates.
            ContGate.Instance.Save();
        }

        [Fact]
        public void EditorOkCreatesAGateWithTheFreeAliasAndTheChosenDevice()
        {
            // Read before the editor opens, since a new gate's editor is expected to prefill this
            // alias.
            var alias = ContGate.Instance.NewAlias();
            var port = App.FreePort();
            var gate = Edit(null, form =>
            {
                Assert.Equal(alias, Find<TextBox>(form, "TBox_Alias").Text);
                // Choosing the driver is what makes the property grid show a TcpProperty; the cast
                // on the next line depends on it.
                Find<ComboBox>(form, "CBox_DeviceType").SelectedItem = ContGate.Instance.DeviceManager.LoadDriver(App.TcpClientDriver);
                ((TcpProperty)Find<PropertyGrid>(form, "PGrid_DeviceProperty").SelectedObject).PortNo = port;
                Find<Button>(form, "Btn_Ok").PerformClick();
            });
            try
            {
                // Same, not Equal: the gate returned by the editor must be the instance the
                // controller holds.
                Assert.Same(gate, ContGate.Instance.FindGate(gate.ID));
                Assert.Equal(alias, gate.Alias);
                Assert.Equal(App.TcpClientDriver, gate.DeviceDriver.ID);
                Assert.Equal(port, ((TcpProperty)gate.DeviceProperty).PortNo);
            }
            finally
            {
                // The gate is null if the editor failed or was aborted; the guard keeps the real
                // failure from being hidden by a null dereference.
                if (gate != null)
                    App.RemoveGate(gate);
            }
        }

        [Fact]
        public void EditorCancelCreatesNothing()
        {
            var count = ContGate.Instance.Gates.Count();
            Assert.Null(Edit(null, form => Find<Button>(form, "Btn_Cancel").PerformClick()));
            Assert.Equal(count, ContGate.Instance.Gates.Count());
        }

        [Fact]
        public void EditorOnAGateRestartsItsDeviceWithTheNewAliasAndProperty()
        {
            var first = App.Listen();
            var second = App.Listen();
            var gate = App.CreateGate("GEditOld", App.TcpClientDriver, new TcpProperty { HostName = "127.0.0.1", PortNo = Port(first) });
            try
            {
                gate.ConnectReq = true;
                // ConnectReq makes the gate dial the first listener; Pending turns true once that
                // connection is queued.
                Assert.True(App.PollUntil(() => first.Pending()));
                // Accepting and closing frees the queued connection, so only a new dial can make
                // the second listener pending later.
                first.AcceptTcpClient().Close();

                Assert.Same(gate, Edit(gate, form =>
                {
                    Find<TextBox>(form, "TBox_Alias").Text = "GEditNew";
                    ((TcpProperty)Find<PropertyGrid>(form, "PGrid_DeviceProperty").SelectedObject).PortNo = Port(second);
                    Find<Button>(form, "Btn_Ok").PerformClick();
                }));
                Assert.Equal("GEditNew", gate.Alias);
                // A connection to the second port shows the device was restarted with the edited
                // property, not just renamed.
                Assert.True(App.PollUntil(() => second.Pending()));
                second.AcceptTcpClient().Close();
            }
            finally
            {
                App.RemoveGate(gate);
                first.Stop();
                second.Stop();
            }
        }

        [Fact]
        public void GatesTheirSettingsAndConnectRequestsComeBackAfterARestart()
        {
            var before = ContGate.Instance.Gates.ToList();
            var port = App.FreePort();
            var gate = App.CreateGate("GSaved", App.TcpClientDriver, new TcpProperty { HostName = "127.0.0.1", PortNo = port });
            try
            {
                gate.ConnectReq = true;
                // Saved while the gate exists with ConnectReq set; removing it next leaves Load as
                // the only way it can come back.
                ContGate.Instance.Save();
                App.RemoveGate(gate);

                ContGate.Instance.Load();
                // Looked up by the old ID, so the ID itself must survive the save and load.
                var again = ContGate.Instance.FindGate(gate.ID);
                Assert.Equal("GSaved", again.Alias);
                Assert.True(again.ConnectReq);
                Assert.Equal(App.TcpClientDriver, again.DeviceDriver.ID);
                Assert.Equal(port, ((TcpProperty)again.DeviceProperty).PortNo);
            }
            finally
            {
                RemoveNewGates(before);
            }
        }

        [Fact]
        public void LoadSkipsAGateWithoutKnownDriverOrWithAPropertyFileOfAnotherType()
        {
            var before = ContGate.Instance.Gates.ToList();
            // Created directly on the controller with no driver and no property, which is the case
            // Load must skip.
            var bare = ContGate.Instance.CreateGate("GBare", null, null);
            var wrong = App.CreateGate("GWrong", App.TcpClientDriver, new TcpProperty());
            try
            {
                ContGate.Instance.Save();
                // Replaces the gate's saved property file with a DbGateInfo, an object of another
                // type, so Load cannot read it back as a device property.
                SDK.General.Serializer.Save(ContBoot.Instance.ProfileDataPath("gate/gatedata/" + wrong.ID + ".xml"), new Database.DbGateInfo());
                App.RemoveGate(bare);
                App.RemoveGate(wrong);

                ContGate.Instance.Load();
                Assert.Null(ContGate.Instance.FindGate(bare.ID));
                Assert.Null(ContGate.Instance.FindGate(wrong.ID));
            }
            finally
            {
                RemoveNewGates(before);
            }
        }

        [Fact]
        public void NewAliasSkipsTakenAliases()
        {
            var stem = ContProfile.Instance.AppOption.DefaultAlias;
            ContProfile.Instance.AppOption.DefaultAlias = "GAl";
            // Worked case: GAl000 and GAl002 are taken, so the lowest free three-digit suffix is
            // 001; once GAl001 is also taken the next free one is GAl003.
            var gates = new List<MdGate> { ContGate.Instance.CreateGate("GAl000", null, null), ContGate.Instance.CreateGate("GAl002", null, null) };
            try
            {
                Assert.Equal("GAl001", ContGate.Instance.NewAlias());
                gates.Add(ContGate.Instance.CreateGate("GAl001", null, null));
                Assert.Equal("GAl003", ContGate.Instance.NewAlias());
            }
            finally
            {
                ContProfile.Instance.AppOption.DefaultAlias = stem;
                gates.ForEach(App.RemoveGate);
            }
        }
    }
}

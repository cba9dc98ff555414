/*
 * Runs Ruby scripts end to end. Script writes a .rb file and FFmtRubyScript opens it, which starts
 * a run. Meanwhile the test thread keeps pumping with App.PollUntil or Program.Poll so that output
 * marshalled from the script can land. Messages reads back only the message packets kept after a
 * packet count recorded before the run, so each test sees just its own output. The tests change
 * the shared profile's CommandTarget and restore it in finally, after waiting for any run to end.
 * The last test checks the packet trigger the way api.wait sets it up.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Application.Controllers;
using SDK.Packets;
using Xunit;

namespace Application.Tests
{
    [Collection("App")]
    public class ScriptTests
    {
        [Fact]
        public void RubyScriptPrintsSendsAndWaitsOnTheCommandTarget()
        {
            // The listener's port is read from its bound endpoint so that the gate's TCP client
            // can be pointed at it.
            var listener = App.Listen();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            var gate = App.CreateGate("ScriptGate", App.TcpClientDriver, new Devices.TcpClient.Property { HostName = "127.0.0.1", PortNo = port });
            var state = ContProfile.Instance.AppState;
            var target = state.CommandTarget;
            try
            {
                // The connection is accepted only once the listener reports it pending, so
                // AcceptTcpClient does not block the test thread.
                gate.ConnectReq = true;
                Assert.True(App.PollUntil(() => listener.Pending()));
                var peer = listener.AcceptTcpClient();
                Assert.True(App.PollUntil(() => gate.ConnectState));
                // The script's api.target reads this value, so its sends and waits go to this
                // gate.
                state.CommandTarget = "ScriptGate";

                // Counting the kept packets before the run lets Messages skip everything older.
                var from = App.Packets().Length;
                // Tool > Script opens the chosen file through its format.
                new FileFormats.FFmtRubyScript().Open(Script(
                    "api.print \"hello\"",
                    "api.send(api.target, \"41 42\")",
                    "i = api.wait(api.target, 3000, \"0D 0A\")",
                    "api.print i.ToString",
                    "i = api.wait(api.target, 200, \"0D 0A\")",
                    "api.print i.ToString"));
                Assert.True(ContScript.Instance.ScriptRunning);
                var main = System.Windows.Forms.Application.OpenForms.OfType<Forms.MainForm>().Single();
                Assert.True(App.PollUntil(() => main.Text.Contains("[Script Running]")));

                Assert.True(App.PollUntil(() => Messages(from).Contains("hello"), 10000));
                // The hex text "41 42" given to api.send reaches the peer as the two bytes 0x41
                // and 0x42.
                Assert.True(App.PollUntil(() => peer.Available >= 2));
                Assert.Equal(new byte[] { 0x41, 0x42 }, App.Read(peer.GetStream(), 2));

                // The peer answers once the script waits; after the wait has hit, the script's
                // next print is marshalled, so it waits until this thread pumps again.
                App.PollUntil(() => false, 500);
                // CR LF answers the first api.wait, which allows 3000 ms.
                peer.GetStream().Write(new byte[] { 0x0D, 0x0A }, 0, 2);
                // Pumping runs until the gate has received CR LF, or for at most 5 s.
                var sw = Stopwatch.StartNew();
                while (!App.Received(gate, 0x0D, 0x0A) && sw.ElapsedMilliseconds < 5000)
                    Program.Poll();
                // Sleep does not pump, so the script's next print cannot land yet and only "hello"
                // is kept.
                Thread.Sleep(300);
                Assert.Equal(new[] { "hello" }, Messages(from));

                // Once pumping resumes, the run finishes. The first wait printed 0 for its hit.
                // The second wait, given 200 ms and no data, printed -1.
                Assert.True(App.PollUntil(() => !ContScript.Instance.ScriptRunning));
                Assert.Equal(new[] { "hello", "0", "-1" }, Messages(from));
                Assert.DoesNotContain("[Script Running]", main.Text);
                peer.Close();
            }
            finally
            {
                // The run is waited out before CommandTarget is restored, so its remaining calls
                // never see the restored value.
                App.PollUntil(() => !ContScript.Instance.ScriptRunning);
                state.CommandTarget = target;
                App.RemoveGate(gate);
                listener.Stop();
            }
        }

        [Fact]
        public void ScriptRunsNestedCallsAndVariablesAndEndsAtItsFirstError()
        {
            var state = ContProfile.Instance.AppState;
            var target = state.CommandTarget;
            try
            {
                state.CommandTarget = "ScriptRuleTarget";
                var from = App.Packets().Length;
                new FileFormats.FFmtRubyScript().Open(Script(
                    "t = api.target",
                    "api.print(api.target)",
                    "api.print t",
                    // The error ends the run and is printed: the line after it does not run.
                    "api.nosuch \"x\"",
                    "api.print \"after\""));
                // The error text is kept as the third message and contains the unknown name;
                // "after" is never printed.
                Assert.True(App.PollUntil(() => !ContScript.Instance.ScriptRunning, 10000));
                Assert.True(App.PollUntil(() => Messages(from).Length == 3));
                Assert.Equal(new[] { "ScriptRuleTarget", "ScriptRuleTarget" }, Messages(from).Take(2));
                Assert.Contains("nosuch", Messages(from)[2]);
            }
            finally
            {
                App.PollUntil(() => !ContScript.Instance.ScriptRunning);
                state.CommandTarget = target;
            }
        }

        /// <summary>
        /// The data 1,1,1,2 matches 1,1 first, then fails on the third 1 against 2. The search has
        /// to resume from the second 1 to find 1,1,2 at offset 1.
        /// </summary>
        [Fact]
        public void WaitPatternHitsAfterARepeatOfItsStart()
        {
            // As api.wait sets it up.
            var trigger = new Modules.MdPacketTrigger { TriggerDataType = DataType.Binary, TriggerDirection = Direction.Input, TriggetDataPattern = new byte[] { 1, 1, 2 } };
            ContPacket.Instance.RegisterTrigger(trigger);
            try
            {
                ContPacket.Instance.Parse(new PacketObject[] { new BinaryPacket(Guid.Empty, Direction.Input, DateTime.Now, "", "", new byte[] { 1, 1, 1, 2 }) });
                Assert.True(trigger.HitState);
            }
            finally
            {
                // Unregistering in finally keeps the trigger from reacting to packets in later
                // tests.
                ContPacket.Instance.UnregisterTrigger(trigger);
            }
        }

        /// <summary>
        /// Writes the lines to a new .rb file and returns its path.
        /// </summary>
        private static string Script(params string[] lines)
        {
            // A GUID in "N" format gives each script a file name of its own under App.Root.
            var path = Path.Combine(App.Root, Guid.NewGuid().ToString("N") + ".rb");
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// Texts of the message packets kept since the given packet count.
        /// </summary>
        private static string[] Messages(int from)
        {
            // Only packets of DataType.Message count; the sent and received binary packets are
            // skipped.
            return App.Packets().Skip(from).Where(p => p.DataType == DataType.Message).Select(p => p.TextData).ToArray();
        }
    }
}

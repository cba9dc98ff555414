/*
 * Drives the command controller as the command box does: each test calls ContCommand.Instance.Exec
 * with a target alias and a line of text, then checks what a loopback peer reads, the
 * recent-command list or the saved log. Tests that need real output go through WithPeer, which
 * tears its gate down whatever the outcome. Tests that only check parsing and logging use a gate
 * made with no driver and no property. The command log is shared by the whole collection, so
 * assertions look only at the newest entries or compare before-and-after snapshots.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Application.Controllers;
using Application.Database;
using Xunit;

namespace Application.Tests
{
    [Collection("App")]
    public class CommandTests
    {
        /// <summary>
        /// The listener binds port 0, so the port the system picked is read back from its local
        /// endpoint.
        /// </summary>
        static int Port(TcpListener listener)
        {
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>
        /// With -1 every kept command comes back, newest first, as the 500-entry test expects.
        /// </summary>
        static string[] Recent()
        {
            return ContCommand.Instance.GetRecentCommands(-1).ToArray();
        }

        /// <summary>
        /// Runs the test with a TCP client gate of that alias connected to a loopback peer.
        /// </summary>
        static void WithPeer(string alias, Action<Modules.MdGate, NetworkStream> test)
        {
            var listener = App.Listen();
            var gate = App.CreateGate(alias, App.TcpClientDriver, new Devices.TcpClient.Property { HostName = "127.0.0.1", PortNo = Port(listener) });
            TcpClient peer = null;
            try
            {
                // The accept is made only once the gate's connect is pending. The gate must then
                // report itself connected, so the test body never sends on a link still coming up.
                gate.ConnectReq = true;
                Assert.True(App.PollUntil(() => listener.Pending()));
                peer = listener.AcceptTcpClient();
                Assert.True(App.PollUntil(() => gate.ConnectState));
                test(gate, peer.GetStream());
            }
            finally
            {
                // peer stays null when the accept was never reached; the gate is removed before
                // the listener stops.
                if (peer != null)
                    peer.Close();
                App.RemoveGate(gate);
                listener.Stop();
            }
        }

        [Fact]
        public void TextWithoutSlashRunsTheDefaultSendCommand()
        {
            WithPeer("CmdText", (gate, peer) =>
            {
                // There is no leading slash, so the whole line goes to the default command: the
                // hex tokens 41 and 42 and the quoted text hi arrive as the four bytes 0x41 0x42
                // 0x68 0x69.
                ContCommand.Instance.Exec("CmdText", "41 42 'hi'");
                Assert.Equal(new byte[] { 0x41, 0x42, 0x68, 0x69 }, App.Read(peer, 4));
            });
        }

        [Fact]
        public void SlashSendSendsItsArguments()
        {
            WithPeer("CmdSend", (gate, peer) =>
            {
                ContCommand.Instance.Exec("CmdSend", "/send 0D 0A");
                Assert.Equal(new byte[] { 0x0D, 0x0A }, App.Read(peer, 2));
            });
        }

        [Fact]
        public void AllTargetSendsToEveryGate()
        {
            WithPeer("CmdAll1", (gate1, peer1) => WithPeer("CmdAll2", (gate2, peer2) =>
            {
                // [ALL] is no gate alias, yet the one byte must reach both nested peers.
                ContCommand.Instance.Exec("[ALL]", "7E");
                Assert.Equal(new byte[] { 0x7E }, App.Read(peer1, 1));
                Assert.Equal(new byte[] { 0x7E }, App.Read(peer2, 1));
            }));
        }

        [Fact]
        public void UnknownCommandOrEmptyLineSendsAndLogsNothing()
        {
            WithPeer("CmdNone", (gate, peer) =>
            {
                var before = Recent();
                // Neither an unknown name nor a line of spaces may send anything within 300 ms or
                // change the recent list.
                ContCommand.Instance.Exec("CmdNone", "/nosuch 41");
                ContCommand.Instance.Exec("CmdNone", "   ");
                Assert.Empty(App.Read(peer, 1, 300));
                Assert.Equal(before, Recent());
            });
        }

        [Fact]
        public void SendFileSendsTheFileBytes()
        {
            var path = Path.Combine(App.Root, "cmd-sendfile.bin");
            File.WriteAllBytes(path, new byte[] { 0, 1, 0xFE, 0xFF });
            try
            {
                WithPeer("CmdFile", (gate, peer) =>
                {
                    ContCommand.Instance.Exec("CmdFile", "/sendfile " + path);
                    Assert.Equal(new byte[] { 0, 1, 0xFE, 0xFF }, App.Read(peer, 4));
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SetPropChangesThePropertyAndTheGateReconnects()
        {
            WithPeer("CmdProp", (gate, peer) =>
            {
                var second = App.Listen();
                try
                {
                    // Changing PortNo to the second listener's port is expected to make the gate
                    // connect there, which a pending connection on that listener shows.
                    ContCommand.Instance.Exec("CmdProp", "/setprop PortNo " + Port(second));
                    Assert.True(App.PollUntil(() => second.Pending()));
                    second.AcceptTcpClient().Close();
                    Assert.Equal(Port(second), ((Devices.TcpClient.Property)gate.DeviceProperty).PortNo);
                }
                finally
                {
                    second.Stop();
                }
            });
        }

        [Fact]
        public void RecentCommandsComeNewestFirstAndTheLogIsSaved()
        {
            // Only the recent list and the log are checked, so a gate with no driver and no
            // property is enough.
            var gate = ContGate.Instance.CreateGate("CmdRecent", null, null);
            try
            {
                ContCommand.Instance.Exec("CmdRecent", "/send 01");
                ContCommand.Instance.Exec("CmdRecent", "/send 02");
                ContCommand.Instance.Exec("CmdRecent", "/send 03");
                Assert.Equal(new[] { "/send 03", "/send 02" }, ContCommand.Instance.GetRecentCommands(2));

                // The quit saves the log, oldest first, that the next start loads.
                ContCommand.Instance.OnStopReady();
                var log = (DbCommand[])SDK.General.Serializer.Load(ContBoot.Instance.ProfileDataPath("command_log.xml"), typeof(DbCommand[]));
                // Earlier tests in the collection also logged commands, so only the last three
                // saved entries are compared.
                Assert.Equal(new[] { "/send 01", "/send 02", "/send 03" }, log.Skip(log.Length - 3).Select(c => c.Command));
                Assert.All(log.Skip(log.Length - 3), c => Assert.Equal("CmdRecent", c.Target));
            }
            finally
            {
                App.RemoveGate(gate);
            }
        }

        [Fact]
        public void CommandSplitsAtTheFirstSpaceAndOtherTextGoesWholeToTheDefaultCommand()
        {
            var gate = ContGate.Instance.CreateGate("CmdSplit", null, null);
            var path = Path.Combine(App.Root, "cmd split.bin");
            File.WriteAllBytes(path, new byte[] { 1 });
            // The default command is put back in finally, since the option is shared by every
            // later test.
            var command = ContProfile.Instance.AppOption.DefaultCommand;
            try
            {
                // "/name" alone runs the command with no arguments: nothing to send, nothing logged.
                var before = Recent();
                ContCommand.Instance.Exec("CmdSplit", "/send");
                Assert.Equal(before, Recent());

                // The path holds a space: only the first space splits.
                ContCommand.Instance.Exec("CmdSplit", "/sendfile " + path);
                Assert.Equal("/sendfile " + path, Recent().First());

                // Text without a slash goes whole to the option's default command.
                ContProfile.Instance.AppOption.DefaultCommand = "sendfile";
                ContCommand.Instance.Exec("CmdSplit", "41");
                // With sendfile as the default, 41 is taken as a file name, and the test expects
                // it not to reach the recent list.
                Assert.NotEqual("41", Recent().First());
                ContCommand.Instance.Exec("CmdSplit", "  '" + path + "' ");
                // The surrounding spaces are trimmed before logging, while the quotes written
                // around the path are kept.
                Assert.Equal("'" + path + "'", Recent().First());
            }
            finally
            {
                ContProfile.Instance.AppOption.DefaultCommand = command;
                File.Delete(path);
                App.RemoveGate(gate);
            }
        }

        [Fact]
        public void LogKeepsTheNewest500Commands()
        {
            var gate = ContGate.Instance.CreateGate("CmdLog", null, null);
            try
            {
                // These are 501 commands, i from 0 to 500, each written as two hex bytes, high
                // then low: i = 500 gives 500 >> 8 = 1 and 500 & 0xFF = 0xF4, so "/send 01 F4".
                for (int i = 0; i <= 500; i++)
                    ContCommand.Instance.Exec("CmdLog", string.Format("/send {0:X2} {1:X2}", i >> 8, i & 0xFF));

                var recent = Recent();
                // Only 500 are kept, so i = 0, "/send 00 00", is dropped along with every entry
                // from earlier tests, and the oldest left is i = 1.
                Assert.Equal(500, recent.Length);
                Assert.Equal("/send 01 F4", recent.First());
                Assert.Equal("/send 00 01", recent.Last());
            }
            finally
            {
                App.RemoveGate(gate);
            }
        }
    }
}

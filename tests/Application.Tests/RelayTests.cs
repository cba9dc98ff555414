/*
 * Tests relaying, where bytes received by a gate whose alias is a link's source are sent out
 * through the gates with the link's destination alias. Connect builds a TCP client gate that dials
 * its own loopback listener. The test keeps the accepted socket as that gate's peer, so peers[i]
 * is the far end of gates[i]. Links are set either through the Relay Setting dialog or directly on
 * ContGateLink.LinkInfos. Each test empties the links, closes the peers and removes the gates in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Forms;
using Application.Controllers;
using Application.Interface;
using Xunit;

namespace Application.Tests
{
    [Collection("App")]
    public class RelayTests
    {
        [Fact]
        public void RelaySettingSendsReceivedBytesOfTheSourceGateToTheDestination()
        {
            var peers = new List<TcpClient>();
            var gates = new List<Modules.MdGate>();
            try
            {
                var a = Connect("RlyA", peers, gates);
                Connect("RlyB", peers, gates);
                EditLinks(grid => grid.Rows.Add("RlyA", "RlyB"));
                // Writing on the first peer makes gate RlyA receive, which the link then forwards
                // out through RlyB to the second peer.
                peers[0].GetStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
                Assert.Equal(new byte[] { 1, 2, 3 }, App.Read(peers[1].GetStream(), 3));

                // What gate A sends is not relayed.
                a.Send(new byte[] { 4 });
                // Reading the byte on A's own peer proves the send went out before B is checked.
                Assert.Equal(new byte[] { 4 }, App.Read(peers[0].GetStream(), 1));
                // The short timed read waits a bounded time, and no byte must have reached B's
                // peer in that time.
                Assert.Empty(App.Read(peers[1].GetStream(), 1, 300));

                // Without the row nothing is relayed.
                EditLinks(grid => grid.Rows.RemoveAt(0));
                peers[0].GetStream().Write(new byte[] { 5 }, 0, 1);
                // Waits until A has received the byte, so the empty read on B cannot pass just
                // because it came too early.
                Assert.True(App.PollUntil(() => App.Received(a, 5)));
                Assert.Empty(App.Read(peers[1].GetStream(), 1, 300));
            }
            finally
            {
                // The links are emptied before the peers close and the gates are removed.
                ContGateLink.Instance.LinkInfos = new DtLinkInfo[0];
                peers.ForEach(peer => peer.Close());
                gates.ForEach(App.RemoveGate);
            }
        }

        [Fact]
        public void RelayReachesEveryGateOfTheDestinationAliasAndSkipsMissingOnes()
        {
            var peers = new List<TcpClient>();
            var gates = new List<Modules.MdGate>();
            try
            {
                Connect("RlyA", peers, gates);
                Connect("RlyB", peers, gates);
                // Two gates share the alias RlyB; their peers are peers[1] and peers[2].
                Connect("RlyB", peers, gates);
                // RlyNone has no gate, and it is listed first, so a missing destination must not
                // stop the link after it.
                ContGateLink.Instance.LinkInfos = new[] {
                    new DtLinkInfo { AliasSrc = "RlyA", AliasDst = "RlyNone" },
                    new DtLinkInfo { AliasSrc = "RlyA", AliasDst = "RlyB" },
                };
                peers[0].GetStream().Write(new byte[] { 1, 2 }, 0, 2);
                Assert.Equal(new byte[] { 1, 2 }, App.Read(peers[1].GetStream(), 2));
                Assert.Equal(new byte[] { 1, 2 }, App.Read(peers[2].GetStream(), 2));
            }
            finally
            {
                ContGateLink.Instance.LinkInfos = new DtLinkInfo[0];
                peers.ForEach(peer => peer.Close());
                gates.ForEach(App.RemoveGate);
            }
        }

        /// <summary>
        /// Edits the relay rows in the Relay Setting dialog and presses OK, as
        /// ContChrome.OpenLinkEditor does.
        /// </summary>
        private static void EditLinks(Action<DataGridView> edit)
        {
            // The form starts from the current links; edit runs in Shown, once the dialog is on
            // screen.
            using (var form = new Forms.LinkEditForm(ContGateLink.Instance.LinkInfos))
            {
                form.Shown += (sender, e) =>
                {
                    edit((DataGridView)form.Controls["Grid_Links"]);
                    ((Button)form.Controls["Btn_Ok"]).PerformClick();
                };
                // ShowDialog blocks until the OK click in Shown closes the dialog.
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                ContGateLink.Instance.LinkInfos = form.Result;
            }
        }

        /// <summary>
        /// A TCP client gate connected to a loopback peer of its own.
        /// </summary>
        private static Modules.MdGate Connect(string alias, List<TcpClient> peers, List<Modules.MdGate> gates)
        {
            var listener = App.Listen();
            try
            {
                // Listener and gate meet on this port.
                var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                var gate = App.CreateGate(alias, App.TcpClientDriver, new Devices.TcpClient.Property { HostName = "127.0.0.1", PortNo = port });
                gates.Add(gate);
                gate.ConnectReq = true;
                Assert.True(App.PollUntil(() => listener.Pending()));
                peers.Add(listener.AcceptTcpClient());
                // Waits until the gate itself reports the connection, so the test does not send
                // before the gate side is ready.
                Assert.True(App.PollUntil(() => gate.ConnectState));
                return gate;
            }
            finally
            {
                // Stopping the listener closes only the listening socket; the accepted peer stays
                // open for the test.
                listener.Stop();
            }
        }
    }
}

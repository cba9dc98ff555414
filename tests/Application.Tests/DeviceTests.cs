/*
 * Exercises gates over real loopback sockets and, through the Probe device instance, the order in
 * which a device instance runs its phases. The socket tests create gates in the running program,
 * set ConnectReq, then poll until ConnectState or a packet shows up, since the work happens on
 * instance threads and in the program's poll. The Probe tests build an instance from a fresh
 * DeviceManager and DeviceDriver. They steer it with ConnectFails, DisconnectChecks and the Faults
 * queue and compare the phase log it keeps. Every test removes or disposes what it made in
 * finally, so later tests in the shared program start without it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Application.Controllers;
using DDK;
using SDK.Packets;
using Xunit;

namespace Application.Tests
{
    [Collection("App")]
    public class DeviceTests
    {
        [Fact]
        public void TcpClientGateTalksWithItsPeerAndReconnects()
        {
            var listener = App.Listen();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            var gate = App.CreateGate("TcpC", App.TcpClientDriver, new Devices.TcpClient.Property { HostName = "127.0.0.1", PortNo = port });
            try
            {
                // The gate dials out to the listener; the accept is taken only once it is pending.
                gate.ConnectReq = true;
                Assert.True(App.PollUntil(() => listener.Pending()));
                var peer = listener.AcceptTcpClient();
                Assert.True(App.PollUntil(() => gate.ConnectState));

                peer.GetStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
                // Incoming bytes are checked through the packets the program keeps.
                Assert.True(App.PollUntil(() => App.Received(gate, 1, 2, 3)));

                gate.Send(new byte[] { 4, 5 });
                Assert.Equal(new byte[] { 4, 5 }, App.Read(peer.GetStream(), 2));

                // The peer closing is noticed, and the gate connects again.
                peer.Close();
                // A new pending connection on the same listener shows the gate noticed the close
                // and dialed again, with no new ConnectReq.
                Assert.True(App.PollUntil(() => listener.Pending()));
                var again = listener.AcceptTcpClient();
                Assert.True(App.PollUntil(() => gate.ConnectState));
                again.Close();
            }
            finally
            {
                App.RemoveGate(gate);
                listener.Stop();
            }
        }

        [Fact]
        public void TcpServerGateTalksWithEachClientAndDisconnectOrRemovalClosesThem()
        {
            // The port was free a moment ago and is unbound again, ready for the gate to listen
            // on.
            var port = App.FreePort();
            var gate = App.CreateGate("TcpS", App.TcpServerDriver, new Devices.TcpServer.Property { PortNo = port });
            var clients = new List<TcpClient>();
            try
            {
                gate.ConnectReq = true;
                Assert.True(App.PollUntil(() => gate.ConnectState));
                clients.Add(new TcpClient("127.0.0.1", port));
                clients.Add(new TcpClient("127.0.0.1", port));
                // Each accepted client makes the gate log a "Connect from" message, so two
                // messages mean both are accepted before data flows.
                Assert.True(App.PollUntil(() => App.Packets().Count(p => p.Owner == gate.ID && p.DataType == DataType.Message && p.TextData.StartsWith("Connect from")) == 2));

                clients[1].GetStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
                Assert.True(App.PollUntil(() => App.Received(gate, 1, 2, 3)));

                gate.Send(new byte[] { 4, 5 });
                // One Send reaches every connected client, not only the one that wrote.
                Assert.Equal(new byte[] { 4, 5 }, App.Read(clients[0].GetStream(), 2));
                Assert.Equal(new byte[] { 4, 5 }, App.Read(clients[1].GetStream(), 2));

                // Disconnect closes every client and the listener; removing the gate ends its
                // instance, which closes them too. ConnectState drops before the instance thread
                // closes them, so each check waits.
                gate.ConnectReq = false;
                Assert.True(App.PollUntil(() => !gate.ConnectState));
                clients.ForEach(AssertClosed);
                Assert.True(App.PollUntil(() => Refused(port)));

                gate.ConnectReq = true;
                Assert.True(App.PollUntil(() => gate.ConnectState));
                clients.Add(new TcpClient("127.0.0.1", port));
                // The count includes the two earlier messages, so three means the new client was
                // accepted.
                Assert.True(App.PollUntil(() => App.Packets().Count(p => p.Owner == gate.ID && p.DataType == DataType.Message && p.TextData.StartsWith("Connect from")) == 3));
                App.RemoveGate(gate);
                Assert.Null(ContGate.Instance.FindGate(gate.ID));
                AssertClosed(clients[2]);
                Assert.True(App.PollUntil(() => Refused(port)));
            }
            finally
            {
                clients.ForEach(client => client.Close());
                App.RemoveGate(gate);
            }
        }

        [Fact]
        public void UdpGateTalksWithItsPeerBothWays()
        {
            // The peer binds an ephemeral loopback port, which becomes the gate's remote port.
            var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var port = App.FreePort();
            var gate = App.CreateGate("Udp", App.UdpDriver, new Devices.Udp.Property
            {
                CastMode = Devices.Udp.CastMode.UniCast,
                BindMode = Devices.Udp.BindMode.Select,
                BindName = "127.0.0.1",
                BindPortNo = port,
                RemoteName = "127.0.0.1",
                RemotePortNo = ((IPEndPoint)peer.Client.LocalEndPoint).Port,
            });
            try
            {
                gate.ConnectReq = true;
                Assert.True(App.PollUntil(() => gate.ConnectState));

                peer.Send(new byte[] { 1, 2, 3 }, 3, new IPEndPoint(IPAddress.Loopback, port));
                Assert.True(App.PollUntil(() => App.Received(gate, 1, 2, 3)));

                gate.Send(new byte[] { 4, 5 });
                peer.Client.ReceiveTimeout = 5000;
                var from = new IPEndPoint(IPAddress.Any, 0);
                Assert.Equal(new byte[] { 4, 5 }, peer.Receive(ref from));
                // The datagram comes from the gate's bind port, so unicast sends leave from
                // BindPortNo.
                Assert.Equal(port, from.Port);

                // Multicast is not connected, so its sends name the remote endpoint; here it is
                // this machine's.
                var property = (Devices.Udp.Property)gate.DeviceProperty.Clone();
                property.CastMode = Devices.Udp.CastMode.MultiCast;
                // SelectDevice takes a changed clone. ConnectReq is then set again and
                // ConnectState awaited before sending.
                gate.SelectDevice(property);
                gate.ConnectReq = true;
                Assert.True(App.PollUntil(() => gate.ConnectState));
                gate.Send(new byte[] { 6 });
                Assert.Equal(new byte[] { 6 }, peer.Receive(ref from));
            }
            finally
            {
                App.RemoveGate(gate);
                peer.Close();
            }
        }

        [Fact]
        public void SerialGateThatCannotOpenItsPortStaysConnectingUntilRemoved()
        {
            // The port name points at no device, so opening cannot succeed.
            var gate = App.CreateGate("Serial", new Guid("A26E8050-0A81-42D4-8FB0-00F4B9CBD907"), new Devices.SerialPort.Property { PortName = "/dev/ttyNONE" });
            try
            {
                gate.ConnectReq = true;
                // The condition never holds, so this only polls for 300 ms, giving the instance
                // time to try.
                App.PollUntil(() => false, 300);
                Assert.False(gate.ConnectState);
            }
            finally
            {
                App.RemoveGate(gate);
            }
            Assert.Null(ContGate.Instance.FindGate(gate.ID));
        }

        [Fact]
        public void InstanceRunsItsPhasesInOrder()
        {
            var probe = NewProbe();
            try
            {
                // ConnectFails-- <= 0 tests the old value: with 3 the checks see 3, 2 and 1
                // (false) and then 0 (true), so four "Check" entries come before "Connected".
                probe.ConnectFails = 3;
                probe.ConnectReq = true;
                Assert.True(App.PollUntil(() => probe.ConnectState && probe.Phases.Contains("Poll")));

                // DisconnectChecks-- > 0 sees 2 and 1 (true), then 0 (false). The expected log has
                // three "DisCheck" entries, so checking goes on while this returns true.
                probe.DisconnectChecks = 2;
                probe.ConnectReq = false;
                Assert.True(App.PollUntil(() => probe.CurrentStatus == DeviceInstance.Status.Disconnected));
                // Only after IsDisposed turns true is the log read, so "Destroy" is in it.
                probe.Dispose();
                Assert.True(App.PollUntil(() => probe.IsDisposed));

                Assert.Equal(new[] {
                    "Create",
                    "Ready", "Check", "Check", "Check", "Check", "Connected", "Poll",
                    "DisReady", "DisCheck", "DisCheck", "DisCheck", "Disconnected",
                    "Destroy" }, probe.Phases);
            }
            finally
            {
                probe.Dispose();
            }
        }

        [Fact]
        public void RestartAndThrowingPhasesTakeTheLinkDownAndItIsTriedAgain()
        {
            var probe = NewProbe();
            try
            {
                // Fault compares only the queue head, so these fire in order. The first Ready
                // throws; the first Poll after reconnecting throws; the first Poll after that
                // calls Restart.
                probe.Faults.Enqueue("Ready");
                probe.Faults.Enqueue("Poll");
                probe.Faults.Enqueue("Restart");
                probe.ConnectReq = true;
                // Three "Connected" entries and a trailing "Poll" mean all three faults have fired
                // and the link is up again.
                Assert.True(App.PollUntil(() => probe.Phases.Count(s => s == "Connected") == 3 && probe.Phases.Last() == "Poll"));

                // ConnectFails and DisconnectChecks stay 0, so each check passes on its first call
                // and is logged once. The Ready that throws goes straight down with no "Check".
                var down = new[] { "DisReady", "DisCheck", "Disconnected" };
                var up = new[] { "Ready", "Check", "Connected", "Poll" };
                Assert.Equal(new[] { "Create", "Ready" }.Concat(down).Concat(up).Concat(down).Concat(up).Concat(down).Concat(up), probe.Phases);
            }
            finally
            {
                probe.Dispose();
            }
        }

        [Fact]
        public void ManagerGivesRecordedPacketsOldestFirstOnce()
        {
            var probe = NewProbe();
            var manager = probe.Manager;
            try
            {
                // A new manager has nothing recorded, and GetPackets gives null rather than an
                // empty set.
                Assert.Null(manager.GetPackets());

                probe.Send(new byte[] { 1 });
                probe.Send(new byte[] { 2 });
                // Pop(false) returns the oldest queued data without removing it, so the next
                // Pop(true) returns the same bytes. Once both are taken, Pop gives null.
                Assert.Equal(new byte[] { 1 }, probe.Pop(false));
                Assert.Equal(new byte[] { 1 }, probe.Pop(true));
                Assert.Equal(new byte[] { 2 }, probe.Pop(true));
                Assert.Null(probe.Pop(true));
                probe.Push(new byte[] { 3 });
                probe.Message("m");

                var packets = manager.GetPackets().ToArray();
                // The expected list holds one output packet for each pop that returned data, the
                // peek included, then the pushed input and the message, in call order.
                Assert.Equal(new[] { "Output 1", "Output 1", "Output 2", "Input 3", "m" },
                    packets.Select(p => p.DataType == DataType.Message ? p.TextData : p.Direction + " " + p.BinData.Single()));
                Assert.True(packets.All(p => p.Owner == probe.Owner));
                // Packets are handed out once: a second call right after gives null.
                Assert.Null(manager.GetPackets());
            }
            finally
            {
                probe.Dispose();
            }
        }

        private static void AssertClosed(TcpClient client)
        {
            client.ReceiveTimeout = 5000;
            // Read returns 0 at end of stream, when the other side has closed. With the 5 s
            // ReceiveTimeout, a socket still open makes Read throw and the test fail.
            Assert.Equal(0, client.GetStream().Read(new byte[1], 0, 1));
        }

        /// <summary>
        /// Whether a connect to the port is refused; a connect that gets through is closed again.
        /// </summary>
        private static bool Refused(int port)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return false;
            }
            catch (SocketException)
            {
                return true;
            }
        }

        private static Probe NewProbe()
        {
            // The driver gets a fresh DeviceManager, a random ID and typeof(Probe), and the cast
            // relies on NewInstance returning a Probe.
            var driver = new DeviceDriver(new DeviceManager(), Guid.NewGuid(), typeof(Probe), typeof(DeviceProperty));
            return (Probe)driver.NewInstance(Guid.NewGuid(), new DeviceProperty());
        }

        /// <summary>
        /// Logs each phase the instance thread runs (a run of polls as one "Poll"); Faults makes
        /// the next "Ready" or "Poll" throw, or the next poll Restart.
        /// </summary>
        private sealed class Probe : DeviceInstance
        {
            /// <summary>
            /// The instance thread writes this and the test thread reads it, so it is touched only
            /// under its own lock.
            /// </summary>
            private readonly List<string> log_ = new List<string>();
            public readonly Queue<string> Faults = new Queue<string>();
            /// <summary>
            /// The test sets these while the instance thread decrements them.
            /// </summary>
            public volatile int ConnectFails;
            public volatile int DisconnectChecks;
            public readonly Guid Owner;
            public readonly DeviceManager Manager;

            public Probe(Guid id, DeviceManager devm, DeviceDriver devd, DeviceProperty devp)
                : base(id, devm, devd, devp)
            {
                Owner = id;
                Manager = devm;
            }

            public byte[] Pop(bool remove) { return SendDataPop("s", "d", remove); }
            public void Push(byte[] data) { RecvDataPush(data, "s", "d"); }
            public void Message(string text) { MessagePush(text); }

            public string[] Phases
            {
                get { lock (log_) return log_.ToArray(); }
            }

            private void Add(string phase)
            {
                lock (log_)
                {
                    // A "Poll" right after another "Poll" is skipped, so any number of polls logs
                    // as one entry and the expected lists stay fixed.
                    if (!(phase == "Poll" && log_.LastOrDefault() == "Poll"))
                        log_.Add(phase);
                }
            }

            private bool Fault(string phase)
            {
                lock (Faults)
                {
                    // A queued fault for another phase blocks the ones behind it until its own
                    // phase comes.
                    if (Faults.Count == 0 || Faults.Peek() != phase)
                        return false;
                    Faults.Dequeue();
                    return true;
                }
            }

            protected override void OnCreate() { Add("Create"); }
            protected override void OnConnectReady()
            {
                // Add comes before the throw, so a failing Ready still shows in the log.
                Add("Ready");
                if (Fault("Ready"))
                    throw new InvalidOperationException();
            }
            protected override bool OnConnectCheck() { Add("Check"); return ConnectFails-- <= 0; }
            protected override void OnConnected() { Add("Connected"); }
            protected override void OnDisconnectReady() { Add("DisReady"); }
            protected override bool OnDisconnectCheck() { Add("DisCheck"); return DisconnectChecks-- > 0; }
            protected override void OnDisconnected() { Add("Disconnected"); }
            protected override void OnDestroy() { Add("Destroy"); }
            protected override void OnPoll()
            {
                Add("Poll");
                if (Fault("Poll"))
                    throw new InvalidOperationException();
                if (Fault("Restart"))
                    Restart();
                System.Threading.Thread.Sleep(1);
            }
        }
    }
}

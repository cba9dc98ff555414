using System.Linq;
using System.Net.Sockets;
using Application.Controllers;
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
                gate.ConnectReq = true;
                Assert.True(App.PollUntil(() => listener.Pending()));
                var peer = listener.AcceptTcpClient();
                Assert.True(App.PollUntil(() => gate.ConnectState));

                peer.GetStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
                Assert.True(App.PollUntil(() => App.Received(gate, 1, 2, 3)));

                gate.Send(new byte[] { 4, 5 });
                Assert.Equal(new byte[] { 4, 5 }, App.Read(peer.GetStream(), 2));

                // The peer closing is noticed, and the gate connects again.
                peer.Close();
                Assert.True(App.PollUntil(() => !gate.ConnectState));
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
    }
}

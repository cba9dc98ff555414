/*
 * Connects to one TCP server as a device and drives the socket with asynchronous sends and
 * receives. OnConnectReady makes a fresh TcpClient with keep-alive, and OnConnectCheck starts a
 * connect and then checks it on later calls until it completes. OnConnected records the endpoint
 * texts and clears the per-connection state. Each OnPoll first checks for a closed peer and calls
 * Restart when it finds one; otherwise it steps the send side and, if that had nothing to do, the
 * receive side. At most one send and one receive are in flight at a time, each tracked by its
 * IAsyncResult field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using DDK;

namespace Application.Devices.TcpClient
{
    sealed class Instance : DeviceInstance
    {
        private System.Net.Sockets.TcpClient client_;
        private IAsyncResult iar_connect_;
        private IAsyncResult iar_send_;
        private IAsyncResult iar_recv_;
        private string local_text_;
        private string remote_text_;
        private byte[] recv_buffer_;

        public Instance(Guid id, DeviceManager devm, DeviceDriver devd, DeviceProperty devp)
            : base(id, devm, devd, devp)
        {
        }

        protected override void OnCreate()
        {
        }

        protected override void OnConnectReady()
        {
            client_ = new System.Net.Sockets.TcpClient();
            // The three values form the 12-byte block the KeepAliveValues control code reads, with
            // both times in milliseconds.
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes((uint)1));      // to enable keep-alive.
            data.AddRange(BitConverter.GetBytes((uint)3000));   // time until keep-alive starts.
            data.AddRange(BitConverter.GetBytes((uint)1000));   // time of keep-alive interval.
            client_.Client.IOControl(IOControlCode.KeepAliveValues, data.ToArray(), null);
        }

        protected override bool OnConnectCheck()
        {
            var devp = DeviceProperty as Property;
            bool res = false;
            
            // The first call starts the connect and later calls only wait for it. After completion
            // the field is cleared, so the next call after a failed attempt starts a new one.
            if (iar_connect_ == null)
            {
                iar_connect_ = client_.BeginConnect(devp.HostName, devp.PortNo, null, null);
            }
            if (iar_connect_ != null && iar_connect_.IsCompleted)
            {
                res = client_.Connected;
                iar_connect_ = null;
            }
            return res;
        }

        protected override void OnConnected()
        {
            local_text_ = string.Format("{0:G}:{1:G}",
                ((System.Net.IPEndPoint)(client_.Client.LocalEndPoint)).Address.ToString(),
                ((System.Net.IPEndPoint)(client_.Client.LocalEndPoint)).Port.ToString()
                );
            remote_text_ = string.Format("{0:G}:{1:G}",
                ((System.Net.IPEndPoint)(client_.Client.RemoteEndPoint)).Address.ToString(),
                ((System.Net.IPEndPoint)(client_.Client.RemoteEndPoint)).Port.ToString()
                );
            iar_send_ = null;
            iar_recv_ = null;
            recv_buffer_ = null;
        }

        protected override void OnDisconnectReady()
        {
            client_.Close();
        }

        protected override bool OnDisconnectCheck()
        {
            return false;
        }

        protected override void OnDisconnected()
        {
        }

        protected override void OnDestroy()
        {
        }

        protected override void OnPoll()
        {
            if (ConnectPoll())
            {
                // Because of the short-circuit, a pass that sent skips receiving. The 1 ms sleep
                // happens only when both sides had nothing to do.
                if (!(SendPoll() || RecvPoll()))
                {
                    System.Threading.Thread.Sleep(1);
                }
            }
            else
            {
                Restart();
            }
        }

        private bool ConnectPoll()
        {
            // A socket that polls readable with no bytes available has been closed by the peer.
            if (client_.Client.Poll(0, SelectMode.SelectRead) && client_.Client.Available == 0)
            {
                return false;
            }
            return true;
        }

        private bool SendPoll()
        {
            // Returns true only when no send was in flight and the queue reported data, even if
            // the pop then gave null; a send still in flight counts as not busy.
            bool busy = true;
            if (iar_send_ != null && iar_send_.IsCompleted)
            {
                client_.Client.EndSend(iar_send_);
                iar_send_ = null;
            }
            if (iar_send_ == null && SendBusy)
            {
                var src = SendDataPop(local_text_, remote_text_, true);
                if (src != null)
                {
                    iar_send_ = client_.Client.BeginSend(src, 0, src.Length, SocketFlags.None, null, null);
                }
            }
            else
            {
                busy = false;
            }
            return busy;
        }

        private bool RecvPoll()
        {
            // Returns false while a receive is in flight or no bytes are waiting.
            bool busy = true;
            if (iar_recv_ != null && iar_recv_.IsCompleted)
            {
                // Only the bytes that the receive got are pushed.
                Array.Resize(ref recv_buffer_, client_.Client.EndReceive(iar_recv_));
                RecvDataPush(recv_buffer_, remote_text_, local_text_);
                recv_buffer_ = null;
                iar_recv_ = null;
            }
            if (iar_recv_ == null && client_.Available > 0)
            {
                int max_size = client_.Available;
                if (max_size > 0)
                {
                    // The buffer is sized to what is available at this moment; a smaller
                    // completion is trimmed by the resize above, for example from 5 to 3.
                    recv_buffer_ = new byte[max_size];
                    iar_recv_ = client_.Client.BeginReceive(recv_buffer_, 0, max_size, SocketFlags.None, null, null);
                }
            }
            else
            {
                busy = false;
            }
            return busy;
        }
    }
}

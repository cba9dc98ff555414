/*
 * Serves TCP connections as one device. OnConnectReady starts a listener on the loopback address,
 * and each OnPoll accepts a pending client, drops dead ones, sends queued data to every client and
 * steps the clients' receives. Each connection lives in a ClientInfo that holds its socket,
 * endpoint texts and in-flight receive, and posts connect and disconnect messages through the
 * instance. OnDisconnectReady closes every client and empties the list before stopping the
 * listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using DDK;

namespace Application.Devices.TcpServer
{
    sealed class Instance : DeviceInstance
    {
        private TcpListener listener_;
        private List<ClientInfo> clients_ = new List<ClientInfo>();

        public Instance(Guid id, DeviceManager devm, DeviceDriver devd, DeviceProperty devp)
            : base(id, devm, devd, devp)
        {
        }

        protected override void OnCreate()
        {
        }

        protected override void OnConnectReady()
        {
            var devp = DeviceProperty as Property;
            listener_ = new TcpListener(System.Net.IPAddress.Parse("127.0.0.1"), devp.PortNo);
            listener_.Start();  // lose allowing confirm for Windows Firewall.
        }

        protected override bool OnConnectCheck()
        {
            // The listener is already running after OnConnectReady, so there is nothing to wait
            // for.
            return true;
        }
        protected override void OnConnected()
        {
        }
        protected override void OnDisconnectReady()
        {
            clients_.ForEach( (ClientInfo client) =>
                {
                    client.Dispose();
                }
            );
            clients_.Clear();
            listener_.Stop();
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
            bool send_idle = false;  // conditional flag of send-status.
            bool recv_idle = false;  // conditional flag of recv-status.

            // At most one pending connection is accepted per poll; others wait for later passes.
            if (listener_.Pending())
            {
                var client = listener_.AcceptTcpClient();
                if (client != null)
                {
                    clients_.Add(new ClientInfo(this, client));
                }
            }
            // Dead clients are closed and dropped before sending so no write targets a closed peer;
            // each one posts a disconnect message.
            clients_.RemoveAll( (ClientInfo client) =>
                {
                    bool dead = !client.ConnectPoll(this);
                    if (dead)
                    {
                        client.Dispose();
                    }
                    return dead;
                }
            );
            // Every client gets a send in each pass where the queue reports data; with no clients,
            // the data is still skipped.
            if (SendBusy)
            {
                clients_.ForEach((ClientInfo client) =>
                {
                    client.SendPoll(this);
                }
                );
                // You must execute this to clean send-data-queue.
                SendDataSkip();
            }
            else
            {
                send_idle = true;
            }
            // TrueForAll is true for an empty list and stops at the first client that is still
            // receiving, so clients after it are not polled in that pass.
            if (clients_.TrueForAll( (ClientInfo client) =>
                {
                    return client.RecvPoll(this);
                }
            ) )
            {
                recv_idle = true;
            }

            // The 1 ms sleep happens only when nothing was queued to send and every client was
            // idle.
            if (send_idle)
            {
                if (recv_idle)
                {
                    System.Threading.Thread.Sleep(1);
                }
            }
        }

        /// <summary>
        /// Wraps one accepted connection. It is built on accept and disposed either when found dead
        /// or when the device disconnects.
        /// </summary>
        private sealed class ClientInfo : IDisposable
        {
            private System.Net.Sockets.TcpClient client_;
            private IAsyncResult iar_send_;
            private IAsyncResult iar_recv_;
            private string local_text_;
            private string remote_text_;
            private byte[] recv_buffer_;
            private byte[] DAMMY_DATA = new byte[1];

            public ClientInfo(Instance instance, System.Net.Sockets.TcpClient client )
            {
                client_ = client;
                local_text_ = string.Format("{0:G}:{1:G}",
                    ((System.Net.IPEndPoint)(client_.Client.LocalEndPoint)).Address.ToString(),
                    ((System.Net.IPEndPoint)(client_.Client.LocalEndPoint)).Port.ToString()
                    );
                remote_text_ = string.Format("{0:G}:{1:G}",
                    ((System.Net.IPEndPoint)(client_.Client.RemoteEndPoint)).Address.ToString(),
                    ((System.Net.IPEndPoint)(client_.Client.RemoteEndPoint)).Port.ToString()
                    );
                instance.MessagePush(string.Format("Connect from {0:G}",
                    remote_text_
                    ));
            }
            public void Dispose()
            {
                client_.Close();
            }
            public bool ConnectPoll(Instance instance)
            {
                bool live = true;
                // A socket that polls readable with no bytes available has been closed by the
                // peer.
                if (client_.Client.Poll(0, SelectMode.SelectRead) && client_.Client.Available == 0)
                {
                    instance.MessagePush(string.Format("Disconnect {0:G}",
                        remote_text_
                        ));
                    live = false;
                }
                return live;

            }
            public void SendPoll(Instance instance)
            {
                // Pops with false as the third argument, unlike the single-connection devices; the
                // instance calls SendDataSkip after all clients have sent.
                var buffer = instance.SendDataPop(local_text_, remote_text_, false);
                iar_send_ = client_.GetStream().BeginWrite(buffer, 0, buffer.Length , null, null);
            }
            /// <summary>
            /// Returns true when idle, meaning a receive is still in flight or no bytes are
            /// waiting. A completed read is trimmed to the count EndRead returns, for example 5
            /// requested and 3 read leaves 3 bytes, and is pushed with the remote text first.
            /// </summary>
            public bool RecvPoll(Instance instance)
            {
                bool idle = false;
                if (iar_recv_ != null && iar_recv_.IsCompleted)
                {
                    Array.Resize(ref recv_buffer_, client_.GetStream().EndRead(iar_recv_));
                    instance.RecvDataPush(recv_buffer_, remote_text_, local_text_);
                    recv_buffer_ = null;
                    iar_recv_ = null;
                }

                if (iar_recv_ == null && client_.Available > 0)
                {
                    int max_size = client_.Available;
                    if (max_size > 0)
                    {
                        // The buffer size follows Available at this moment, so one read takes only
                        // what had already arrived.
                        recv_buffer_ = new byte[max_size];
                        iar_recv_ = client_.GetStream().BeginRead(recv_buffer_, 0, max_size, null, null);
                    }
                }
                else
                {
                    idle = true;
                }
                return idle;
            }
        }
    }
}

/*
 * Runs one UDP socket as a device. OnConnectReady binds the socket from the bind settings and sets
 * its destination from the cast mode, and OnConnected records the endpoint texts. Each OnPoll
 * steps one asynchronous send from the queue and reads at most one waiting datagram, sleeping 1 ms
 * only when both sides were idle. remote_ep_ also selects between sending on the connected socket
 * and sending to a named endpoint.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DDK;

namespace Application.Devices.Udp
{
    sealed class Instance : DeviceInstance
    {
        private UdpClient client_;
        private IAsyncResult iar_send_;
        private IPEndPoint remote_ep_;
        private string local_text_;
        private string remote_text_;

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

            switch (devp.BindMode)
            {
                // Any and unrecognised modes bind on all local addresses at BindPortNo. Select
                // binds to BindName, which must be an IP literal because IPAddress.Parse accepts
                // no host names.
                case BindMode.Any:
                    client_ = new UdpClient(devp.BindPortNo);
                    break;
                case BindMode.Select:
                    client_ = new UdpClient(new IPEndPoint(IPAddress.Parse(devp.BindName), devp.BindPortNo));
                    break;
                default:
                    client_ = new UdpClient(devp.BindPortNo);
                    break;
            }

            // Unicast fixes the remote endpoint through Connect, which the later send and the
            // remote text rely on; broadcast sends to the broadcast address and multicast to the
            // remote name, and it joins no group here.
            remote_ep_ = null;
            switch (devp.CastMode)
            {
                case CastMode.UniCast:
                    client_.Connect(devp.RemoteName, devp.RemotePortNo);
                    break;
                case CastMode.BroadCast:
                    client_.EnableBroadcast = true;
                    remote_ep_ = new IPEndPoint(IPAddress.Broadcast, devp.RemotePortNo);
                    break;
                case CastMode.MultiCast:
                    remote_ep_ = new IPEndPoint(IPAddress.Parse(devp.RemoteName), devp.RemotePortNo);
                    break;
            }
        }

        /// <summary>
        /// UDP has no handshake, so the socket is usable as soon as it is bound.
        /// </summary>
        protected override bool OnConnectCheck()
        {
            return true;
        }

        protected override void OnConnected()
        {
            var devp = DeviceProperty as Property;

            local_text_ = string.Format("{0:G}:{1:G}",
                ((IPEndPoint)(client_.Client.LocalEndPoint)).Address.ToString(),
                ((IPEndPoint)(client_.Client.LocalEndPoint)).Port.ToString()
                );
            // Unicast reads the address fixed by Connect; the other modes have no single peer and
            // use a fixed label.
            switch (devp.CastMode)
            {
                case CastMode.UniCast:
                    remote_text_ = string.Format("{0:G}:{1:G}",
                        ((IPEndPoint)(client_.Client.RemoteEndPoint)).Address.ToString(),
                        ((IPEndPoint)(client_.Client.RemoteEndPoint)).Port.ToString()
                        );
                    break;
                case CastMode.BroadCast:
                    remote_text_ = "Broadcast";
                    break;
                case CastMode.MultiCast:
                    remote_text_ = "Multicast";
                    break;
            }
            
            iar_send_ = null;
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
            bool send_idle = false;  // conditional flag of send-status.
            bool recv_idle = false;  // conditional flag of recv-status.

            // A finished send is ended before a new one starts, so at most one send is in flight;
            // while one is pending, send_idle is set.
            if (iar_send_ != null && iar_send_.IsCompleted)
            {
                client_.EndSend(iar_send_);
                iar_send_ = null;
            }
            if (iar_send_ == null && SendBusy)
            {
                var src = SendDataPop(local_text_, remote_text_, true);
                if (src != null)
                {
                    // Only unicast is connected; broadcast and multicast name the endpoint.
                    iar_send_ = (remote_ep_ == null)
                        ? client_.BeginSend(src, src.Length, null, null)
                        : client_.BeginSend(src, src.Length, remote_ep_, null, null);
                }
            }
            else
            {
                send_idle = true;
            }
            // Receive blocks, so it is called only after Available shows a datagram has arrived.
            // One datagram is taken per pass, and its sender, printed as address:port, is used as
            // the source text instead of remote_text_.
            if (client_.Available > 0)
            {
                int max_size = client_.Available;
                if (max_size > 0)
                {
                    var sender_ep = new IPEndPoint(IPAddress.Any, 0);
                    var dst = client_.Receive(ref sender_ep);
                    RecvDataPush(dst, sender_ep.ToString(), local_text_);
                }
            }
            else
            {
                recv_idle = true;
            }
            if (send_idle)
            {
                if (recv_idle)
                {
                    System.Threading.Thread.Sleep(1);
                }
            }
        }
    }
}

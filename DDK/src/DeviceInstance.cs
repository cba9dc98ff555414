using System;
using System.Collections.Generic;
using System.Threading;
using SDK.Packets;

namespace DDK
{
    /// <summary>
    /// One running device. From creation until disposal it runs its phases on a thread of its own:
    /// OnCreate once; while a connection is requested OnConnectReady, OnConnectCheck until it
    /// passes, OnConnected and OnPoll again and again; when the request drops or Restart is called
    /// OnDisconnectReady, OnDisconnectCheck while it reports closing, and OnDisconnected; OnDestroy
    /// once at the end. A phase that throws takes the link down, and it is tried again.
    /// </summary>
    public abstract class DeviceInstance : IDisposable
    {
        public enum Status
        {
            Invalid,
            Disconnected,
            Connecting,
            Connected,
            Disconnecting,
        }

        /// <summary>
        /// Pause between two connect checks, and before a link that went down is tried again.
        /// </summary>
        private const int CONNECT_CHECK_INTERVAL = 10;
        private const int RETRY_INTERVAL = 100;

        private System.Guid id_;
        private DeviceManager devm_;
        private DeviceDriver devd_;
        private DeviceProperty devp_;

        private Thread thread_;
        private Queue<byte[]> send_queue_ = new Queue<byte[]>();

        private volatile bool connect_req_ = false;
        private volatile bool restart_req_ = false;
        private volatile bool dispose_req_ = false;
        private volatile bool disposed_ = false;
        private volatile Status status_ = Status.Invalid;

        public DeviceInstance(System.Guid id, DeviceManager devm, DeviceDriver devd, DeviceProperty devp)
        {
            this.id_ = id;
            this.devm_ = devm;
            this.devd_ = devd;
            this.devp_ = devp;

            this.thread_ = new Thread(this.ThreadMain);
            this.thread_.IsBackground = true;
            this.thread_.Start();
        }

        /// <summary>
        /// Only requests the end; IsDisposed turns true once the thread has run OnDestroy.
        /// </summary>
        public void Dispose()
        {
            this.dispose_req_ = true;
        }

        public bool IsDisposed
        {
            get
            {
                return this.disposed_;
            }
        }

        public DeviceDriver DeviceDriver
        {
            get
            {
                return this.devd_;
            }
        }

        public DeviceProperty DeviceProperty
        {
            get
            {
                return this.devp_;
            }
        }

        public bool ConnectReq
        {
            get
            {
                return this.connect_req_;
            }
            set
            {
                this.connect_req_ = value;
            }
        }

        public bool ConnectState
        {
            get
            {
                return this.status_ == Status.Connected;
            }
        }

        public Status CurrentStatus
        {
            get
            {
                return this.status_;
            }
        }

        public bool SendBusy
        {
            get
            {
                lock (this.send_queue_)
                {
                    return this.send_queue_.Count > 0;
                }
            }
        }

        public void Send(byte[] data)
        {
            if (data == null)
            {
                return;
            }
            lock (this.send_queue_)
            {
                this.send_queue_.Enqueue(data);
            }
        }

        /// <summary>
        /// Closes the link and connects it again while the connection is still requested.
        /// </summary>
        protected void Restart()
        {
            this.restart_req_ = true;
        }

        /// <summary>
        /// The oldest queued buffer, recorded as sent from src to dst, or null when none is queued.
        /// It leaves the queue only when remove is set; SendDataSkip drops it otherwise.
        /// </summary>
        protected byte[] SendDataPop(string src, string dst, bool remove)
        {
            byte[] data;
            lock (this.send_queue_)
            {
                if (this.send_queue_.Count == 0)
                {
                    return null;
                }
                data = remove ? this.send_queue_.Dequeue() : this.send_queue_.Peek();
            }
            this.PushPacket(new BinaryPacket(this.id_, Direction.Output, DateTime.Now, src, dst, data));
            return data;
        }

        protected void SendDataSkip()
        {
            lock (this.send_queue_)
            {
                if (this.send_queue_.Count > 0)
                {
                    this.send_queue_.Dequeue();
                }
            }
        }

        protected void RecvDataPush(byte[] data, string src, string dst)
        {
            this.PushPacket(new BinaryPacket(this.id_, Direction.Input, DateTime.Now, src, dst, data));
        }

        protected void MessagePush(string text)
        {
            this.PushPacket(new MessagePacket(this.id_, DateTime.Now, text));
        }

        private void PushPacket(PacketObject packet)
        {
            if (this.devm_ != null)
            {
                this.devm_.PushPacket(packet);
            }
        }

        protected abstract void OnCreate();
        protected abstract void OnConnectReady();
        protected abstract bool OnConnectCheck();
        protected abstract void OnConnected();
        protected abstract void OnDisconnectReady();
        protected abstract bool OnDisconnectCheck();
        protected abstract void OnDisconnected();
        protected abstract void OnDestroy();
        protected abstract void OnPoll();

        private bool Linked
        {
            get
            {
                return this.connect_req_ && !this.restart_req_ && !this.dispose_req_;
            }
        }

        private void ThreadMain()
        {
            this.Phase(this.OnCreate);
            this.status_ = Status.Disconnected;

            while (!this.dispose_req_)
            {
                if (!this.connect_req_)
                {
                    Thread.Sleep(1);
                    continue;
                }

                this.restart_req_ = false;
                this.status_ = Status.Connecting;
                if (this.Phase(this.OnConnectReady) && this.ConnectCheck())
                {
                    this.status_ = Status.Connected;
                    if (this.Phase(this.OnConnected))
                    {
                        while (this.Linked && this.Phase(this.OnPoll))
                        {
                        }
                    }
                }

                // A link that went down by itself, not by request, is tried again after a pause.
                bool failed = this.Linked;
                this.status_ = Status.Disconnecting;
                this.Phase(this.OnDisconnectReady);
                while (this.Check(this.OnDisconnectCheck))
                {
                    Thread.Sleep(1);
                }
                this.Phase(this.OnDisconnected);
                this.status_ = Status.Disconnected;

                if (failed)
                {
                    Thread.Sleep(RETRY_INTERVAL);
                }
            }

            this.Phase(this.OnDestroy);
            this.status_ = Status.Invalid;
            this.disposed_ = true;
        }

        /// <summary>
        /// False when the request ends first, or when the check throws.
        /// </summary>
        private bool ConnectCheck()
        {
            try
            {
                while (this.Linked)
                {
                    if (this.OnConnectCheck())
                    {
                        return true;
                    }
                    Thread.Sleep(CONNECT_CHECK_INTERVAL);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Runs one phase; false when it threw.
        /// </summary>
        private bool Phase(Action phase)
        {
            try
            {
                phase();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool Check(Func<bool> check)
        {
            try
            {
                return check();
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

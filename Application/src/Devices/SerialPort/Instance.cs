/*
 * Runs one serial port as a device. OnCreate copies the port settings from Property into a single
 * SerialPort, OnConnectCheck opens it and OnDisconnectReady closes it. Outgoing data is pulled
 * from the base send queue in OnPoll and written synchronously. Incoming bytes arrive through the
 * port's DataReceived event and are pushed to the base receive side. Both directions pass empty
 * strings for the endpoint texts.
 */
using System;
using System.IO.Ports;
using System.Linq;
using DDK;

namespace Application.Devices.SerialPort
{
    sealed class Instance : DeviceInstance
    {
        private System.IO.Ports.SerialPort port_ = new System.IO.Ports.SerialPort();

        public Instance(Guid id, DeviceManager devm , DeviceDriver devd , DeviceProperty devp )
            : base(id , devm , devd , devp )
        {
        }

        /// <summary>
        /// Settings are copied only here, so later edits to the Property do not reach a port that
        /// already exists.
        /// </summary>
        protected override void OnCreate()
        {
            var devp = DeviceProperty as Property;
            port_.PortName = devp.PortName;
            port_.BaudRate = devp.BaudRate;
            port_.Parity = devp.Parity;
            port_.DataBits = devp.DataBits;
            port_.StopBits = devp.StopBits;
            port_.DataReceived += OnDataReceived;
        }

        protected override void OnConnectReady()
        {
        }

        /// <summary>
        /// Any exception from Open is swallowed, so the result comes only from IsOpen.
        /// </summary>
        protected override bool OnConnectCheck()
        {
            try
            {
                port_.Open();
            }
            catch (Exception e)
            {
            }
            return port_.IsOpen;
        }

        protected override void OnConnected()
        {
        }

        protected override void OnDisconnectReady()
        {
            try
            {
                port_.Close();
            }
            catch( Exception e )
            {
            }
        }

        protected override bool OnDisconnectCheck()
        {
            return port_.IsOpen;
        }

        protected override void OnDisconnected()
        {
        }

        protected override void OnDestroy()
        {
        }

        /// <summary>
        /// Sleeps 1 ms only when the pop returns null, so the loop does not spin while nothing is
        /// queued.
        /// </summary>
        protected override void OnPoll()
        {
            byte[] send_buffer = SendDataPop("", "", true);
            if (send_buffer != null)
            {
                port_.Write(send_buffer, 0, send_buffer.Length);
            }
            else
            {
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Runs on the thread SerialPort raises its events on. BytesToRead is a snapshot and Read
        /// may return fewer bytes; for example, 10 reported and 6 read trims the buffer to 6 before
        /// the push.
        /// </summary>
        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int length = port_.BytesToRead;

            if (length > 0)
            {
                byte[] recv_buffer = new byte[length];
                length = port_.Read(recv_buffer, 0, length);
                if (length < recv_buffer.Length)
                {
                    recv_buffer = recv_buffer.Take(length).ToArray();
                }
                RecvDataPush(recv_buffer, "", "");
            }
        }
    }
}

/*
 * Holds the serial line settings an instance copies into its port, defaulting to COM1 at 9600 baud
 * with 8 data bits and one stop bit.
 */
using System;
using System.IO.Ports;
using DDK;


namespace Application.Devices.SerialPort
{
    sealed public class Property : DeviceProperty
    {
        private string port_name_ = "COM1";
        private int baudrate_ = 9600;
        /// <summary>
        /// new Parity() is the enum's zero value, which is Parity.None.
        /// </summary>
        private Parity parity_ = new Parity();
        private int databits_ = 8;
        private StopBits stopbits_ = StopBits.One;

        public string  PortName { get { return port_name_; } set { port_name_ = value; } }
        public int     BaudRate { get { return baudrate_; } set { baudrate_ = value; } }
        public Parity  Parity   { get { return parity_;   } set { parity_   = value; } }
        public int    DataBits { get { return databits_; } set { databits_ = value; } }
        public StopBits StopBits { get { return stopbits_; } set { stopbits_ = value; } }

        /// <summary>
        /// With the defaults this gives "COM1:(9600,None,8,One)"; an undefined enum value gives
        /// null from GetName and prints as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0:G}:({1:G},{2:G},{3:G},{4:G})",
                port_name_,
                baudrate_,
                Enum.GetName(typeof(Parity), parity_ ),
                databits_,
                Enum.GetName(typeof(StopBits), stopbits_)
                );
        }
    }
}

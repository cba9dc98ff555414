/*
 * Holds the port a TCP server instance listens on, default 50000; ToString prints just the number.
 */
using DDK;

namespace Application.Devices.TcpServer
{
    sealed public class Property : DeviceProperty
    {
        private int port_no_ = 50000;

        public int PortNo { get { return port_no_; } set { port_no_ = value; } }

        public override string ToString()
        {
            return string.Format("{0:G}",
                port_no_
                );
        }
    }
}

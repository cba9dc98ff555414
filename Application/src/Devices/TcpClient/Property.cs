using DDK;

namespace Application.Devices.TcpClient
{
    sealed public class Property : DeviceProperty
    {
        private string host_name_ = "127.0.0.1";
        private int port_no_ = 50000;

        public string HostName { get { return host_name_; } set { host_name_ = value; } }
        public int PortNo { get { return port_no_; } set { port_no_ = value; } }

        public override string ToString()
        {
            return string.Format("{0:G}:{1:G}",
                host_name_,
                port_no_
                );
        }
    }
}

/*
 * Holds the name of a virtual port, defaulting to COM1, and returns that name unchanged from
 * ToString.
 */
using DDK;

namespace Application.Devices.VirtualPort
{
    public sealed class Property : DeviceProperty
    {
        private string virtual_port_ = "COM1";

        public string VirtualPort { get { return virtual_port_; } set { virtual_port_ = value; } }

        public override string ToString()
        {
            return string.Format("{0:G}",
                virtual_port_
                );
        }
    }
}

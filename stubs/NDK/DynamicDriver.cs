// Stand-in for the Windows kernel driver loader that the virtual port device uses. There is no
// Windows driver here, so it only keeps the service name and path it is given and loads nothing.
using System;

namespace NDK
{
    public sealed class DynamicDriver : IDisposable
    {
        private string name_;
        private string path_;

        public DynamicDriver(string name, string path)
        {
            name_ = name;
            path_ = path;
        }

        public void Dispose()
        {
        }
    }
}

/*
 * Connection logic for a virtual port device. Connecting opens a fixed device path with
 * CreateFile, and the connection counts as made when the handle is valid. OnDisconnectReady closes
 * that handle, polling only sleeps one millisecond, and the other lifecycle hooks do nothing.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

using DDK;
using NDK;

namespace Application.Devices.VirtualPort
{
    sealed class Instance : DeviceInstance
    {
        /// <summary>
        /// Standard Win32 CreateFile values: read access, open only an existing device, and
        /// overlapped (asynchronous) I/O.
        /// </summary>
        const uint GENERIC_READ = 0x80000000;
        const uint OPEN_EXISTING = 3;
        const uint FILE_FLAG_OVERLAPPED = 0x40000000;

        IntPtr handle_ = IntPtr.Zero;

        public Instance(Guid id, DeviceManager devm, DeviceDriver devd, DeviceProperty devp)
            : base(id, devm, devd, devp)
        {
        }
        protected override void OnCreate()
        {
        }

        protected override void OnConnectReady()
        {
        }

        protected override bool OnConnectCheck()
        {
            handle_ = WinSDK.CreateFile(@"\\.\GDSMD",
                GENERIC_READ,
                0,
                IntPtr.Zero,
                OPEN_EXISTING,
                FILE_FLAG_OVERLAPPED,
                IntPtr.Zero);

            // CreateFile reports failure with INVALID_HANDLE_VALUE, not with zero.
            return handle_ != WinSDK.INVALID_HANDLE_VALUE;
        }

        protected override void OnConnected()
        {
        }

        protected override void OnDisconnectReady()
        {
            WinSDK.CloseHandle(handle_);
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
            Thread.Sleep(1);
        }
    }
}

// Stand-in for the Win32 file calls that open the virtual port driver's device. No such device
// exists here: CreateFile always fails with INVALID_HANDLE_VALUE and CloseHandle closes nothing.
using System;

namespace NDK
{
    public static class WinSDK
    {
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        public static IntPtr CreateFile(string file_name, uint desired_access, uint share_mode,
            IntPtr security_attributes, uint creation_disposition, uint flags_and_attributes,
            IntPtr template_file)
        {
            return INVALID_HANDLE_VALUE;
        }

        public static bool CloseHandle(IntPtr handle)
        {
            return false;
        }
    }
}

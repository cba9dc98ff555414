/*
 * Registers the TCP client device type with the device manager under a fixed GUID, pairing its
 * Instance and Property types, and names it in the current language.
 */
using System;
using DDK;
using SDK.General;
using Application.Controllers;

namespace Application.Devices.TcpClient
{
    sealed class Driver : DeviceDriver
    {
        public Driver(DeviceManager devm)
            : base(devm,
            new Guid("64BE626B-C6F4-4BE9-A196-086088525A53"),
            typeof(Instance),
            typeof(Property)
            )
        {
        }

        public override string ToString()
        {
            return Singleton<ContLocale>.Instance.Language.Device_TcpClient;
        }
    }
}

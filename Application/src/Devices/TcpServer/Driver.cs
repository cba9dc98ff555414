/*
 * Registers the TCP server device type with the device manager under a fixed GUID, pairing its
 * Instance and Property types, and names it in the current language.
 */
using System;
using DDK;
using SDK.General;
using Application.Controllers;

namespace Application.Devices.TcpServer
{
    sealed class Driver : DeviceDriver
    {
        public Driver(DeviceManager devm)
            : base(devm,
            new Guid("687C89A9-BCB5-42D8-879E-0AC96724C73F"),
            typeof(Instance),
            typeof(Property)
            )
        {
        }

        public override string ToString()
        {
            return Singleton<ContLocale>.Instance.Language.Device_TcpServer;
        }
    }
}

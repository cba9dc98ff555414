/*
 * Registers the UDP device type with the device manager under a fixed GUID, pairing its Instance
 * and Property types, and names it in the current language.
 */
using System;
using DDK;
using SDK.General;
using Application.Controllers;

namespace Application.Devices.Udp
{
    sealed class Driver : DeviceDriver
    {
        public Driver(DeviceManager devm)
            : base(devm, 
            new Guid("75A31A26-1C7B-4C33-9C9E-E59B2A230E19"),
            typeof(Instance),
            typeof(Property)
            )
        {
        }

        public override string ToString()
        {
            return Singleton<ContLocale>.Instance.Language.Device_Udp;
        }
    }
}

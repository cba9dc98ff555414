/*
 * Registers the serial port device type with the device manager under a fixed GUID, pairing its
 * Instance and Property types, and names it in the current language.
 */
using System;
using DDK;
using SDK.General;
using Application.Controllers;

namespace Application.Devices.SerialPort
{
    sealed class Driver : DeviceDriver
    {
        public Driver(DeviceManager devm)
            : base(devm,
            new Guid("A26E8050-0A81-42D4-8FB0-00F4B9CBD907"),
            typeof(Instance),
            typeof(Property)
            )
        {
        }

        public override string ToString()
        {
            return Singleton<ContLocale>.Instance.Language.Device_SerialPort;
        }
    }
}

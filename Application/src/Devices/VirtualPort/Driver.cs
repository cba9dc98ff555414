/*
 * Registers the virtual port device type with the device manager. The base constructor receives a
 * fixed type Guid plus the Instance and Property types. The constructor also creates a
 * DynamicDriver for a driver file in the startup folder, and OnDispose releases it.
 */
using System;
using System.IO.Ports;
using DDK;
using NDK;
using SDK.General;

using Application.Controllers;

namespace Application.Devices.VirtualPort
{
    sealed class Driver : DeviceDriver
    {
        static readonly string SERVICE_NAME = "GdMod_VPort";
        static readonly string DRIVER_PATH = System.Windows.Forms.Application.StartupPath + "/GdMod_VPort.sys";

        DynamicDriver driver_;

        public Driver(DeviceManager devm)
            : base(devm, new Guid("0EA8CF5C-5F86-4889-9692-9EF1ED34DC5D"), typeof(Instance), typeof(Property))
        {
            driver_ = new DynamicDriver(SERVICE_NAME, DRIVER_PATH);
        }
        public override string ToString()
        {
            // Localized device type name.
            return ContLocale.Instance.Language.Device_VirtualPort;
        }

        protected override void OnDispose()
        {
            if (driver_ != null)
                driver_.Dispose();
        }
    }
}

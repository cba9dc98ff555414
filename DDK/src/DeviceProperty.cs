namespace DDK
{
    /// <summary>
    /// Settings of a device; derived types are public so they can be saved as XML.
    /// </summary>
    public class DeviceProperty
    {
        public DeviceProperty()
        {
        }

        /// <summary>
        /// The copy keeps the runtime type of this property.
        /// </summary>
        public virtual DeviceProperty Clone()
        {
            return SDK.General.ClassUtil.Clone<DeviceProperty>(this);
        }
    }
}

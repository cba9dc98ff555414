using System;

namespace DDK
{
    /// <summary>
    /// A device type bound to one unique ID; constructing it registers it with the given manager,
    /// which ignores it if the ID is already taken.
    /// </summary>
    public class DeviceDriver : IDisposable
    {
        private DeviceManager devm_;
        private System.Guid id_;
        private System.Type devi_type_;
        private System.Type devp_type_;

        private bool dispose_req_ = false;

        public DeviceDriver(DeviceManager devm, System.Guid id, System.Type devi_type, System.Type devp_type)
        {
            this.devm_ = devm;
            this.id_ = id;
            this.devi_type_ = devi_type;
            this.devp_type_ = devp_type;
            if (this.devm_ != null)
            {
                this.devm_.InstallDriver(this);
            }
        }

        public void Dispose()
        {
            if (this.dispose_req_)
            {
                return;
            }
            // Marks the driver; the manager drops it on its next sweep.
            this.dispose_req_ = true;
            this.OnDispose();
        }

        public bool IsDisposed
        {
            get
            {
                return this.dispose_req_;
            }
        }

        public System.Guid ID
        {
            get
            {
                return this.id_;
            }
        }

        public Type PropertyType
        {
            get
            {
                return this.devp_type_;
            }
        }

        public override string ToString()
        {
            return "Unknown";
        }

        /// <summary>
        /// Creates the instance type of this driver; it starts running at once.
        /// </summary>
        public DeviceInstance NewInstance(System.Guid owner, DeviceProperty devp)
        {
            return System.Activator.CreateInstance(this.devi_type_, owner, this.devm_, this, devp) as DeviceInstance;
        }

        protected virtual void OnDispose()
        {
        }
    }
}

/*
 * Keeps the drivers that register themselves through InstallDriver, at most one per GUID. Disposal
 * flags every driver and sweeps out flagged ones; the sweep also runs when IsDispose is read, so
 * drivers disposed on their own vanish from the list then.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VDK
{
    public sealed class ViewManager : IDisposable
    {
        private volatile bool dispose_req_ = false;
        private List<ViewDriver> drivers_ = new List<ViewDriver>();

        public ViewManager()
        {
        }

        public void Dispose()
        {
            this.dispose_req_ = true;
            // Driver disposal only sets its flag, so the sweep after it empties the list.
            this.drivers_.ForEach((driver) => driver.Dispose());
            this.RemoveDisposedDrivers();
        }

        public bool IsDispose
        {
            get
            {
                // Reading this property changes the list.
                this.RemoveDisposedDrivers();
                // True once disposal was requested and the sweep has dropped every driver.
                return this.dispose_req_ && this.drivers_.Count == 0;
            }
        }

        public ViewDriver[] Drivers
        {
            get
            {
                // Only this getter locks; callers get a copy they can iterate freely.
                lock (this.drivers_)
                {
                    return this.drivers_.ToArray();
                }
            }
        }

        private void RemoveDisposedDrivers()
        {
            this.drivers_.RemoveAll((driver) => driver.IsDisposed);
        }

        internal void InstallDriver(ViewDriver viewd)
        {
            if (this.dispose_req_)
            {
                return;
            }
            if (viewd == null)
            {
                return;
            }
            // If a driver with this GUID is already installed, the new one is ignored and the
            // first stays.
            if (this.LoadDriver(viewd.ID) != null)
            {
                return;
            }
            this.drivers_.Add(viewd);
        }

        public ViewDriver LoadDriver(System.Guid viewid)
        {
            return this.drivers_.Find((driver) => driver.ID == viewid);
        }
    }
}

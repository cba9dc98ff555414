/*
 * Keeps the drivers that register themselves from their constructors, one per ID, together with a
 * buffer of packets that device instances push from their own threads and that a reader drains
 * through GetPackets. Each list is guarded by a lock on the list itself. Once Dispose has run,
 * InstallDriver ignores new drivers, and the drivers already held are disposed and removed.
 */
using System;
using System.Collections.Generic;
using SDK.Packets;

namespace DDK
{
    /// <summary>
    /// Keeps at most one driver per ID and gathers the packets that the instances of its drivers
    /// record.
    /// </summary>
    public sealed class DeviceManager : IDisposable
    {
        private volatile bool dispose_req_ = false;
        private List<DeviceDriver> drivers_ = new List<DeviceDriver>();
        private List<PacketObject> packets_ = new List<PacketObject>();

        public DeviceManager()
        {
        }

        public void Dispose()
        {
            this.dispose_req_ = true;
            // DeviceDriver.Dispose sets its IsDisposed flag before it calls OnDispose, so the
            // removal that follows drops each driver disposed here.
            this.drivers_.ForEach((driver) => driver.Dispose());
            this.RemoveDisposedDrivers();
        }

        public DeviceDriver[] Drivers
        {
            get
            {
                lock (this.drivers_)
                {
                    // Returns a copy, so callers can iterate it while other threads install
                    // drivers.
                    return this.drivers_.ToArray();
                }
            }
        }

        private void RemoveDisposedDrivers()
        {
            lock (this.drivers_)
            {
                this.drivers_.RemoveAll((driver) => driver.IsDisposed);
            }
        }

        internal void InstallDriver(DeviceDriver devd)
        {
            if (this.dispose_req_)
            {
                return;
            }
            if (devd == null)
            {
                return;
            }
            // A driver whose ID is already present is dropped without notice, and the first driver
            // keeps the ID.
            if (this.LoadDriver(devd.ID) != null)
            {
                return;
            }
            lock (this.drivers_)
            {
                this.drivers_.Add(devd);
            }
        }

        public DeviceDriver LoadDriver(System.Guid devid)
        {
            lock (this.drivers_)
            {
                return this.drivers_.Find((driver) => driver.ID == devid);
            }
        }

        /// <summary>
        /// Every packet recorded since the last call, oldest first, or null when there is none.
        /// </summary>
        public IEnumerable<PacketObject> GetPackets()
        {
            lock (this.packets_)
            {
                if (this.packets_.Count == 0)
                {
                    return null;
                }
                // The copy and the Clear happen under one lock, so a packet pushed meanwhile lands
                // in either this batch or the next one.
                var packets = this.packets_.ToArray();
                this.packets_.Clear();
                return packets;
            }
        }

        internal void PushPacket(PacketObject packet)
        {
            lock (this.packets_)
            {
                this.packets_.Add(packet);
            }
        }
    }
}

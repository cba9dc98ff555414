using System;

namespace Application.Database
{
    /// <summary>
    /// One entry of the saved gate list; the device property is saved apart, under GateID.
    /// </summary>
    public sealed class DbGateInfo
    {
        Guid gate_id_ = Guid.Empty;
        string alias_ = "";
        bool connect_req_ = false;
        Guid device_id_ = Guid.Empty;

        public Guid GateID
        {
            get { return gate_id_; }
            set { gate_id_ = value; }
        }

        public string Alias
        {
            get { return alias_; }
            set { alias_ = value; }
        }

        public bool ConnectReq
        {
            get { return connect_req_; }
            set { connect_req_ = value; }
        }

        /// <summary>
        /// ID of the device driver.
        /// </summary>
        public Guid DeviceID
        {
            get { return device_id_; }
            set { device_id_ = value; }
        }
    }
}

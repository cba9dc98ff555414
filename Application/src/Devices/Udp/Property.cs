using System.Linq;
using System.Text;
using DDK;

namespace Application.Devices.Udp
{
    sealed public class Property : DeviceProperty
    {
        private CastMode cast_mode_;
        private string remote_name_ = "127.0.0.1";
        private int remote_port_no_ = 50000;
        private BindMode bind_mode_;
        /// <summary>
        /// Read only when BindMode is Select; Any binds on all local addresses.
        /// </summary>
        private string bind_name_ = "127.0.0.1";
        private int bind_port_no_ = 50000;

        public CastMode CastMode { get { return cast_mode_; } set { cast_mode_ = value; } }
        public string RemoteName { get { return remote_name_; } set { remote_name_ = value; } }
        public int RemotePortNo { get { return remote_port_no_; } set { remote_port_no_ = value; } }
        public BindMode BindMode { get { return bind_mode_; } set { bind_mode_ = value; } }
        public string BindName { get { return bind_name_; } set { bind_name_ = value; } }
        public int BindPortNo { get { return bind_port_no_; } set { bind_port_no_ = value; } }

        public override string ToString()
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();

            s.Append(string.Format("{0:G}", cast_mode_ ));
            if (cast_mode_ == CastMode.UniCast || cast_mode_ == CastMode.MultiCast )
            {
                s.AppendFormat(" {0:G}:{1:G}", remote_name_, remote_port_no_);
            }
            return s.ToString();
        }
    }
}

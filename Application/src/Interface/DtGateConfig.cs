/*
 * Holds a gate's alias, driver and property while the gate editor works on them; the values are
 * read back to create or reconfigure a gate. The alias starts empty and the other two start null.
 */
using Util = SDK.General;

namespace Application.Interface
{
  sealed internal class DtGateConfig
  {
    private string alias_ = "";
    private DDK.DeviceDriver devd_;
    private DDK.DeviceProperty devp_;

    public string Alias {
      get { return alias_; }
      set { alias_ = value; }
    }

    public DDK.DeviceDriver DeviceDriver
    {
      get { return devd_; }
      set { devd_ = value; }
    }

    public DDK.DeviceProperty DeviceProperty
    {
      get { return devp_; }
      set { devp_ = value; }
    }
  }
}

/*
 * Wraps at most one device instance for a gate identified by a Guid. SelectDevice replaces that
 * instance. Exec, called repeatedly, pushes the ConnectReq flag to the device and reports status
 * changes to ContGate. Changing the alias, changing the device or seeing a new status each call
 * ContGate.UpdateGate. Dispose only flags the gate and disposes the device; IsDisposed becomes
 * true once the device has finished disposing.
 */
using System;
using System.Linq;
using SDK.General;
using DDK;
using Ctrl = Application.Controllers;
using Util = SDK.General;

namespace Application.Modules
{
  /*
  * ゲート
  */
  sealed internal class MdGate : IDisposable
  {
    private Guid id_;
    private DeviceInstance devi_ = null;
    /// <summary>
    /// Last status seen from the device. It is reset to Invalid on each device change, so
    /// DeviceStatusProc compares against a fresh baseline.
    /// </summary>
    private DeviceInstance.Status devi_status_ = DeviceInstance.Status.Invalid;
    /// <summary>
    /// Volatile, so a thread reading IsDisposed sees the write made by Dispose.
    /// </summary>
    private volatile bool dispose_req_ = false;
    private bool connect_req_ = false;
    private string alias_ = "";

    public MdGate(Guid id)
    {
      id_ = id;
    }

    public MdGate()
      : this(Guid.NewGuid())
    {
    }


    public void Dispose()
    {
      dispose_req_ = true;

      if(devi_ != null) {
        devi_.Dispose();
      }
    }

    /// <summary>
    /// False until Dispose. After that it is true if there is no device, and otherwise follows the
    /// device's own IsDisposed.
    /// </summary>
    public bool IsDisposed
    {
      get {
        bool ret = false;

        if(dispose_req_) {
          ret = true;

          if(devi_ != null) {
            ret = devi_.IsDisposed;
          }
        }

        return ret;
      }
    }

    public Guid ID
    {
      get {
        return id_;
      }
    }

    public string Alias
    {
      get {
        return alias_;
      }
      set {
        if(value == null) {
          return;
        }

        // Cut to at most 12 characters, so a 20-character value keeps its first 12. A null value
        // is ignored and sends no notification.
        alias_ = value.Substring(0, Math.Min(value.Length, 12));

        Util.Singleton<Ctrl.ContGate>.Instance.UpdateGate(this);
      }
    }

    public DeviceDriver DeviceDriver
    {
      get {
        if(devi_ == null) { return null; }

        return devi_.DeviceDriver;
      }
    }

    /// <summary>
    /// Returns an empty string rather than null when no device is attached.
    /// </summary>
    public string DeviceDriverText
    {
      get {
        if(devi_ == null) { return ""; }

        return devi_.DeviceDriver.ToString();
      }
    }

    public DeviceProperty DeviceProperty
    {
      get {
        if(devi_ == null) { return null; }

        return devi_.DeviceProperty;
      }
    }

    public string DevicePropertyText
    {
      get {
        if(devi_ == null) { return ""; }

        return devi_.DeviceProperty.ToString();
      }
    }

    public bool ConnectReq
    {
      get {
        return connect_req_;
      }
      set {
        connect_req_ = value;
      }
    }


    public bool ConnectState
    {
      get {
        if(devi_ == null) {
          return false;
        }

        return devi_.ConnectState;
      }
    }

    public bool SendState
    {
      get {
        if(devi_ == null) {
          return false;
        }

        return devi_.SendBusy;
      }
    }


    /// <summary>
    /// Replaces only the property and keeps the current driver; ignored when no device is attached.
    /// </summary>
    public void SelectDevice(DDK.DeviceProperty devp)
    {
      if(devp == null) {
        return;
      }

      if(this.DeviceDriver == null) {
        return;
      }

      if(this.DeviceProperty == null) {
        return;
      }

      this.SelectDevice(this.DeviceDriver, devp);
    }

    /// <summary>
    /// The old device is always detached first, so a rejected pair leaves the gate with no device.
    /// A pair is rejected when either part is null or the property's type differs from the driver's
    /// PropertyType.
    /// </summary>
    public void SelectDevice(DDK.DeviceDriver devd, DDK.DeviceProperty devp)
    {
      DetachDevice();

      if(devd == null) { return; }
      if(devp == null) { return; }
      if(devd.PropertyType != devp.GetType()) { return; }

      DDK.DeviceInstance devi = devd.NewInstance(id_, devp);
      if(devi == null) { return; }

      devi_status_ = DDK.DeviceInstance.Status.Invalid;
      devi_ = devi;

      DeviceStatusProc();
    }

    /// <summary>
    /// Blocks, sleeping 1 ms between checks, until the device reports it is disposed, so
    /// SelectDevice creates the new instance only after the old one is gone.
    /// </summary>
    public void DetachDevice()
    {
      if(devi_ != null) {
        devi_.Dispose();

        while(!devi_.IsDisposed) {
          System.Threading.Thread.Sleep(1);
        }
        devi_ = null;
      }
      devi_status_ = DDK.DeviceInstance.Status.Invalid;

      Util.Singleton<Ctrl.ContGate>.Instance.UpdateGate(this);
    }

    public void Send(byte[] data)
    {
      if(data == null) { return; }
      if(data.Length == 0) { return; }

      if(devi_ == null) { return; }
      devi_.Send(data);
    }

    /// <summary>
    /// Sends the first length bytes. A length beyond the array takes every byte; a negative length
    /// yields an empty array, which Send ignores.
    /// </summary>
    public void Send(byte[] data, int length)
    {
      if(data == null) { return; }
      if(length == 0) { return; }

      Send( (from v in data.Take(length) select v).ToArray() );
    }

    /// <summary>
    /// One poll step; it does nothing once Dispose has been requested.
    /// </summary>
    public void Exec()
    {
      if(dispose_req_) {
        //何もしない
        return;
      }

      DeviceStatusProc();
    }

    /// <summary>
    /// The connect request is pushed on every call, but ContGate is notified only when the status
    /// differs from the last one seen.
    /// </summary>
    private void DeviceStatusProc()
    {
      if(devi_ == null) {
        return;
      }

      devi_.ConnectReq = connect_req_;

      DDK.DeviceInstance.Status stat = devi_.CurrentStatus;
      if(devi_status_ == stat) {
        return;
      }

      devi_status_= stat;

      Util.Singleton<Ctrl.ContGate>.Instance.UpdateGate(this);
    }

  }
}

/*
 * Object handed to Ruby scripts as "api". When called from another thread, print, target and send
 * re-invoke themselves through Control.Invoke on the control's thread, so the controllers are
 * touched only there. wait instead registers packet triggers and polls them on the calling thread
 * until one hits or the timeout passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Util = SDK.General;
using Ctrl = Application.Controllers;

namespace Application.ScriptEngines.Ruby
{
  sealed internal class API
    {
      private System.Windows.Forms.Control control_;

      public API(System.Windows.Forms.Control control)
      {
        control_ = control;
      }

      public void print(string text)
      {
        if(control_.InvokeRequired) {
          control_.Invoke(new Delegate_print(this.print), text);
          return;
        }

        Ctrl.ContPacket.Instance.PushMessage(text);
      }

      public string target()
      {
        if(control_.InvokeRequired) {
          return control_.Invoke(new Delegate_target(this.target)) as string;
        }

        return Ctrl.ContProfile.Instance.AppState.CommandTarget;
      }

      public void send(string target, string command)
      {
        if(control_.InvokeRequired) {
          control_.Invoke(new Delegate_send(this.send), target, command);
          return;
        }

        Ctrl.ContCommand.Instance.Exec(target, "/send " + command);
      }

      /// <summary>
      /// Patterns that Text2Binary.Encode turns into null are skipped, so the returned index counts
      /// only the encoded ones: with patterns x, y, z where y fails to encode, a hit on z returns
      /// 1. The timeout is in milliseconds. A timeout returns -1, and a timeout of 0 returns -1
      /// without checking any trigger.
      /// </summary>
      public int wait(string target, uint timeout, params string[] patterns)
      {
        var triggers = new List<Modules.MdPacketTrigger>();

        foreach(var v in patterns) {
          var bin = SDK.Converter.Text2Binary.Encode(v);

          if(bin != null) {
            var trigger = new Modules.MdPacketTrigger();
            {
              trigger.TriggerDataType = SDK.Packets.DataType.Binary;
              trigger.TriggerDirection = SDK.Packets.Direction.Input;
              trigger.TriggetDataPattern = bin;
            }

            triggers.Add(trigger);
          }
        }

        triggers.ForEach(trigger => {
          Ctrl.ContPacket.Instance.RegisterTrigger(trigger);
        });

        {
          var sw = new System.Diagnostics.Stopwatch();

          var index = -1;

          sw.Start();
          while(sw.ElapsedMilliseconds < timeout && index < 0) {
            // When several triggers have hit, the lowest index wins.
            foreach(var w in (from v in triggers select v).Select((v, i) => new { v, i })) {
              if(w.v.HitState) {
                index = w.i;
                break;
              }
            }
            System.Threading.Thread.Sleep(1);
          }

          // The triggers are unregistered both after a hit and after a timeout.
          triggers.ForEach(trigger => {
            Ctrl.ContPacket.Instance.UnregisterTrigger(trigger);
          });

          return index;
        }
      }

      /// <summary>
      /// Delegate types matching each marshalled method, as Control.Invoke needs them.
      /// </summary>
      private delegate void Delegate_print(string text);
      private delegate string Delegate_target();
      private delegate void Delegate_send(string target, string command);
    }
}

/*
 * Runs text commands against gates. Initialize registers three built-in command modules and loads
 * the saved history. Exec parses a line, selects gates by target, creates a command instance and
 * runs it once, then keeps it in cmdi_list_ so that OnPoll keeps calling Exec until the instance
 * stops running. Each executed line is logged with its time and target, capped at COMMAND_LOG_MAX
 * entries. The log is written to the profile data file in OnStopReady.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SDK.General;
using DDK;
using Commands = Application.Commands;
using Util = SDK.General;
using Ctrl = Application.Controllers;
using Interface = Application.Interface;

namespace Application.Controllers
{
  /*
  * コマンド制御
  */
  sealed internal class ContCommand : Singleton<ContCommand>, Interface.IController, IDisposable
  {
    private const  string PATH_LOG        = "command_log.xml";
    /// <summary>
    /// Target name that selects every gate; GetTargets lists it first.
    /// </summary>
    private const  string TARGET_ALL      = "[ALL]";
    private const char    COMMAND_ID      = '/';
    /// <summary>
    /// Once the log is full, adding entry 501 evicts the oldest one.
    /// </summary>
    private const   int   COMMAND_LOG_MAX = 500;

    private List<Commands.CommandModule> commands_ = new List<Commands.CommandModule>();
    private List<Interface.DtCommand> command_log_ = new List<Interface.DtCommand>();
    private List<Commands.CommandInstance> cmdi_list_ = new List<Commands.CommandInstance>();

    public void Initialize()
    {
      //ビルトインコマンドの登録
      commands_.Add(new Commands.CmdSend());
      commands_.Add(new Commands.CmdSendFile());
      commands_.Add(new Commands.CmdSetProp());

      Load();
    }

    public void Dispose()
    {
    }

    public void OnStart()
    {
      //なにもしない
    }

    public void OnStopReady()
    {
      Save();
    }

    public void OnStopComplete()
    {
      //なにもしない
    }

    /// <summary>
    /// Each instance runs one step per poll. Finished instances are removed after the pass, so an
    /// instance that ends during this step is dropped in the same poll.
    /// </summary>
    public void OnPoll()
    {
      cmdi_list_.ForEach(cmdi => {
        cmdi.Exec();
      });
      cmdi_list_.RemoveAll(cmdi => !cmdi.Running);
    }

    /// <summary>
    /// Always true: this controller never holds up a stop.
    /// </summary>
    public bool StopState
    {
      get {
        return true;
      }
    }

    public IEnumerable<string> GetTargets()
    {
      var list = new List<string>();
      list.Add(TARGET_ALL);
      list.AddRange(Util.Singleton<ContGate>.Instance.GetAliases());
      return list;
    }

    /// <summary>
    /// Returns up to num distinct commands, newest first; a negative num means no limit. A repeat
    /// keeps the place of its newest use instead of being added twice.
    /// </summary>
    public IEnumerable<string> GetRecentCommands(int num)
    {
      if(num < 0) {
        num = command_log_.Count;
      }

      var list = new List<string>();
      // Walks the log from newest to oldest. For a log a, b, a, c with num -1 the result is c, a,
      // b.
      foreach(var v in Enumerable.Reverse(command_log_).Select(command => command.Command)) {
        if(list.Count >= num) {
          break;
        }

        if(!list.Contains(v)) {
          list.Add(v);
        }
      }

      return list;
    }

    /// <summary>
    /// Returns the whole gate set for TARGET_ALL, otherwise the gates whose alias equals target
    /// exactly, with case counted. The Where is lazy and is re-evaluated on each enumeration.
    /// </summary>
    private IEnumerable<Modules.MdGate> FindGates(string target)
    {
      if(target == null) { return null; }

      if(target == TARGET_ALL) {
        return Util.Singleton<ContGate>.Instance.Gates;
      }

      return Util.Singleton<ContGate>.Instance.Gates.Where(gate => (gate.Alias == target));
    }


    /// <summary>
    /// Matches names case-insensitively under the current culture.
    /// </summary>
    private Commands.CommandModule LoadCommand(string name)
    {
      if(name == null) { return null; }

      return commands_.Find(command => command.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// The oldest entry is dropped first, so the log never exceeds COMMAND_LOG_MAX.
    /// </summary>
    private void AddCommandLog(string target, string command)
    {
      var log = new Interface.DtCommand(DateTime.Now, target, command);
      if(command_log_.Count >= COMMAND_LOG_MAX) {
        command_log_.RemoveAt(0);
      }
      command_log_.Add(log);
    }

    public void Exec(string command)
    {
      Exec(Util.Singleton<ContProfile>.Instance.AppState.CommandTarget, command);
    }

    /// <summary>
    /// Returns without logging on null input, no matching gate, a blank line, an unknown module or
    /// a null instance. A line with no leading slash is passed whole as the arguments of the
    /// DefaultCommand module.
    /// </summary>
    public void Exec(string target, string command)
    {
      if(target == null) { return; }
      if(command == null) { return; }


      var gates = this.FindGates(target);
      if(gates == null) { return; }
      if(gates.Count() == 0) { return; }

      command = command.Trim();
      if(command.Length == 0) { return; }

      string modname = Util.Singleton<Ctrl.ContProfile>.Instance.AppOption.DefaultCommand;
      string args = command;

      //先頭にスラッシュが存在したらモジュール名を取得
      if(command[0] == COMMAND_ID) {
        var sep = command.IndexOf(' ');
        if(sep < 0) {
          modname = command.Substring(1);
          args = "";
        }
        else {
          modname = command.Substring(1, sep - 1);
          args = command.Substring(sep + 1);
        }
      }

      var mod = commands_.Find(cmd => cmd.Name.Equals(modname, StringComparison.CurrentCultureIgnoreCase));
      if(mod == null) { return; }

      var ins = mod.NewInstance(gates, args);
      if(ins == null) { return; }

      // The instance is added before its first Exec, so OnPoll continues it on later polls.
      cmdi_list_.Add(ins);
      ins.Exec();

      // The trimmed line is logged, including any slash prefix.
      AddCommandLog(target, command);
    }


    private void Save()
    {
      var database = new List<Database.DbCommand>();
      command_log_.ForEach(log => {
        database.Add(log.ToDatabase());
      });

      Util.Serializer.Save(ContBoot.Instance.ProfileDataPath(PATH_LOG), database.ToArray());
    }

    /// <summary>
    /// If Load yields null, the current log is kept as it is.
    /// </summary>
    private void Load()
    {
      var data = Util.Serializer.Load(ContBoot.Instance.ProfileDataPath(PATH_LOG), typeof(Database.DbCommand[])) as Database.DbCommand[];
      if(data == null) { return; }

      command_log_.Clear();
      foreach(var al in data) {
        command_log_.Add(new Interface.DtCommand(al.Time, al.Target, al.Command));
      }
    }
  }
}

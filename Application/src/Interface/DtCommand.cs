/*
 * Holds one executed command line as fixed values: when it ran, which target it used and its text.
 * ToDatabase copies it into a Database.DbCommand for saving, and ContCommand.Load rebuilds it from
 * one.
 */
using System;
using Util = SDK.General;

namespace Application.Interface
{
  sealed internal class DtCommand
  {
    private DateTime time_;
    private string target_;
    private string command_;

    public DtCommand(DateTime time, string target, string command)
    {
      time_ = time;
      target_ = target;
      command_ = command;
    }

    public DateTime Time
    {
      get {
        return time_;
      }
    }

    public string Target
    {
      get {
        return target_;
      }
    }

    public string Command
    {
      get {
        return command_;
      }
    }

    public Database.DbCommand ToDatabase()
    {
      return new Database.DbCommand
      {
        Time = time_,
        Target = target_,
        Command = command_
      };
    }
  }
}

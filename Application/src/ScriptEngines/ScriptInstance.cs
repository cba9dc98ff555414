/*
 * Holds a script's source and runs it through Execute, which calls the subclass's OnExecute and
 * then sets EndState. end_state_ is volatile, so another thread can poll it. If OnExecute throws,
 * EndState stays false.
 */
using Util = SDK.General;

namespace Application.ScriptEngines
{
  abstract internal class ScriptInstance
  {
    private string source_;
    private volatile bool end_state_ = false;

    public ScriptInstance(string source)
    {
      source_ = source;
    }

    public string Source {
      get {
        return source_;
      }
    }

    public bool EndState {
      get {
        return end_state_;
      }
    }

    public void Execute()
    {
      OnExecute();

      end_state_ = true;
    }

    protected virtual void OnExecute()
    {
      //放置時の挙動は未定義
    }
  }
}

using System;
using IronRuby;
using Microsoft.Scripting.Hosting;

namespace Application.ScriptEngines.Ruby
{
  sealed internal class Instance : ScriptInstance
  {
    /// <summary>
    /// Control created on the constructing thread, giving API a target for Invoke from the script
    /// thread.
    /// </summary>
    System.Windows.Forms.Control control_ = new System.Windows.Forms.Control();

    public Instance(string source)
      : base(source)
    {
      // The handle is made here, on the UI thread, so that API can marshal onto it.
      control_.CreateControl();
    }

    protected override void OnExecute()
    {
      IronRuby.Ruby.CreateRuntime();
      var engine = IronRuby.Ruby.CreateEngine();
      var scope = engine.CreateScope();
      var api = new API(control_);
      scope.SetVariable("api", api);

      var source = engine.CreateScriptSourceFromString(this.Source);

      // A script error ends the run and its message is printed, so Execute still returns and
      // EndState is set.
      try {
        source.Execute(scope);
      }
      catch(Exception e) {
        api.print(e.Message);
      }
    }
  }
}

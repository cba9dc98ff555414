/*
 * Base for script engines, each identified by its type and able to create instances from source
 * text. Find returns the first engine in the sequence whose GetEngineType equals the requested
 * type. It returns null when none matches or the sequence is null.
 */
using System.Collections.Generic;
using Util = SDK.General;

namespace Application.ScriptEngines
{
  using SDK.General;

  abstract internal class ScriptEngine
  {
    public abstract ScriptEngineType GetEngineType();

    public abstract ScriptInstance NewInstance(string source);

    public static ScriptEngine Find(IEnumerable<ScriptEngine> engines, ScriptEngineType type)
    {
      if(engines == null) {
        return null;
      }

      foreach(var v in engines) {
        if(v.GetEngineType() == type) {
          return v;
        }
      }

      return null;
    }
  }
}

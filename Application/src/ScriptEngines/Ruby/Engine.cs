/*
 * Reports ScriptEngineType.Ruby so that ScriptEngine.Find can select it, and wraps source text in
 * a Ruby Instance.
 */
namespace Application.ScriptEngines.Ruby
{
  sealed internal class Engine : ScriptEngine
  {
    public override ScriptEngineType GetEngineType()
    {
      return ScriptEngineType.Ruby;
    }

    public override ScriptInstance NewInstance(string source)
    {
      return new Instance(source);
    }
  }
}

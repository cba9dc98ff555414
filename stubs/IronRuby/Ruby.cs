// Stand-in for IronRuby that runs only a tiny Ruby subset (the calls the app's scripts make) on the
// real DLR from the DynamicLanguageRuntime package: entry points that register that language.
using Microsoft.Scripting.Hosting;

namespace IronRuby
{
    /// <summary>
    /// Creates DLR runtimes and engines for the Ruby subset.
    /// </summary>
    public static class Ruby
    {
        /// <summary>
        /// Creates a new runtime with the Ruby subset language registered.
        /// </summary>
        public static ScriptRuntime CreateRuntime()
        {
            var setup = new ScriptRuntimeSetup();
            setup.LanguageSetups.Add(new LanguageSetup(typeof(RubyContext).AssemblyQualifiedName,
                "IronRuby", new[] { "IronRuby", "Ruby", "rb" }, new[] { ".rb" }));
            return new ScriptRuntime(setup);
        }

        /// <summary>
        /// Creates a new runtime and returns its Ruby subset engine.
        /// </summary>
        public static ScriptEngine CreateEngine()
        {
            return CreateRuntime().GetEngine("Ruby");
        }
    }
}

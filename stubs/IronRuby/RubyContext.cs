// Stand-in for IronRuby that runs only a tiny Ruby subset on the real DLR: the language context.
// Compiling does no work; the source is interpreted line by line when the code runs.
using System.Collections.Generic;
using Microsoft.Scripting;
using Microsoft.Scripting.Runtime;

namespace IronRuby
{
    /// <summary>
    /// DLR language of the Ruby subset.
    /// </summary>
    internal sealed class RubyContext : LanguageContext
    {
        /// <summary>
        /// Called by the DLR when the runtime loads the language; options are ignored.
        /// </summary>
        public RubyContext(ScriptDomainManager manager, IDictionary<string, object> options)
            : base(manager)
        {
        }

        /// <summary>
        /// Wraps the source for line-by-line interpretation.
        /// </summary>
        public override ScriptCode CompileSourceCode(SourceUnit source_unit,
            CompilerOptions options, ErrorSink error_sink)
        {
            return new RubyScriptCode(source_unit);
        }
    }
}

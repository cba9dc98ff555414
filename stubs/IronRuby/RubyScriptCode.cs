// Stand-in for IronRuby that runs only a tiny Ruby subset on the real DLR: the code object, one
// statement per line against the DLR scope; the first failing line throws and ends the run.
using Microsoft.Scripting;
using Microsoft.Scripting.Runtime;

namespace IronRuby
{
    /// <summary>
    /// Source of the Ruby subset, interpreted when run.
    /// </summary>
    internal sealed class RubyScriptCode : ScriptCode
    {
        /// <summary>
        /// Wraps the given source.
        /// </summary>
        public RubyScriptCode(SourceUnit source_unit)
            : base(source_unit)
        {
        }

        /// <summary>
        /// Runs every line in order and returns the value of the last statement.
        /// </summary>
        public override object Run(Scope scope)
        {
            var lines = SourceUnit.GetCode().Split('\n');
            var offset = 0;
            object result = null;

            for (var i = 0; i < lines.Length; i++)
            {
                var line = new LineInterpreter(LanguageContext, scope, SourceUnit,
                    lines[i].TrimEnd('\r'), i + 1, offset);
                if (!line.IsEmpty)
                {
                    result = line.Run();
                }
                offset += lines[i].Length + 1;
            }
            return result;
        }
    }
}

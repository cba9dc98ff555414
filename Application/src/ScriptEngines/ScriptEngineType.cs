/*
 * Enumerates the script engines; Ruby is the only member.
 */
namespace Application.ScriptEngines
{
	enum ScriptEngineType
	{
		Ruby
	}
}

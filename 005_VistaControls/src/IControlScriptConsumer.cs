/*
 * An IControl told of changed script files and of script runs.
 */
using Vista.SystemManager;

namespace Vista.Controls
{
	public interface IControlScriptConsumer : IControl
	{
		void ScriptFileChangedHandler(ScriptFile scriptFile);
		void ScriptRun(int scriptID, int cue, bool complete);
	}
}

/*
 * Event signature carrying a sender and the edited ScriptFile.
 */
using Vista.SystemManager;

namespace Vista.Controls
{
	public delegate void ScriptEditedHandler(object sender, ScriptFile scriptFile);
}

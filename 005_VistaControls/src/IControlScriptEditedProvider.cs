/*
 * An IControl that raises ScriptEdited with the edited ScriptFile.
 */
namespace Vista.Controls
{
	public interface IControlScriptEditedProvider : IControl
	{
		event ScriptEditedHandler ScriptEdited;
	}
}

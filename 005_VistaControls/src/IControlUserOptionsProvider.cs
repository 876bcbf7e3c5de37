/*
 * An IControl exposing Janus tab pages of user options and a click event.
 */
using Janus.Windows.UI.Tab;

namespace Vista.Controls
{
	public interface IControlUserOptionsProvider : IControl
	{
		UITabPageCollection UserOptionsPages { get; }

		event PropertyInfoHandler UserOptionsClicked;
	}
}

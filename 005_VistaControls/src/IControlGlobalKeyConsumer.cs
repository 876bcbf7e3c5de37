/*
 * An IControl given global KeyEventArgs, answering with a bool.
 */
using System.Windows.Forms;

namespace Vista.Controls
{
	public interface IControlGlobalKeyConsumer : IControl
	{
		bool GlobalKeyHandler(KeyEventArgs key);
	}
}

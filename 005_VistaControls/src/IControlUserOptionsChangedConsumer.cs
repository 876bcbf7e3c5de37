/*
 * An IControl notified, without arguments, that user options changed.
 */
namespace Vista.Controls
{
	public interface IControlUserOptionsChangedConsumer : IControl
	{
		void OnUserOptionsChanged();
	}
}

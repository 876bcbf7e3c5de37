/*
 * An IControl called with the InfoBase of a clicked property.
 */
namespace Vista.Controls
{
	public interface IControlPropertyInfoConsumer : IControl
	{
		void UserPropertyInfoClicked(InfoBase info);
	}
}

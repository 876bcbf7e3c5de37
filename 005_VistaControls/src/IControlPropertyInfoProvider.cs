/*
 * An IControl that raises PropertyInfoClicked with a sender and InfoBase.
 */
namespace Vista.Controls
{
	public interface IControlPropertyInfoProvider : IControl
	{
		event PropertyInfoHandler PropertyInfoClicked;
	}
}

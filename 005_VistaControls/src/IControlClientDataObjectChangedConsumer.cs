/*
 * An IControl that is handed DataObjectChangedEventArgs when data objects change.
 */
using FenvoRix;
using Vista.SystemManager;

namespace Vista.Controls
{
	public interface IControlClientDataObjectChangedConsumer : IControl
	{
		void OnDataObjectChanged(DataObjectChangedEventArgs e);
	}
}

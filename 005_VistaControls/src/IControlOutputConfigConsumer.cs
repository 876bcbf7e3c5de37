/*
 * An IControl told an output ID and its applied OutputConfig.
 */
using FenvoRix;

namespace Vista.Controls
{
	public interface IControlOutputConfigConsumer : IControl
	{
		void OnOutputConfigApplied(int outputID, OutputConfig oc);
	}
}

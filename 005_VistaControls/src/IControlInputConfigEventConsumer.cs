/*
 * An IControl told the layer ID whose input configuration was applied.
 */
namespace Vista.Controls
{
	public interface IControlInputConfigEventConsumer : IControl
	{
		void OnInputConfigApplied(int layerID);
	}
}

/*
 * An IControl that applies a given VisualOptions object.
 */
namespace Vista.Controls
{
	public interface IControlVisualOptionsConsumer : IControl
	{
		void ApplyVisualOptions(VisualOptions visualOptions);
	}
}

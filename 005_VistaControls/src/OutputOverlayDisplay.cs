/*
 * Output overlay shown not at all, behind layers or above layers.
 */
namespace Vista.Controls
{
	public enum OutputOverlayDisplay
	{
		None = 0,
		BehindLayers = 1,
		AboveLayers = 2
	}
}

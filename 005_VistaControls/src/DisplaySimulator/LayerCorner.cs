/*
 * Four layer corners plus None, numbered 0 to 4.
 */
namespace Vista.Controls.DisplaySimulator
{
	public enum LayerCorner
	{
		TopLeft = 0,
		BottomLeft = 1,
		TopRight = 2,
		BottomRight = 3,
		None = 4
	}
}

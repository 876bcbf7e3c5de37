/*
 * Two resize directions, up and down, numbered 0 and 1.
 */
namespace Vista.Controls.DisplaySimulator
{
	public enum ResizeDirection
	{
		Up = 0,
		Down = 1
	}
}

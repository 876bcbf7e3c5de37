/*
 * Four move directions: up, down, left and right.
 */
namespace Vista.Controls.DisplaySimulator
{
	public enum MoveDirection
	{
		Up = 0,
		Down = 1,
		Left = 2,
		Right = 3
	}
}

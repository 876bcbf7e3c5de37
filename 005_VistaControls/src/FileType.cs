/*
 * Five file kinds: project, image, shape, treatment and function key.
 */
namespace Vista.Controls
{
	public enum FileType
	{
		Project = 0,
		Image = 1,
		Shape = 2,
		Treatment = 3,
		FunctionKey = 4
	}
}

/*
 * Two property expansion modes, Multiple and Individual, numbered 0 and 1.
 */
namespace Vista.Controls
{
	public enum PropertiesExpansionMode
	{
		Multiple = 0,
		Individual = 1
	}
}

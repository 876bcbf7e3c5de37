/*
 * Two write modes: zero writes a single character, one writes the full display.
 */
namespace Vista.SystemManager
{
    public enum WriteMode
    {
        SingleCharacter = 0,
        FullDisplay = 1
    }
}

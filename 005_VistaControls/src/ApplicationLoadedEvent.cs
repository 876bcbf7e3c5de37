using Prism.Events;

namespace Vista.Controls
{
    /// <summary>
    /// Published once the client application has finished loading; panels that ignore edits
    /// while the application loads (the layer panel) subscribe to it.
    /// </summary>
    public class ApplicationLoadedEvent : PubSubEvent<object>
    {
    }
}

/*
 * Raises a PropertyInfoHandler event with an InfoBase argument, and does nothing when no handler
 * is attached.
 */
using System;

namespace Vista.Controls
{
    public static class PropertyInfoHandlerExtensions
    {
        public static void FireEvent(this PropertyInfoHandler Event, object sender, InfoBase infoBase)
        {
            var EventHandler = Event;
            if (EventHandler != null) EventHandler(sender, infoBase);
        }
    }
}

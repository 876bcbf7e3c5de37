using System;

namespace Vista.Controls.Extensions
{
    public static class EventHandlerExtensions
    {
        /// <summary>Raises the event when it has handlers.</summary>
        public static void FireEvent<T>(this EventHandler<T> handler, object sender, T e)
        {
            handler?.Invoke(sender, e);
        }
    }
}

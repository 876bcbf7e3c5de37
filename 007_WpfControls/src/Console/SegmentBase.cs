using System.Windows;
using System.Windows.Controls;

namespace WpfControls.Console
{
    /// <summary>
    /// Base of the console segment controls: a press or release of one of a segment's buttons
    /// bubbles up as the ButtonPressed routed event, which a container can also handle as an
    /// attached event for every segment inside it.
    /// </summary>
    public class SegmentBase : UserControl
    {
        public static readonly RoutedEvent ButtonPressedEvent = EventManager.RegisterRoutedEvent(
            "ButtonPressed", RoutingStrategy.Bubble, typeof(ButtonPressHandler), typeof(SegmentBase));

        public event ButtonPressHandler ButtonPressed
        {
            add { AddHandler(ButtonPressedEvent, value); }
            remove { RemoveHandler(ButtonPressedEvent, value); }
        }

        public static void AddButtonPressedHandler(DependencyObject element, ButtonPressHandler handler)
        {
            (element as UIElement)?.AddHandler(ButtonPressedEvent, handler);
        }

        public static void RemoveButtonPressedHandler(DependencyObject element, ButtonPressHandler handler)
        {
            (element as UIElement)?.RemoveHandler(ButtonPressedEvent, handler);
        }
    }
}

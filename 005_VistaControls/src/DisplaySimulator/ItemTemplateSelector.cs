/*
 * Chooses a DataTemplate by the container's DataContext type and looks it up by resource key from
 * the container's position in the resource tree. Outputs get a multi-output or single-output
 * template, depending on how many rectangles they hold.
 */
using System.Windows;
using System.Windows.Controls;

using Vista.SystemManager.Net.Bindable;

namespace Vista.Controls.DisplaySimulator
{
    public class ItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement elem = container as FrameworkElement;

            if (elem != null)
            {
                if (elem.DataContext is BindableDrawingPixelSpace)
                {
                    // TryFindResource returns null when the key is not found, and the cast yields
                    // null for a resource of another type, so no template is applied.
                    return elem.TryFindResource("PixelSpaceTemplate") as DataTemplate;
                }
                else if (elem.DataContext is BindableDrawingKeyFrame)
                {
                    return elem.TryFindResource("LayerTemplate") as DataTemplate;
                }
                else if (elem.DataContext is BindableDrawingOutput)
                {
                    BindableDrawingOutput output = (BindableDrawingOutput)elem.DataContext;

                    // Only an output with two or more rectangles gets the multi-output template;
                    // one rectangle or none uses the single-output template.
                    if (output.Rectangles.Count > 1)
                        return elem.TryFindResource("multiOutputTemplate") as DataTemplate;
                    else
                        return elem.TryFindResource("singleOutputTemplate") as DataTemplate;
                }
            }

            return null;
        }
    }
}

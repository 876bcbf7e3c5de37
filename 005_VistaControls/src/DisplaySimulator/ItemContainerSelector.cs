/*
 * Places Canvas item containers by binding Canvas.Left and Canvas.Top to the bound object's
 * rectangle. Pixel spaces bind to Rect, and key frames bind to LayerRect. The choice rests on the
 * container's DataContext, not on the item argument.
 */
using System.Windows;
using System.Windows.Controls;

using Vista.SystemManager.Net.Bindable;

namespace Vista.Controls.DisplaySimulator
{
    public class ItemContainerSelector : StyleSelector
    {
        /// <summary>
        /// Both styles are static, so they are created once on first use and then shared by every
        /// selector instance and every container.
        /// </summary>
        private static Style pixelSpaceStyle;
        private static Style drawingKeyFrameStyle;

        public override Style SelectStyle(object item, DependencyObject container)
        {
            FrameworkElement elem = container as FrameworkElement;

            if (elem != null)
            {
                if (elem.DataContext is BindableDrawingPixelSpace)
                {
                    if (pixelSpaceStyle == null)
                    {
                        pixelSpaceStyle = new Style();
                        // These bindings carry no source, so they resolve against the container's
                        // DataContext, which is the pixel space itself.
                        pixelSpaceStyle.Setters.Add(new Setter(Canvas.LeftProperty, new System.Windows.Data.Binding("Rect.X")));
                        pixelSpaceStyle.Setters.Add(new Setter(Canvas.TopProperty, new System.Windows.Data.Binding("Rect.Y")));
                    }

                    return pixelSpaceStyle;
                }
                else if (elem.DataContext is BindableDrawingKeyFrame)
                {
                    if (drawingKeyFrameStyle == null)
                    {
                        drawingKeyFrameStyle = new Style();
                        drawingKeyFrameStyle.Setters.Add(new Setter(Canvas.LeftProperty, new System.Windows.Data.Binding("LayerRect.X")));
                        drawingKeyFrameStyle.Setters.Add(new Setter(Canvas.TopProperty, new System.Windows.Data.Binding("LayerRect.Y")));
                    }

                    return drawingKeyFrameStyle;
                }
            }

            // Returning null for any other DataContext, or for a container that is not a
            // FrameworkElement, leaves the container with no style from this selector.
            return null;
        }
    }
}

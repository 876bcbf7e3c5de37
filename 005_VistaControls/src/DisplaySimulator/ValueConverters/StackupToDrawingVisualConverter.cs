using Vista.Drawing;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Vista.SystemManager.Net.Bindable;

using WpfMedia = System.Windows.Media;
using Windows = System.Windows;
using Sys = System;
using Vista.Drawing;
using FenvoRix;

namespace Vista.Controls.DisplaySimulator.ValueConverters
{
    /// <summary>Defines a converter that converts a stackup to a drawing visual.</summary>
    public class StackupToDrawingVisualConverter : IMultiValueConverter
    {
        /// <summary>Provides conversion between source and target parameters.</summary>
        /// <param name="values">The values to convert from.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The custom parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only values[0] is read, but three values are still required.
            if (values is null || values.Length < 3) return null;

            PixelSpaceStackup stackup = values[0] as PixelSpaceStackup;
            // The preview is always a fixed 100x10 box. Because these are constants, the
            // positivity checks below never fail.
            double displaySize = 100;
            double maxHeight = 10;
            if (stackup is null || displaySize <= 0 || maxHeight <= 0) return null;

            // An ID of -1 yields an empty image instead of null, so the bound element still has a
            // source.
            if (stackup.ID == -1)
            { // empty drawing visual
                WpfMedia.DrawingGroup drawingVisual = new WpfMedia.DrawingGroup();
                return new WpfMedia.DrawingImage(drawingVisual);
            } // end if

            // Only Normal bus pixel spaces shape the outline.
            System.Collections.Generic.IEnumerable<System.Drawing.Rectangle> rects = stackup.PixelSpaces.Where(ps => ps.SourceObject.IsProgram).Select(ps => ps.Rect);

            System.Drawing.Rectangle outerRect = RectUtils.GetOutsideRect(rects);

            // The image size runs from the origin to the outer right and bottom edges, so space at
            // the top-left is kept.
            Sys.Windows.Size imageSize = new Sys.Windows.Size(outerRect.Right, outerRect.Bottom);
            Sys.Windows.Size viewSize = new Sys.Windows.Size(displaySize, maxHeight);

            double viewAspect = viewSize.Width / viewSize.Height;
            double imageAspect = imageSize.Width / imageSize.Height;
            double scaleFactor;
            // Whichever axis is the tighter one sets the scale, which preserves the aspect ratio.
            // For example, a 3840x1080 wall against 100x10 uses 10/1080.
            if (imageAspect > viewAspect)
            {
                scaleFactor = viewSize.Width / imageSize.Width;
            }
            else
            {
                scaleFactor = viewSize.Height / imageSize.Height;
            } // end if..else

            WpfMedia.DrawingGroup drawing = new WpfMedia.DrawingGroup();
            WpfMedia.DrawingContext dc = drawing.Open();
            // The pen follows the current theme's text color, so the outline matches the theme.
            WpfMedia.Pen borderPen = new WpfMedia.Pen(Themes.BindableXPCurrentTheme.TextColor, 0.5);
            foreach (BindableDrawingPixelSpace pixelSpace in stackup.PixelSpaces.Where(p => p.SourceObject.IsProgram))
            {
                Windows.Rect pixelSpaceViewRect = new Windows.Rect
                {
                    X = pixelSpace.Rect.X * scaleFactor,
                    Y = pixelSpace.Rect.Y * scaleFactor,
                    Width = pixelSpace.Rect.Width * scaleFactor,
                    Height = pixelSpace.Rect.Height * scaleFactor
                }; // end new
                dc.DrawRectangle(null, borderPen, pixelSpaceViewRect);
            } // end foreach
            // The drawing context must be closed before the DrawingGroup's content is committed.
            dc.Close();
            return new WpfMedia.DrawingImage(drawing);
        } // end method

        /// <summary>Provides conversion between source and target parameters.</summary>
        /// <param name="value">The value to convert from.</param>
        /// <param name="targetTypes">The target type.</param>
        /// <param name="parameter">The custom parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        } // end method
    } // end class
} // end namespace

using System;
using System.Windows;
using System.Windows.Data;

using Vista.Diagnostics;

namespace Vista.Controls.DisplaySimulator.ValueConverters
{
    /// <summary>
    /// Defines a value converter that converts key frame zoom pan to a thickness.
    /// </summary>
    public class KeyFrameZoomPanToMarginConverter : IMultiValueConverter
    {
        /// <summary>
        /// Provides conversion between source and target parameters.
        /// </summary>
        /// <param name="values">The values to convert from.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The custom parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Eleven values are read by position, and every cast is an unboxing cast. A value
            // boxed as a different numeric type, such as an int where a double is expected, throws
            // and is caught below.
            if (values is null || values.Length < 11)
            {
                return null;
            }
            else
            {
                try
                {
                    double windowWidth = (double)values[0];
                    double windowHeight = (double)values[1];
                    int xOff = (int)values[2];
                    int yOff = (int)values[3];
                    float pan = (float)values[4];
                    float panLeft = (float)values[5];
                    float panRight = (float)values[6];
                    float panUp = (float)values[7];
                    float panDown = (float)values[8];
                    int rectWidth = (int)values[9];
                    int rectHeight = (int)values[10];

                    // Margins are fractions of the rect: left and top measure from 0, while right
                    // and bottom are edge positions measured from 1.
                    double rectMarginLeft = 0D;
                    double rectMarginRight = 1D;
                    double rectMarginTop = 0D;
                    double rectMarginBottom = 1D;

                    // With no zoom and no offset, the pan values are applied directly as edge
                    // fractions.
                    if ((pan <= 1.0F && xOff == 0 && yOff == 0))
                    {
                        rectMarginTop += panUp;
                        rectMarginBottom -= panDown;
                        rectMarginLeft += panLeft;
                        rectMarginRight -= panRight;
                    }
                    else
                    {
                        if (pan < 1.0F) pan = 1.0F;
                        // The "* rectWidth / rectWidth" factor cancels out, so this equals 1 -
                        // 1/pan. For example, pan 2 gives 0.5, so 0.25 is trimmed from each side
                        // and the view centers on the middle half.
                        float offHalf = 1F - (1F / pan) * rectWidth / rectWidth;
                        rectMarginLeft += offHalf / 2;
                        rectMarginRight -= offHalf / 2;
                        rectMarginTop += offHalf / 2;
                        rectMarginBottom -= offHalf / 2;

                        // The offset is skipped entirely when the width is zero, which avoids
                        // dividing by zero. rectHeight is not guarded the same way.
                        if (rectWidth > 0)
                        {
                            float offUnitX = xOff / ((float)rectWidth);
                            rectMarginLeft += offUnitX;
                            rectMarginRight += offUnitX;
                            // The window slides back inside 0..1 while keeping its size. For
                            // example, left -0.1 and right 0.4 become 0 and 0.5.
                            if (rectMarginLeft < 0D)
                            {
                                rectMarginRight -= rectMarginLeft;
                                rectMarginLeft = 0D;
                            }
                            else if (rectMarginRight > 1.0D)
                            {
                                rectMarginLeft -= rectMarginRight - 1.0D;
                                rectMarginRight = 1.0d;
                            } // end if

                            float offUnitY = yOff / ((float)rectHeight);
                            rectMarginTop += offUnitY;
                            rectMarginBottom += offUnitY;
                            if (rectMarginTop < 0D)
                            {
                                rectMarginBottom -= rectMarginTop;
                                rectMarginTop = 0D;
                            }
                            else if (rectMarginBottom > 1.0D)
                            {
                                rectMarginTop -= rectMarginBottom - 1.0D;
                                rectMarginBottom = 1.0D;
                            } // end if
                        } // end if

                        // After zooming, pan fractions are scaled by 1/pan so they act within the
                        // zoomed window.
                        rectMarginTop += panUp * (1 / pan);
                        rectMarginBottom -= panDown * (1 / pan);
                        rectMarginLeft += panLeft * (1 / pan);
                        rectMarginRight -= panRight * (1 / pan);
                    } // end if..else

                    // A final clamp keeps every edge within 0..1 even when pan values overshoot.
                    if (rectMarginLeft > 1) rectMarginLeft = 1; if (rectMarginLeft < 0) rectMarginLeft = 0;
                    if (rectMarginRight > 1) rectMarginRight = 1; if (rectMarginRight < 0) rectMarginRight = 0;
                    if (rectMarginTop > 1) rectMarginTop = 1; if (rectMarginTop < 0) rectMarginTop = 0;
                    if (rectMarginBottom > 1) rectMarginBottom = 1; if (rectMarginBottom < 0) rectMarginBottom = 0;

                    // The content is enlarged so that the visible fraction fills the window. For
                    // example, with left 0.25 and right 0.75 on a 100 px window, the total width
                    // is 200 and the left margin is -50.
                    double totalWidth = windowWidth / (rectMarginRight - rectMarginLeft);
                    double totalHeight = windowHeight / (rectMarginBottom - rectMarginTop);

                    Thickness retVal = new Thickness
                    {
                        Left = 0.0D - ((totalWidth) * (rectMarginLeft)),
                        Right = 0.0D - ((totalWidth) * (1 - rectMarginRight)),
                        Top = 0.0D - ((totalHeight) * (rectMarginTop)),
                        Bottom = 0.0D - ((totalHeight) * (1 - rectMarginBottom))
                    };

                    return retVal;

                } // end try
                catch (Exception ex)
                {
                    // Failures are logged and return null rather than bubbling out of the binding.
                    TraceQueue.Warn(this, "Exception generating keyframe zoom/pan: " + ex.Message);
                    return null;
                } // end try..catch
            } // end if..else
        } // end method

        /// <summary>
        /// Provides conversion between source and target parameters.
        /// </summary>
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

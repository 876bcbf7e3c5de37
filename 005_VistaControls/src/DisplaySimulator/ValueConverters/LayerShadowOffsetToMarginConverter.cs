using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Vista.Drawing;

namespace Vista.Controls.DisplaySimulator.ValueConverters {
    /// <summary>
    /// Determines the size of 4 borders that should be added for converting a layer actual offset into
    /// a WPF Margin which takes into account the shadow size.  The layer border shadow actual offset with shadow size
    /// added will overhang the destination edge, so we must add some margin to avoid this.
    /// </summary>
    public class LayerShadowOffsetToMarginConverter : System.Windows.Data.IMultiValueConverter {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Needs exactly this order: margin, left offset, top offset, shadow generator. The
            // offsets must arrive as boxed ints; a double fails the check and the method returns
            // null.
            if (values == null || values.Length < 4 || !(values[0] is Thickness) || !(values[1] is int) || !(values[2] is int) || !(values[3] is BindableBorderShadowGenerator)) return null;
            Thickness originalMargin = (Thickness)values[0];
            double adjustedLeftActualOffset = (int)values[1];
            double adjustedTopActualOffset = (int)values[2];
            BindableBorderShadowGenerator layerShadowGenerator = (BindableBorderShadowGenerator)values[3];
            //Check for a null shadow 
            if (layerShadowGenerator == null || layerShadowGenerator.GeneratedBorderShadow == null) return null;
            //Find the width/height of original source image plus shadow plus original margin.  We use this to find percentage of the full image that is represented by the adjusted offset.
            double totalWidth = layerShadowGenerator.GeneratedBorderShadow.Width + Math.Min(0, originalMargin.Left) - Math.Max(0, originalMargin.Right);
            // Width counts only a negative left margin and a positive right margin. For example,
            // shadow width 200, Left -10 and Right 10 give 180, and an offset of 45 gives 0.25. A
            // total of 0 gives an infinite or NaN ratio.
            double adjustedLeftActualOffsetPercent = adjustedLeftActualOffset / totalWidth;
            double totalHeight = layerShadowGenerator.GeneratedBorderShadow.Height + Math.Min(0, originalMargin.Top) - Math.Max(0, originalMargin.Bottom);
            double adjustedTopActualOffsetPercent = adjustedTopActualOffset / totalHeight;
            //Create needed margins
            Thickness adjustedOriginalMargin = new Thickness() {
                Top = Math.Min(0, originalMargin.Top * adjustedTopActualOffsetPercent),
                Left = Math.Min(0, originalMargin.Left * adjustedLeftActualOffsetPercent),
                Right = Math.Min(0, -1 * originalMargin.Right * adjustedLeftActualOffsetPercent),
                Bottom = Math.Min(0, -1 * originalMargin.Bottom * adjustedTopActualOffsetPercent)
            };
            // Each side is scaled by its ratio and kept only if it ends up negative. So only a
            // negative Left/Top or a positive Right/Bottom survives: Right 10 at 0.25 gives -2.5,
            // while Left 8 gives 0.
            return adjustedOriginalMargin;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    }
}

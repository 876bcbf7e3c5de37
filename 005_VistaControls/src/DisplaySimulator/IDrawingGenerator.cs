/*
 * Produces drawing data, a WPF element or GDI+ bitmaps from drawing settings; its Size and Point
 * parameters are System.Windows types.
 */
using System.Windows;

namespace Vista.Controls.DisplaySimulator
{
	public interface IDrawingGenerator
	{
		CDS.Drawing.DrawingData GenerateData(DrawingSettings settings);

		UIElement GenerateVisual(DrawingSettings settings, Size viewSize);

		System.Drawing.Bitmap GenerateBitmap(DrawingSettings settings);

		System.Drawing.Bitmap GenerateBitmap(DrawingSettings settings, Size minimumSize, Point offset);
	}
}

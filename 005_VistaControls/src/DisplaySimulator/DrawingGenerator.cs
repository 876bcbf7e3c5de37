using System;
using System.Threading.Tasks;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Vista.SystemManager;
using CDSDrawing = CDS.Drawing;
using DrawingHelper = CDS.Drawing.Extensions.DrawingHelper;
using WriteableBitmap = System.Windows.Media.Imaging.WriteableBitmap;

using DrawingData = CDS.Drawing.DrawingData;
using Point = CDS.Drawing.Point;
using Size = CDS.Drawing.Size;
using SizeI = CDS.Drawing.SizeI;
using Rectangle = CDS.Drawing.Rectangle;
using Bitmap = System.Drawing.Bitmap;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using WPFImage = System.Windows.Controls.Image;
using Path = System.Windows.Shapes.Path;
using Stretch = CDS.Drawing.Stretch;

namespace Vista.Controls.DisplaySimulator;

public class DrawingGenerator : IDrawingGenerator
{
	/// <summary>
	/// Alpha of 127 out of 255, just below half. It matches the 0..127 alpha range that
	/// SetAlphaTopBit leaves when the top bit is cleared.
	/// </summary>
	private const double HardwareOpacity = 127.0/255.0;

	public DrawingData GenerateData(DrawingSettings settings)
	{
		// First we generate the borderbounds and contentbounds, based on the settings

		DrawingData initialData = GenerateBorderAndContentData(settings);

		Rectangle sourceBounds = initialData.SourceBounds;
		Rectangle borderBounds = initialData.BorderBounds;
		Rectangle contentBounds = initialData.ContentBounds;

		Size totalSize = initialData.TotalSize;
		bool exceedsMaxSize = initialData.ExceededMaxSize;

		Rectangle shadowBounds = Rectangle.Empty;

		if(settings.ShadowIsEnabled && !exceedsMaxSize) {

			Point offset = settings.ShadowOffset;
			int depth = settings.ShadowSize;

			shadowBounds = GetShadowBounds(new Point(borderBounds.X + offset.X, borderBounds.Y + offset.Y), initialData.BorderBounds.Size, settings.ShadowSize);
			totalSize = Rectangle.Union(new Rectangle(initialData.TotalSize), shadowBounds).Size;


			// If it exceeds the max width or height first, we shorten the blur
			// If that doesn't help, or if the shadow size is 0, we start limiting the offset
			// If the offset is now also 0, we just give up

			while((offset.X != 0 || offset.Y != 0 || depth > 0) && (settings.MaximumSize.Width > 0 && totalSize.Width > settings.MaximumSize.Width || settings.MaximumSize.Height > 0 && totalSize.Height > settings.MaximumSize.Height || settings.MaximumPixels > 0 && totalSize.Width * totalSize.Height > settings.MaximumPixels)) {

				if(depth > 0)
					depth--;
				else {

					if(offset.X != 0)
						if(offset.X > 0)
							offset.X--;
						else
							offset.X++;

					if(offset.Y != 0)
						if(offset.Y > 0)
							offset.Y--;
						else
							offset.Y++;
				}

				// Once depth and offset are both zero, the shadow adds nothing, so it is disabled
				// and the size falls back to the size without a shadow.
				if (offset.X != 0 || offset.Y != 0 || depth > 0) {
					shadowBounds = GetShadowBounds(new Point(borderBounds.X + offset.X, borderBounds.Y + offset.Y), borderBounds.Size, depth);
					totalSize = Rectangle.Union(new Rectangle(initialData.TotalSize), shadowBounds).Size;
				}
				else {
					settings.ShadowIsEnabled = false;
					shadowBounds = Rectangle.Empty;
					totalSize = initialData.TotalSize;
				}

				// Reaching this line means the requested shadow had to shrink, so the caller
				// learns that the output was limited.
				exceedsMaxSize = true;
			}

			// The settings get the reduced depth and offset so that later drawing uses the shadow
			// that actually fits.
			if(settings.ShadowIsEnabled) {

				settings.ShadowSize = depth;
				settings.ShadowOffset = offset;

				// If there is a negative X or Y, move the source, border and contentbounds
				if(shadowBounds != borderBounds) {

					// A negative shadow origin would fall outside the bitmap. Every other
					// rectangle is shifted right or down by that amount so the shadow starts at 0.
					if(shadowBounds.X < 0) {
						sourceBounds.X -= shadowBounds.X;
						borderBounds.X -= shadowBounds.X;
						contentBounds.X -= shadowBounds.X;
					}

					if(shadowBounds.Y < 0) {
						sourceBounds.Y -= shadowBounds.Y;
						borderBounds.Y -= shadowBounds.Y;
						contentBounds.Y -= shadowBounds.Y;
					}
				}
			}
		}
		else
			settings.ShadowIsEnabled = false;


		Rectangle textBounds = GetTextBounds(settings, borderBounds, contentBounds).ToCDSRectangle();

		// The text can sit above the border, where Y is negative, or below its bottom. Either way
		// the output must grow, or else the text has to move inside the content.
		if(textBounds != Rectangle.Empty && (textBounds.Y < 0 || textBounds.Bottom > borderBounds.Bottom)) {
		// Oops, possibly no room for our text

			// We try to make the test fit by extending the  bounds with the textbounds

			System.Windows.Size newSize = Rect.Union(new Rect(totalSize.ToMediaSize()), textBounds.ToMediaRect()).Size;

			// Checks whether the size grown for the text still fits the limits. If the height
			// would be cut, the text is moved inside the content instead.
			SizeI resolutionForNewSize = DrawingHelper.DownscaleToMaximumSize((int) newSize.Width, (int) newSize.Height, (int) settings.MaximumSize.Width, (int) settings.MaximumSize.Height, settings.MaximumPixels, clampToDivisiblePixels: true);

			// Alternatively, we could decide the text doesn't fit and we just remove it

			if(resolutionForNewSize.Height < newSize.Height) {
				// With TextLocation set to None, the text is placed inside the content bounds, so
				// it no longer adds to the output size.
				settings.TextLocation = CDSDrawing.Side.None;
				textBounds = GetTextBounds(settings, borderBounds, contentBounds).ToCDSRectangle();
				exceedsMaxSize = true;
			}
			else {
				totalSize = newSize.ToCDSSize();

				// Text above the border makes everything shift down by the same amount, so the
				// text starts at Y = 0.
				if(textBounds.Y < 0) {
					double offset = Math.Abs(textBounds.Y);
					textBounds.Y = 0;
					sourceBounds.Y += offset;
					contentBounds.Y += offset;
					borderBounds.Y += offset;
					if(shadowBounds != Rectangle.Empty)
						shadowBounds.Y += offset;
				}
			}
		}

		// Determine new output size

		int horizontalPartition = (int) settings.DivisibleBy.Width;
		int verticalPartition = (int) settings.DivisibleBy.Height;

		// Rounds down to a multiple of the divisor. For example, a width of 1925 with a divisor of
		// 8 becomes 1920. A divisor of 0 or 1 means no rounding.
		if(horizontalPartition > 1)
			if((int) (totalSize.Width) % horizontalPartition != 0)
				totalSize.Width = (int) totalSize.Width / horizontalPartition * horizontalPartition; // Round down to horizontalpartition

		if(verticalPartition > 1)
			if((int) (totalSize.Height) % verticalPartition != 0)
				totalSize.Height = (int) totalSize.Height / verticalPartition * verticalPartition; // Round down to verticalpartition

		SizeI resolution = DrawingHelper.DownscaleToMaximumSize((int) totalSize.Width, (int) totalSize.Height, (int) settings.MaximumSize.Width, (int) settings.MaximumSize.Height, settings.MaximumPixels, clampToDivisiblePixels: true);

		// When the output is cut narrower, the drawing shifts left by at most its own X, so it
		// never moves past 0. The source bounds are left unchanged.
		if(resolution.Width < totalSize.Width) {
			double offset = Math.Min(borderBounds.X, totalSize.Width - resolution.Width);
			contentBounds.X -= offset;
			borderBounds.X -= offset;
			totalSize.Width = resolution.Width;
			exceedsMaxSize = true;
		}

		if(resolution.Height < totalSize.Height) {

			double offset = Math.Min(borderBounds.Y, totalSize.Height - resolution.Height);
			contentBounds.Y -= offset;
			borderBounds.Y -= offset;
			totalSize.Height = resolution.Height;
			exceedsMaxSize = true;
		}

		return new DrawingData(totalSize, sourceBounds, borderBounds, contentBounds, shadowBounds, textBounds, exceedsMaxSize);
	}

	public UIElement GenerateVisual(DrawingSettings settings, System.Windows.Size viewSize)
	{
		DrawingData data = GenerateBorderAndContentData(settings);

		DrawingBrush drawingBrush = GenerateDrawingBrush(settings);

		Path borderPath = CreatePath(viewSize, drawingBrush);

		if(settings.ShadowIsEnabled) {

			Brush shadowBrush = GenerateShadowBrush(settings, settings.Stretch == Stretch.None ? System.Windows.Media.Stretch.Fill : System.Windows.Media.Stretch.Uniform);
			Path shadowPath = CreatePath(viewSize, shadowBrush);

			// Half the softness is added to the offset to match the inset that
			// GetDrawingShadowBounds applies on the bitmap path.
			double halfSoftness = Math.Round(settings.ShadowSoftness * 0.5);
			TranslateTransform translate = new(settings.ShadowOffset.X + halfSoftness, settings.ShadowOffset.Y + halfSoftness);

			if(settings.ShadowSize > 0) {

				// Scales the shadow so its width becomes border width plus ShadowSize minus
				// softness. For example, with width 100, size 10 and softness 4, the factor is
				// 106/100 = 1.06.
				double factorX = (data.BorderBounds.Width + settings.ShadowSize - settings.ShadowSoftness) / data.BorderBounds.Width;
				double factorY = (data.BorderBounds.Height + settings.ShadowSize - settings.ShadowSoftness) / data.BorderBounds.Height;

				TransformGroup transformGroup = new();
				transformGroup.Children.Add(new ScaleTransform(factorX, factorY));
				transformGroup.Children.Add(translate);

				shadowPath.RenderTransform = transformGroup;
			}
			else
				shadowPath.RenderTransform = translate;

			shadowPath.Effect = new BlurEffect { KernelType = KernelType.Gaussian, Radius = settings.ShadowSoftness, RenderingBias = RenderingBias.Performance };

			Grid grid = new();
			grid.Children.Add(shadowPath);
			grid.Children.Add(borderPath);

			return grid;
		}
		else
			return borderPath;
	}

	public Bitmap GenerateBitmap(DrawingSettings settings) => GenerateBitmap(settings, System.Windows.Size.Empty, new System.Windows.Point());

	public Bitmap GenerateBitmap(DrawingSettings settings, System.Windows.Size minimumSize, System.Windows.Point offset)
	{
		DrawingData data = GenerateData(settings);

		// The shadow and the border are both drawn in total-size space, starting at the origin.
		Rect totalBounds = new(data.TotalSize.ToMediaSize());

		DrawingVisual drawingVisual = new();
		DrawingContext drawingContext = drawingVisual.RenderOpen();
	
		// Draw background if the backgroundbrush isn't null

		if(settings.BackgroundBrush != null)
			drawingContext.DrawRectangle(settings.BackgroundBrush, null, totalBounds);

		// Draw the shadow

		if(settings.ShadowIsEnabled) {

			// Create a clip geometry for the shadow

			(Geometry borderGeometry, Geometry contentGeometry) = GetGeometries(settings, data);
			CombinedGeometry unionGeometry = new(GeometryCombineMode.Union, borderGeometry, contentGeometry);

			// The shape is fitted to the border bounds, so the clip covers exactly the area where
			// the border and content are drawn.
			Transform(unionGeometry, data.BorderBounds.ToMediaRect());

			// We need a clip that clips the border, but not the area outside of the image.
			// So we first clip the whole image region, then exclude the border area
			// This clip method enabled us to maintain a sharp edge on the top left corner

			CombinedGeometry clipGeometry = new(GeometryCombineMode.Xor, unionGeometry, new RectangleGeometry(totalBounds));

			drawingContext.PushClip(clipGeometry);

			// Generate the opaque shadow and offset it based on the gsquality if the shadow image is normal

			Brush shadowBrush = GenerateShadowBrush(settings, System.Windows.Media.Stretch.None);
			BitmapSource shadowImage = GenerateShadow(settings, data, shadowBrush);

			// With hardware opacity, the shadow alpha is halved into 0..127.
			if(settings.UseHardwareOpacity)
				shadowImage = SetAlphaTopBit(shadowImage, false);

			drawingContext.DrawImage(shadowImage, totalBounds);

			drawingContext.Pop();	// End clip
		}

		// Draw the border and/or contentbrush

		DrawingBrush drawingBrush = GenerateDrawingBrush(settings);

		// The totalbounds may exceed the rect if a text is present, so we need to combine

		Rect drawingRect = data.TextBounds == CDSDrawing.Rectangle.Empty
			? data.BorderBounds.ToMediaRect()
			: Rect.Union(data.BorderBounds.ToMediaRect(), data.TextBounds.ToMediaRect());

		drawingContext.DrawRectangle(drawingBrush, null, drawingRect);
		drawingContext.Close();

		// Render the drawing content to a bitmap.

		BitmapSource bitmap = Render(drawingVisual, data.TotalSize);

		// The bitmap is at least minimumSize. The rendered image is copied in at the given offset,
		// and whatever falls outside the bitmap is dropped.
		Bitmap bmp = new(
			Math.Max(bitmap.PixelWidth, (int) minimumSize.Width),
			Math.Max(bitmap.PixelHeight, (int) minimumSize.Height),
			PixelFormat.Format32bppPArgb);

		System.Drawing.Rectangle targetRect = System.Drawing.Rectangle.Intersect(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), new System.Drawing.Rectangle(new System.Drawing.Point((int) offset.X, (int) offset.Y), new System.Drawing.Size(bitmap.PixelWidth, bitmap.PixelHeight)));

		BitmapData targetImageData = bmp.LockBits(targetRect, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);

		// Draw the bitmap onto our image

		CDSDrawing.Rectangle copyRegion = new(targetRect.X - (int) offset.X, targetRect.Y - (int) offset.Y, targetRect.Width, targetRect.Height);
		bitmap.CopyPixels(copyRegion.ToMediaInt32Rect(), targetImageData.Scan0, targetImageData.Height * targetImageData.Stride, targetImageData.Stride);

		// Done

		bmp.UnlockBits(targetImageData);

		return bmp;
	}

	private Path CreatePath(System.Windows.Size size, Brush fill)
	{
		Path path = new();
		path.Data = new RectangleGeometry(new Rect(size));
		path.Fill = fill;
		return path;
	}

	private BitmapSource GenerateShadow(DrawingSettings settings, CDSDrawing.DrawingData data, Brush brush)
	{
		Path viewPath = CreatePath(data.ShadowBounds.Size.ToMediaSize(), brush);
		// Negative coordinates are clamped to 0, because GenerateData has already moved the other
		// rectangles so the shadow starts at 0.
		viewPath.RenderTransform = new TranslateTransform(Math.Max(data.ShadowBounds.X, 0), Math.Max(data.ShadowBounds.Y, 0));
		viewPath.Effect = new BlurEffect { KernelType = KernelType.Gaussian, Radius = settings.ShadowSoftness, RenderingBias = RenderingBias.Performance };

		Rect bounds = new(data.TotalSize.ToMediaSize());

		Grid grid = new();
		grid.Children.Add(viewPath);
		grid.Measure(bounds.Size);
		grid.Arrange(bounds);

		return Render(grid, bounds.Size.ToCDSSize());
	}

	private BitmapSource GenerateSoftnessMask(DrawingSettings settings, DrawingData data)
	{
		Geometry geometry = GetGeometries(settings, data).contentGeometry;
		Path viewPath = new();
		viewPath.Data = geometry;
		viewPath.Fill = Brushes.Black;
		viewPath.Effect = new BlurEffect { KernelType = KernelType.Gaussian, Radius = settings.Softness, RenderingBias = RenderingBias.Performance };

		Rect bounds = new(data.TotalSize.ToMediaSize());

		Grid grid = new();
		grid.Children.Add(viewPath);
		grid.Measure(bounds.Size);
		grid.Arrange(bounds);

		BitmapSource image = Render(grid, bounds.Size.ToCDSSize());

		// With hardware opacity, the mask alpha is moved into 128..255.
		if(settings.UseHardwareOpacity)
			return SetAlphaTopBit(image, true);
		else
			return image;
	}

	private unsafe BitmapSource SetAlphaTopBit(BitmapSource bitmap, bool high)
	{
		WriteableBitmap pixelBitmap = new(bitmap);
		pixelBitmap.Lock();

		int yPixels = bitmap.PixelHeight;
		int stride = pixelBitmap.BackBufferStride;

		unsafe {
			byte* pixelBuffer = (byte*)pixelBitmap.BackBuffer;

			if(high)
				Parallel.For(0, yPixels, y =>
				{
					byte* currentLine = pixelBuffer + y * stride;

					// Starts at byte 3 because in the 32-bit BGRA layout the alpha byte is the
					// fourth of each pixel. The loop runs to the full stride, so any padding bytes
					// at the end of a row are touched as well.
					for(int i = 3; i < stride; i += 4)
						currentLine[i] = (byte)((currentLine[i] >> 1) | 128);
				});
			else
				Parallel.For(0, yPixels, y =>
				{
					byte* currentLine = pixelBuffer + y * stride;

					for(int i = 3; i < stride; i += 4)
						currentLine[i] = (byte)((currentLine[i] >> 1) & 127);
				});
		}

		pixelBitmap.AddDirtyRect(new Int32Rect(0, 0, pixelBitmap.PixelWidth, pixelBitmap.PixelHeight));
		pixelBitmap.Unlock();

		return pixelBitmap;
	}

	private unsafe BitmapSource InvertAlpha(BitmapSource bitmap)
	{
		WriteableBitmap pixelBitmap = new(bitmap);
		pixelBitmap.Lock();

		unsafe
		{
			int yPixels = bitmap.PixelHeight;
			int stride = pixelBitmap.BackBufferStride;
			byte* pixelBuffer = (byte*)pixelBitmap.BackBuffer;

			Parallel.For(0, yPixels, y =>
			{
				byte* currentLine = pixelBuffer + (y * stride);

				for(int i = 3; i < stride; i += 4) {
					currentLine[i] = (byte) ~currentLine[i];
				}
			});
		}

		pixelBitmap.Unlock();

		return pixelBitmap;
	}

	private BitmapSource Render(System.Windows.Media.Visual visual, Size size)
	{
		// Sizes are rounded to whole pixels at 96 DPI, so one unit equals one pixel.
		RenderTargetBitmap target = new(Convert.ToInt32(size.Width), Convert.ToInt32(size.Height), 96, 96, PixelFormats.Pbgra32);

		target.Render(visual);

		return target;
	}

	private DrawingData GenerateBorderAndContentData(DrawingSettings settings)
	{
		// First we try to shring the border thickness if needed.
		// The thickness can't be larger than the screen, but due to the border grow mode, it could be even less thick.

		bool exceedsMaxSize = AdjustBorderThickness(settings);

		// Start with the filled contentbounds or the drawing's size


		Rectangle sourceBounds = new(settings.Size);	//The actual size of the display output

		Rectangle contentBounds = sourceBounds;

		System.Windows.Size shapeSize = new();

		// Content bounds only fit an aspect ratio when a shape is present and stretching is on.
		// Otherwise the content fills the whole source size.
		if(settings.Stretch != Stretch.None && settings.Shape?.Bounds.Size is {} boundsSize) {

			shapeSize = boundsSize;

			// Next we calculate the contentbounds, based on the stretching
			// If the stretch is None, stretchaspectratio is ignored.
			// If the stretch is uniform, we apply the aspect ratio by shrinking the contentbounds area.
			// If the stretch fill uniform, this means the area is first shrunk to the fill aspect ratio and then further shrunk to the stretch aspect ratio.

			double aspectRatio = settings.Stretch == Stretch.Fill ? settings.StretchAspectRatio : shapeSize.Width / shapeSize.Height;

			if(settings.StretchAspectRatioScale > 0)
				aspectRatio *= settings.StretchAspectRatioScale;

			// A ratio of zero or less leaves the content at the full size.
			if(aspectRatio > 0) {

				// To ensure the borderbounds are at a proper location we must know the actual bounds of the border. But at this point we don't know the borderthickness,
				// since we don't know what part of the border is going to be drawn. We don't know whether it will be drawn to the inside, outside or to both sides.
				// We also can't just resize the image after applying the border thickness because at that point the contentbounds begin to deform due to the aspectratio.
				// After clipping the border, we don't know where to center our contentbounds.

				// This is why we first set the contentbounds by using the aspect ratio. This whole method only handles the contentbounds. Later, we modify the content bounds based
				// on the kind of border, and also correct for negative values and clips.

				// To successfully do this
				// 1. Find longest side
				// 2. Find smallest side, center it
				// 3. Align border bounds

				if(aspectRatio < contentBounds.Width / contentBounds.Height) {
					contentBounds.Width = contentBounds.Height * aspectRatio;				// Shrink width
					contentBounds.X = (settings.Size.Width - contentBounds.Width) / 2;		// Center X
				}
				else {
					contentBounds.Height = contentBounds.Width / aspectRatio;				// Shrink height
					contentBounds.Y = (settings.Size.Height - contentBounds.Height) / 2;	// Center Y
				}
			}
		}

		Rectangle borderBounds = contentBounds; // Controls the area that the mask is drawn to. This varies when the border grows.

		// We set the content bounds as a placeholder above, but we can do that more accurately now after calculatin the border size.
		// The aspectratio and row/column span should have no affect on the finally resulting size of the output.

		if(settings.BorderThickness > 0) {

			switch(settings.BorderGrowingMode) {

				// No growing

				case CDSDrawing.Side.None:
					// With no growing, the border eats into the content and the total size stays
					// the same.
					contentBounds.Inflate(settings.BorderThickness * -1, settings.BorderThickness * -1);
					sourceBounds.Inflate(settings.BorderThickness * -1, settings.BorderThickness * -1);
					break;

				// Growing used (maximumsize is in use)

				case CDSDrawing.Side.External:
					// With external growing, the border lies wholly outside, adding its thickness
					// on each side.
					borderBounds.Inflate(settings.BorderThickness, settings.BorderThickness);
					break;

				// Half?

				case CDSDrawing.Side.Internal:
					// With internal growing, the border is split: half falls inside the content
					// and half extends outward. With odd thicknesses, integer division drops one
					// pixel.
					int half = settings.BorderThickness / 2;
					contentBounds.Inflate(half * -1, half * -1);
					sourceBounds.Inflate(half * -1, half * -1);
					borderBounds.Inflate(half, half);
					break;
			}


			// In case we are change the content bounds because of the border, we need to make sure we didn't calculate negatives
			// We can start from 0 because the original borderbounds were at (0,0) 

			if(borderBounds.X < 0) {	
				double offset = Math.Abs(borderBounds.X);
				borderBounds.X = 0;
				contentBounds.X += offset;
				sourceBounds.X += offset;
			}

			if(borderBounds.Y < 0) {
				double offset = Math.Abs(borderBounds.Y);
				borderBounds.Y = 0;
				contentBounds.Y += offset;
				sourceBounds.Y += offset;
			}
		}

		// We also must also correct in the total size for images that have been shrinked
		// Design choice: We would also like our region to remain the same size, so no trimming of content/border and the source remains the same

		// This is just the total size of the rects, not taking intersections into account yet

		Size totalSize = new(Math.Max(borderBounds.Right, settings.Size.Width), Math.Max(borderBounds.Bottom, settings.Size.Height));

		// We also store the content bounds in the structure, so we don't recalculate it later

		return new DrawingData(totalSize, sourceBounds, borderBounds, contentBounds, Rectangle.Empty, Rectangle.Empty, exceedsMaxSize);
	}

	// Based on the maximum size and borderthickness, lowers the border when needed.

	private bool AdjustBorderThickness(DrawingSettings settings)
	{
		bool isModified = false;

		if((settings.MaximumSize.Width > 0 || settings.MaximumSize.Height > 0 || settings.MaximumPixels > 0) && settings.BorderThickness > 0 && settings.BorderGrowingMode != CDSDrawing.Side.None) {

			// External growing adds thickness on both sides, so it is doubled. Internal growing
			// adds half on each side, which comes to the full thickness once.
			int horMultiplier = settings.BorderGrowingMode == CDSDrawing.Side.External ? 2 : 1;
			int verMultiplier = horMultiplier; // Not sure what this was meant for, but its the same

			double newWidth = settings.Size.Width + settings.BorderThickness * horMultiplier;
			double newHeight = settings.Size.Height + settings.BorderThickness * verMultiplier;

			// Check max width and adapt border thickness
			// Due to the multipliers it's possible for width and height to go below 0, which obviously needs to be correct. Math.Max(0, ...)

			if(settings.MaximumSize.Width > 0 && newWidth > settings.MaximumSize.Width) {
				// Gives the largest thickness that fits. For example, a maximum of 2000, a width
				// of 1920 and the external multiplier of 2 gives 40. Values below zero are clamped
				// to 0.
				settings.BorderThickness = (int) Math.Max(0, ((settings.MaximumSize.Width - settings.Size.Width) / horMultiplier));
				isModified = true;
			}

			if(settings.MaximumSize.Height > 0 && newHeight > settings.MaximumSize.Height) {
				settings.BorderThickness = (int) Math.Max(0, ((settings.MaximumSize.Height - settings.Size.Height) / verMultiplier));
				isModified = true;
			}

			// Finally, if a pixel limit has been set, we also need to act on that, so let's reduce the border until we use fewer pixels

			while(settings.MaximumPixels > 0 && settings.BorderThickness > 0) {

				if((settings.Size.Width + settings.BorderThickness * verMultiplier) * (settings.Size.Height + settings.BorderThickness * verMultiplier) > settings.MaximumPixels) {
					settings.BorderThickness--;
					isModified = true;
				}
				else
					break;
			}
		}

		return isModified;
	}

	private DrawingBrush GenerateDrawingBrush(DrawingSettings settings)
	{
		DrawingData data = GenerateBorderAndContentData(settings);

		(Geometry borderGeometry, Geometry contentGeometry) = GetGeometries(settings, data);

		var drawingVisual = new DrawingGroup();
		var drawingContext = drawingVisual.Open();

		// Exclude the text area from future draws. Slow, but always yields the desired result
		// Exclude the text before drawing the border makes it possible to use a semi transparent border, while still getting the text opaque

		bool popContext = false;

		if(!String.IsNullOrEmpty(settings.Text)) {

			// The text is drawn first, then clipped out of everything drawn later. This way a
			// see-through border does not blend over the text.
			Geometry textGeometry = DrawText(settings, data, drawingContext);

			PathGeometry clip = Geometry.Combine(new RectangleGeometry(new Rect(data.TotalSize.ToMediaSize())), textGeometry, GeometryCombineMode.Exclude, null);

			drawingContext.PushClip(clip);
			popContext = true;
		}



		// Draw the borderbrush

		if(settings.BorderThickness > 0 && settings.BorderBrush != null) {

			Geometry clipGeometry = borderGeometry;

			if(settings.Softness > 0) {

				// With no content brush, the border brush fills the content through the softness
				// mask. With a content brush, the border also covers the content area, where the
				// soft content is drawn on top.
				if(settings.ContentBrush == null) {

					drawingContext.PushOpacityMask(new ImageBrush(GenerateSoftnessMask(settings, data)) { Viewport = new Rect(data.TotalSize.ToMediaSize()), ViewportUnits = BrushMappingMode.Absolute });

					drawingContext.DrawGeometry(settings.BorderBrush, null, contentGeometry);
					drawingContext.Pop();
				}
				else
					clipGeometry = new CombinedGeometry(GeometryCombineMode.Union, borderGeometry, contentGeometry);
			}

			Brush borderBrush;

			// The brush is cloned so that setting Opacity does not change the shared brush in the
			// settings.
			if(settings.UseHardwareOpacity) {
				borderBrush = settings.BorderBrush.Clone();
				borderBrush.Opacity = HardwareOpacity;
			}
			else
				borderBrush = settings.BorderBrush;
			
			drawingContext.DrawGeometry(borderBrush, null, clipGeometry);
		}

		// Draw the contentbrush

		if(settings.ContentBrush != null) {
			if(settings.Softness > 0)
				drawingContext.PushOpacityMask(new ImageBrush(GenerateSoftnessMask(settings, data)) { Stretch = System.Windows.Media.Stretch.None });

			// If this is a tilebrush, viewbox property should be set accordingly. Tilebrush isn't very flexible in drawing.

			if(settings.ContentBrush is TileBrush value) {

				// When the border has cut into the source, only the centre part of the tile is
				// shown, as fractions of the source. For example, a source of 100 with content of
				// 80 gives a viewbox of 0.1, 0.1, 0.8, 0.8.
				if(data.SourceBounds.Width > data.ContentBounds.Width || data.SourceBounds.Height > data.ContentBounds.Height) {


					value.Viewbox = new Rect((data.SourceBounds.Width - data.ContentBounds.Width) / 2 / data.SourceBounds.Width,
							(data.SourceBounds.Height - data.ContentBounds.Height) / 2 / data.SourceBounds.Height,
							data.ContentBounds.Width / data.SourceBounds.Width,
							data.ContentBounds.Height / data.SourceBounds.Height);
				}
				else
					value.Viewbox = new Rect(0, 0, 1, 1);
			}

			drawingContext.DrawGeometry(settings.ContentBrush, null, contentGeometry);

			if(settings.Softness > 0)
				drawingContext.Pop();
		}

		if(popContext)
			drawingContext.Pop();

		drawingContext.Close();

		return new DrawingBrush(drawingVisual) { Stretch = settings.Stretch == Stretch.None ? System.Windows.Media.Stretch.Fill : System.Windows.Media.Stretch.Uniform };
	}

	private Brush GenerateShadowBrush(DrawingSettings settings, System.Windows.Media.Stretch stretch)
	{
		DrawingData data = GenerateBorderAndContentData(settings);

		(Geometry borderGeometry, Geometry contentGeometry) = GetGeometries(settings, data);

		Geometry shadowGeometry = settings.BorderThickness > 0
			? new CombinedGeometry(GeometryCombineMode.Union, borderGeometry, contentGeometry)
			: contentGeometry;

		// Combine the content and border to a single geometry and transform it based on the shadow modifier.

		Rect shadowRect = GetDrawingShadowBounds(settings, data.BorderBounds.Size);

		// A shadow with zero area, when softness is at least the border plus the size, becomes a
		// transparent brush.
		if(shadowRect.Width <= 0 || shadowRect.Height <= 0)
			return Brushes.Transparent;

		Transform(shadowGeometry, shadowRect);

		DrawingGroup drawingVisual = new();
		DrawingContext drawingContext = drawingVisual.Open();

		// Draw the shape using a solid brush.

		drawingContext.DrawGeometry(new SolidColorBrush(settings.ShadowColor.ToMediaColor()), null, shadowGeometry);
		drawingContext.Close();

		return new DrawingBrush(drawingVisual) { Stretch = stretch, Opacity = settings.ShadowOpacity };
	}

	private Geometry DrawText(DrawingSettings settings, DrawingData data, DrawingContext context)
	{
		// Usually the textBounds variable is provided, this is just for safety.

		Rect textBounds = GetTextBounds(settings, data.BorderBounds, data.ContentBounds);
		RectangleGeometry textGeometry = new(textBounds);
		double fontSize = 72;

		var text = new FormattedText(settings.Text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface("Verdana"), fontSize, new SolidColorBrush(settings.TextColor.ToMediaColor()), 1);
		Rect padding = Rect.Inflate(textBounds, -3, -3);


		// Shrinks the font one point at a time from 72 until the text fits in the box with 3
		// pixels of padding. At 0 nothing is drawn.
		while(fontSize > 0 && (text.Width > padding.Width || text.Height > padding.Height)) {
			fontSize--;

			if(fontSize > 0)
				text.SetFontSize(fontSize);
		}

		if(fontSize > 0) {

			// Move it to a good spot

			System.Windows.Point location = new() {
				X = textBounds.X + (textBounds.Width - text.Width) / 2,
				Y = textBounds.Y + (textBounds.Height - text.Height) / 2
			};

			// Draw it

			if(settings.UseHardwareOpacity)
				context.PushOpacity(HardwareOpacity);

			// With hardware opacity, the text background and the text both use the reduced alpha.
			context.DrawRectangle(new SolidColorBrush(settings.TextBackgroundColor.ToMediaColor()), null, textBounds);

			context.DrawText(text, location);

			if(settings.UseHardwareOpacity)
				context.Pop();
		}

		// Return clip

		return textGeometry;
	}

	// Generates both the border and mask content in the same transformation, so the sizes and rounding differences always match and never leave a border pixel free.

	private (Geometry borderGeometry, Geometry contentGeometry) GetGeometries(DrawingSettings settings, DrawingData data)
	{
		// The content bounds don't contain the border. But the shape is calculated on the content bounds. This allows us to transform the image taking the content bounds properly into account

		Rect contentBounds = data.ContentBounds.ToMediaRect();

		Geometry clipGeometry = settings.Shape != null ? settings.Shape.Clone() : new RectangleGeometry(contentBounds); // The cliprect is always the same
		Geometry maskGeometry = clipGeometry;

		if(settings.BorderThickness > 0) {	//so, only of the realbounds != content bounds

			// The shape is fitted to the content inflated by half the border. Widening it by the
			// full thickness then centres the stroke on that outline. The result is the border
			// ring, and the content is the shape minus that ring.
			contentBounds.Inflate(settings.BorderThickness / 2, settings.BorderThickness / 2);

			Transform(clipGeometry, contentBounds); // order this first, always calculate based on the shape
			maskGeometry = clipGeometry.GetWidenedPathGeometry(new Pen(Brushes.Transparent, settings.BorderThickness));
			clipGeometry = Geometry.Combine(clipGeometry, maskGeometry, GeometryCombineMode.Exclude, null);
		}
		else
			Transform(clipGeometry, contentBounds);

		return (maskGeometry, clipGeometry);
	}

	private static Rect GetDrawingShadowBounds(DrawingSettings settings, CDSDrawing.Size borderSize) => new(settings.ShadowSoftness, settings.ShadowSoftness, Math.Max(0, borderSize.Width + settings.ShadowSize - settings.ShadowSoftness), Math.Max(0, borderSize.Height + settings.ShadowSize - settings.ShadowSoftness));

	private static Rectangle GetShadowBounds(Point offset, Size size, int shadowSize) => new(offset.X, offset.Y, size.Width + shadowSize, size.Height + shadowSize);

	private static Rectangle GetShadowBounds(Rectangle bounds, double depth, double direction)
	{
		// Degrees are converted to radians. Y is subtracted, so an angle of 90 points up.
		direction = Math.PI / 180 * direction;

		// Calculate the offset

		double offsetX = depth * Math.Cos(direction);
		double offsetY = depth * Math.Sin(direction);

		// Calculate the rect

		Point offsetStart = new(Math.Round(bounds.TopLeft.X + offsetX), Math.Round(bounds.TopLeft.Y - offsetY));
		Point offsetEnd = new(Math.Round(bounds.BottomRight.X + offsetX), Math.Round(bounds.BottomRight.Y - offsetY));
		Size offsetSize = new(offsetEnd.X - offsetStart.X, offsetEnd.Y - offsetStart.Y);

		// Result

		return new Rectangle(offsetStart, offsetSize);
	}

	private static (double depth, double direction) GetShadowDepthAndDirection(Rectangle borderBounds, Rectangle shadowBounds)
	{
		// Find angle
		Point center = new Point(shadowBounds.X - borderBounds.X, shadowBounds.Y - borderBounds.Y);

		// Find direction
		double hypotenuse = Math.Sqrt((center.X * center.X) + (center.Y * center.Y)); // Also depth

		double adjacent = shadowBounds.X - borderBounds.X;
		double opposite = shadowBounds.Y - borderBounds.Y;

		// Atan2 works in screen axes where Y points down. Its sign is flipped into a 0..360 angle
		// that counts counter-clockwise.
		double direction = Math.Atan2(opposite, adjacent) * (180.0 / Math.PI);

		if(direction < 0)
			direction = Math.Abs(direction);
		else if(direction > 0)
			direction = 360 - direction;

		// Result

		return (hypotenuse, direction);
	}

	private static Rect GetTextBounds(DrawingSettings settings, Rectangle borderBounds, Rectangle contentBounds)
	{
		if(String.IsNullOrEmpty(settings.Text))
			return Rect.Empty;

		double sizePixels;

		if(settings.TextSize == CDSDrawing.TextSize.Small)
			sizePixels = 50;
		else if(settings.TextSize == CDSDrawing.TextSize.Normal)
			sizePixels = 100;
		else
			sizePixels = 150;

		// We want our identifier to assume the same size to any display. So we compare the resolution to full HD
		// The identifier is relative to the application resolution and actual displayed resolution.
		// We'll first check on which size the textbox size should be based.

		double factor = settings.Size.Height / 768.0;

		double textBoxHeight = sizePixels * factor;

		// Check if the test would expand the output size too much

		if(settings.TextLocation != CDSDrawing.Side.None && settings.MaximumSize.Height > 0 && (settings.Size.Height + (textBoxHeight * (settings.TextLocation == CDSDrawing.Side.External ? 1 : 0.5))) > settings.MaximumSize.Height)
			settings.TextLocation = CDSDrawing.Side.None;

		// Create text region rectangle

		if(settings.TextLocation == CDSDrawing.Side.None) {

			double halfWidth = contentBounds.Width / 2;

			// width is always half of the image region
			// height is always fixed

			double boundsX;
			double boundsY;

			// X and Y of the top left corner depend on position

			if(settings.TextPosition == CDSDrawing.TextPosition.Left) {
				boundsX = contentBounds.X;
				boundsY = contentBounds.Y;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.Right) {
				boundsX = contentBounds.X + halfWidth;
				boundsY = contentBounds.Y;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.Center) {
				boundsX = contentBounds.X + halfWidth / 2;
				boundsY = contentBounds.Y;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.LowerLeft) {
				boundsX = contentBounds.X;
				boundsY = contentBounds.Bottom - textBoxHeight;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.LowerRight) {
				boundsX = contentBounds.X + halfWidth;
				boundsY = contentBounds.Bottom - textBoxHeight;
			}
			else {
				boundsX = contentBounds.X + halfWidth / 2;
				boundsY = contentBounds.Bottom - textBoxHeight;
			}

			Rect textBounds = new(boundsX, boundsY, halfWidth, textBoxHeight);
			return textBounds;
		}
		else if(settings.TextLocation == CDSDrawing.Side.External) { // Completely outside the border bounds

			double halfWidth = borderBounds.Width / 2;

			double boundsX;
			double boundsY;

			if(settings.TextPosition == CDSDrawing.TextPosition.Left) {
				boundsX = borderBounds.X;
				boundsY = borderBounds.Y - textBoxHeight;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.Right) {
				boundsX = borderBounds.X + halfWidth;
				boundsY = borderBounds.Y - textBoxHeight;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.Center) {
				boundsX = borderBounds.X + halfWidth / 2;
				boundsY = borderBounds.Y - textBoxHeight;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.LowerLeft) {
				boundsX = borderBounds.X;
				boundsY = borderBounds.Bottom;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.LowerRight) {
				boundsX = borderBounds.X + halfWidth;
				boundsY = borderBounds.Bottom;
			}
			else {
				boundsX = borderBounds.X + halfWidth / 2;
				boundsY = borderBounds.Bottom;
			}

			Rect textBounds = new(Math.Round(boundsX), Math.Round(boundsY), Math.Round(halfWidth), Math.Round(textBoxHeight));
			return textBounds;
		}
		else { // Centered on the border, half inside and half outside

			// Text on the border spans half of the width inside the border's centre line. It is
			// also centred vertically on that line.
			double halfWidth = (borderBounds.Width - settings.BorderThickness) / 2;
			int halfBorder = settings.BorderThickness / 2;
			double halfHeight = textBoxHeight / 2;

			double boundsX;
			double boundsY;

			if(settings.TextPosition == CDSDrawing.TextPosition.Left) {
				boundsX = borderBounds.X + halfBorder;
				boundsY = borderBounds.Y + halfBorder - halfHeight;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.Right) {
				boundsX = borderBounds.X + halfBorder + halfWidth;
				boundsY = borderBounds.Y + halfBorder - halfHeight;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.Center) {
				boundsX = borderBounds.X + halfBorder + halfWidth / 2;
				boundsY = borderBounds.Y + halfBorder - halfHeight;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.LowerLeft) {
				boundsX = borderBounds.X + halfBorder;
				boundsY = borderBounds.Bottom - halfBorder - halfHeight;
			}
			else if(settings.TextPosition == CDSDrawing.TextPosition.LowerRight) {
				boundsX = borderBounds.X + halfBorder + halfWidth;
				boundsY = borderBounds.Bottom - halfBorder - halfHeight;
			}
			else {
				boundsX = borderBounds.X + halfBorder + halfWidth / 2;
				boundsY = borderBounds.Bottom - halfBorder - halfHeight;
			}

			Rect textBounds = new(Math.Round(boundsX), Math.Round(boundsY), Math.Round(halfWidth), Math.Round(textBoxHeight));
			return textBounds;
		}
	}

	private static void Transform(Geometry geometry, Rect bounds)
	{
		// The old transform is cleared first, so the bounds are measured on the raw geometry and
		// transforms do not pile up across calls.
		geometry.Transform = null;

		Rect geometryBounds = geometry.Bounds;
		TransformGroup group = new();
		geometry.Transform = group;

		// A geometry with zero width or height gives an infinite or NaN scale.
		double scaleX = bounds.Width / geometryBounds.Width;
		double scaleY = bounds.Height / geometryBounds.Height;

		if(scaleX != 1 || scaleY != 1) {
			group.Children.Add(new ScaleTransform(scaleX, scaleY, 0, 0));
			// Scaling about the origin moves the bounds, so they are measured again before the
			// translation is worked out.
			geometryBounds = geometry.Bounds;
		}

		double offsetX = bounds.X - geometryBounds.X;
		double offsetY = bounds.Y - geometryBounds.Y;

		if(offsetX != 0 || offsetY != 0)
			group.Children.Add(new TranslateTransform(offsetX, offsetY));
	}
}

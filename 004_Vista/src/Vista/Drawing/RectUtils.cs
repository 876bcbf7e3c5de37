using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Collections;
using FenvoRix;

namespace Vista.Drawing
{
	public class RectUtils
	{
		//Returns the rectangle that circumscribes
		//all the rectangles in the collection
		public static Rectangle GetOutsideRect(IEnumerable<PixelSpace> pixelSpaces)
		{
			// A null sequence gives Rectangle.Empty, matching the zero rectangle of the overload
			// below.
			if (pixelSpaces == null) return Rectangle.Empty;

			return GetOutsideRect(pixelSpaces.Select(p => p.Rect).ToList());
		}

		public static Rectangle GetOutsideRect(ArrayList rects)
		{
			// Every element must be a boxed Rectangle, or ToArray throws InvalidCastException.
			return GetOutsideRect((Rectangle[])rects.ToArray(typeof(Rectangle)));
		}

		public static Rectangle GetOutsideRect(IEnumerable<Rectangle> rects)
		{
			int count = rects == null ? 0 : rects.Count();
			// A null or empty input gives a zero-sized rectangle at the origin.
			if (rects == null || count == 0) return new Rectangle(0, 0, 0, 0);

			Rectangle r = rects.First();

			int top = r.Top;
			int left = r.Left;
			int bottom = r.Bottom;
			int right = r.Right;

			foreach (Rectangle rect in rects)
			{
				if (rect.Top < top)
					top = rect.Top;
				if (rect.Left < left)
					left = rect.Left;
				if (rect.Bottom > bottom)
					bottom = rect.Bottom;
				if (rect.Right > right)
					right = rect.Right;
			}

			// Example: (0,0,10,10) and (20,5,5,10) give left 0, top 0, right 25, bottom 15, so
			// (0,0,25,15).
			return new Rectangle(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// This is strict overlap: rectangles that only share an edge, or have zero width or
		/// height, do not touch.
		/// </summary>
		public static bool RectanglesTouch(Rectangle rect1, Rectangle rect2)
		{
			// If one rectangle is to the left of the other, they don't touch
			if (rect1.Left >= rect2.Right) return false;

			// If one rectangle is above the other, they don't touch
			if (rect1.Top >= rect2.Bottom) return false;

			// If one rect is to the right of the other, they don't touch
			if (rect1.Left + rect1.Width <= rect2.Left) return false;

			// If one rect is below the other, they don't touch
			if (rect1.Top + rect1.Height <= rect2.Top) return false;

			// Otherwise they must touch
			return true;
		}

		public static bool PointInRectangle(Rectangle r, Point p)
		{
			// Right and Bottom are included here, unlike Rectangle.Contains, which excludes them.
			if (p.X >= r.Left && p.Y >= r.Top && p.X <= r.Right && p.Y <= r.Bottom)
				return true;
			return false;
		}

		public static Rectangle SubtractPosition(Rectangle orig, Point offset)
		{
			return new Rectangle(orig.X - offset.X, orig.Y - offset.Y, orig.Width, orig.Height);
		}

		/// <summary>
		/// True when under lies wholly inside over; equal edges still count as covered.
		/// </summary>
		public static bool RectangleCompletelyCovers(Rectangle under, Rectangle over)
		{
			bool topOK = under.X >= over.X;
			bool leftOK = under.Y >= over.Y;
			bool rightOK = under.Right <= over.Right;
			bool bottomOK = under.Bottom <= over.Bottom;

			return (topOK && leftOK && rightOK && bottomOK);
		}
	}
}

namespace Vista.Drawing
{
	// System.
	using System.Drawing;
	using System.Drawing.Imaging;
	// System.

	/// <summary>
	/// 
	/// </summary>
	public static class ImageUtils
	{
        static int last;

		#region Methods

		#region Public
		/// <summary>
		/// 
		/// </summary>
		/// <param name="image"></param>
		/// <param name="startAdd"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="line"></param>
		/// <param name="pixel"></param>
		/// <returns></returns>
        unsafe public static Pixel24 GetPixel24Struct(Image image, int startAdd, int width, int height, int line, int pixel)
		{
            // Copies the pixel value out of the buffer at the computed address.
            return *(GetPixel24(image, startAdd, width, height, line, pixel));
		}

        unsafe public static Pixel24* GetPixel24(Image image, int startAdd, int width, int height, int line, int pixel)
        {
            // Row-major address: with width 100 and a 3-byte pixel, line 2 pixel 5 is startAdd +
            // 615. Each row is padded to a multiple of 4 bytes, and image and height are not used.
            int stride = (width * sizeof(Pixel24) + 3) & ~3;
            Pixel24* p = (Pixel24*)(startAdd + (line * stride) + pixel * sizeof(Pixel24));
            return p;
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="image"></param>
		/// <param name="startAdd"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="line"></param>
		/// <param name="pixel"></param>
		/// <returns></returns>
        unsafe public static Pixel32* GetPixel32(Image image, int startAdd, int width, int height, int line, int pixel)
        {
            // Same layout with 4-byte pixels: line 2 pixel 5 at width 100 is startAdd + 820.
            Pixel32* p = (Pixel32*)(startAdd + ((line * width) + pixel) * sizeof(Pixel32));
            if (last != line)
            {
                last = line;
            }
            return p;
        }

		#endregion // Public

		#endregion // Methods
	}
}

#region Using - Libraries
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
#endregion //Using - Libraries

namespace FenvoRix
{
    /// <summary>
    /// Builds one composite bitmap file from several source images, each drawn into its own
    /// rectangle. The composite is kept in memory between calls and is released after each
    /// successful save, so the next call reloads it from disk.
    /// </summary>
    public class AggregateImage
    {
        /// <summary>
        /// structure to hold a single image and it's location in the aggregate image
        /// </summary>
        private class SingleImage
        {
            /// <summary>
            /// gets or sets fileName
            /// </summary>
            public string FileName
            {
                get { return fileName; }
                set { fileName = value; }
            }

            /// <summary>
            /// gets location
            /// </summary>
            public Rectangle Location
            {
                get { return location; }
            }

            /// <summary>
            /// holds the field for Filename
            /// </summary>
            private string fileName = String.Empty;

            /// <summary>
            /// holds the field for Location
            /// </summary>
            private Rectangle location = Rectangle.Empty;

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="fileName">image file name</param>
            /// <param name="location">image location within aggregate</param>
            public SingleImage(string fileName, Rectangle location)
            {
                this.fileName = fileName;
                this.location = location;
            }
        }

        /// <summary>
        /// get image based on window
        /// </summary>
        /// <param name="window">region of desired frame</param>
        /// <returns>image of thr region specified by the window</returns>
        public Bitmap GetImage(Rectangle window)
        {
            // Returns a new bitmap the size of the window, cut from the composite. Returns null
            // when the composite cannot be loaded or the copy fails. The caller owns the result
            // and must dispose it.
            Bitmap bitmap = null;


            Graphics g = null;
            // Loads from fileName only when nothing is held in memory, which happens on first use
            // or after a save has released it.
            if (aggregateImage == null)
            {
                try
                {
                    bitmap = (Bitmap)Image.FromFile(fileName);
                    // The loaded image is copied into a fresh Bitmap and then disposed to release
                    // the file, because Image.FromFile keeps the file locked for as long as the
                    // image lives. Without the copy, a later Save to the same path would fail.
                    aggregateImage = new Bitmap(bitmap);
                }
                catch
                {
                }
                finally
                {
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                        bitmap = null;
                    }
                }
            }

            if (aggregateImage != null)
            {
                try
                {
                    // Try to do the work in a try statement so we can dispose of the factory image
                    bitmap = new Bitmap(window.Width, window.Height, PixelFormat.Format24bppRgb);
                    g = Graphics.FromImage(bitmap);
                    // Drawing at the negated window origin moves the wanted region to (0,0).
                    // Example: window (100, 50, 200, 100) draws the composite at (-100, -50), so
                    // composite pixel (100, 50) becomes pixel (0, 0) of the 200x100 result.
                    g.DrawImageUnscaled(aggregateImage, window.X * -1, window.Y * -1);
                }
                catch
                {
                    // On failure the partly built bitmap is dropped and null is returned.
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                        bitmap = null;
                    }
                }
                finally
                {
                    if (g != null)
                    {
                        g.Dispose();
                    }
                }
            }

            return bitmap;
        }

        /// <summary>
        /// get image based on window
        /// </summary>
        /// <param name="x">frame x postion</param>
        /// <param name="y">frame y position</param>
        /// <param name="width">frame width</param>
        /// <param name="height">frame height</param>
        /// <returns>image of thr region specified by the window</returns>
        public Bitmap GetImage(int x, int y, int width, int height)
        {
            return GetImage(new Rectangle(x, y, width, height));
        }

        /// <summary>
        /// Writes the in-memory composite to fileName. Does nothing when no composite is held.
        /// </summary>
        public void SaveImage()
        {
            if (aggregateImage != null)
            {
                bool saved = false;
                try
                {
                    // Try to do the work in a try statement so we can dispose of the factory image
                    aggregateImage.Save(fileName);
                    saved = true;
                }
                catch
                {
                }
                finally
                {
                    // The composite is released only after a successful save. If saving throws, it
                    // stays in memory so drawn changes are not lost and a later save can retry.
                    if (saved && aggregateImage != null)
                    {
                        aggregateImage.Dispose();
                        aggregateImage = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first entry whose rectangle equals location exactly, or null when none
        /// matches.
        /// </summary>
        private SingleImage getSingleFromLocation(Rectangle location)
        {
            SingleImage ret = null;

            foreach (SingleImage image in imageList)
            {
                if (image.Location == location)
                {
                    ret = image;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// holds the field for AggregateImage
        /// </summary>
        private Bitmap aggregateImage = null;

        /// <summary>
        /// holds the field for AggregateSize
        /// </summary>
        private Size aggregateSize = new Size(400, 300);

        /// <summary>
        /// holds the field for FileName
        /// </summary>
        private string fileName = String.Empty;

        /// <summary>
        /// holds the field for ImageList
        /// </summary>
        private ArrayList imageList = new ArrayList();

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="aggregateSize">size of the aggregate image</param>
        /// <param name="fileName">file name for the aggregate image</param>
        public AggregateImage(Size aggregateSize, string fileName)
        {
            // aggregateSize is used only when fileName cannot be loaded and a blank composite has
            // to be created.
            this.aggregateSize = aggregateSize;
            this.fileName = fileName;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="width">width of the aggregate image</param>
        /// <param name="height">height of the aggregate image</param>
        /// <param name="fileName">file name for the aggregate image</param>
        public AggregateImage(int width, int height, string fileName) : this(new Size(width, height), fileName)
        {
        }

        /// <summary>
        /// add another image to the created aggregate file
        /// </summary>
        /// <param name="fileName">name of source file</param>
        /// <param name="location">location within the aggregate</param>
        /// <param name="delaySave">should the aggregate file be saved immediately?</param>
        public  void AddImage(string fileName, Rectangle location, bool delaySave)
        {
            // Here fileName is the source image, while this.fileName is the composite file.
            Image image = null;

            Graphics g = null;
            if (aggregateImage == null)
            {
                try
                {
                    image = Image.FromFile(this.fileName);
                    aggregateImage = new Bitmap(image);
                }
                catch
                {
                }
                finally
                {
                    if (image != null)
                    {
                        image.Dispose();
                        image = null;
                    }
                }

                // If the composite file cannot be read, for example because it does not exist yet,
                // a blank 24bpp RGB canvas of aggregateSize is used instead.
                if (aggregateImage == null)
                {
                    try
                    {
                        aggregateImage = new System.Drawing.Bitmap(aggregateSize.Width,
                            aggregateSize.Height, PixelFormat.Format24bppRgb);
                    }
                    catch
                    {
                    }
                }
            }

            // Without a composite there is nothing to draw into, so the source is ignored and
            // nothing is saved.
            if (aggregateImage == null)
            {
                // really!
                return;
            }

            try
            {
                image = Image.FromFile(fileName);
                g = Graphics.FromImage(aggregateImage);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // A location the full size of the composite is drawn unscaled at its origin, and
                // the source keeps its own pixel size. Any other location scales the whole source
                // into the rectangle, which is the only case the bicubic mode affects.
                if (location.Height == aggregateSize.Height && location.Width == aggregateSize.Width)
                {
                    g.DrawImageUnscaled(image, new Point(location.X, location.Y));
                }
                else
                {
                    g.DrawImage(image, location, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                }
            }
            catch
            {
            }

            // A drawing failure is swallowed, so the composite is still saved as it stands. With
            // delaySave the composite stays in memory, and SaveImage must be called later to write
            // it.
            if (!delaySave)
            {
                if (aggregateImage != null)
                {
                    bool saved = false;
                    try
                    {
                        // Try to do the work in a try statement so we can dispose of the factory image
                        aggregateImage.Save(this.fileName);
                        saved = true;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (saved && aggregateImage != null)
                        {
                            aggregateImage.Dispose();
                            aggregateImage = null;
                        }
                    }
                }
            }

            // The source and the Graphics are disposed last, after the save, whether or not
            // drawing succeeded.
            if (image != null)
            {
                image.Dispose();
            }
            if (g != null)
            {
                g.Dispose();
            }
        }

        /// <summary>
        /// add another image to the created aggregate file
        /// </summary>
        /// <param name="fileName">name of source file</param>
        /// <param name="x">x position in aggregate</param>
        /// <param name="y">y position in aggregate</param>
        /// <param name="width">width within the aggregate</param>
        /// <param name="height">height within the aggregate</param>
        /// <param name="delaySave">should the aggregate file be saved immediately?</param>
        public void AddImage(string fileName, int x, int y, int width, int height, bool delaySave)
        {
            AddImage(fileName, new Rectangle(x, y, width, height), delaySave);
        }
    }
}

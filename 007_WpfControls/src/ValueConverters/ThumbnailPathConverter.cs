/*
 * Maps a stored image file name to an image under a fixed image folder chosen by
 * ApplicationState.Global.Environment. It returns either the path string or an ImageSource,
 * depending on the binding's target type. When there is no name, the code runs in the designer, or
 * the file does not exist, it falls back to a packaged default image if the parameter parses as
 * true, and otherwise to null. Packaged images are loaded lazily into static, frozen instances,
 * and ConvertBack strips a path down to its file name.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media.Imaging;
using WpfControls;
using System.IO;
using System.Windows.Media;

namespace WpfControls.ValueConverters
{
    public class ThumbnailPathConverter : IValueConverter
    {
        const string outsidePixelSpaceImageFile = "pack://application:,,,/WpfControls;component/Images/256x256/OutsidePixelSpace.png";
        const string defaultSourceFile = "pack://application:,,,/WpfControls;component/Images/256x256/Source.png";

        static BitmapImage defaultSourceImage;
        static BitmapImage    outsidePixelSpaceImage;
        static DrawingImage blackImage;
        
        static public BitmapImage DefaultSourceImage
        {
            get
            {
                if (defaultSourceImage == null)
                {
                    defaultSourceImage = new BitmapImage(new Uri(defaultSourceFile));
                    // Freezing makes the cached image read-only, so one instance can be shared by
                    // every binding and across threads.
                    defaultSourceImage.Freeze();
                }
                
                return defaultSourceImage;
            }
        }

        static public BitmapImage OutsidePixelSpaceImage
        {
            get
            {
                if (outsidePixelSpaceImage == null)
                {
                    outsidePixelSpaceImage = new BitmapImage(new Uri(outsidePixelSpaceImageFile));
                    outsidePixelSpaceImage.Freeze();
                }

                return outsidePixelSpaceImage;
            }
        }

        static public DrawingImage BlackImage
        {
            get         
            {
                if (blackImage == null)
                {
                    // A 256 by 256 black square drawn as vector geometry.
                    GeometryDrawing blackDrawing = new GeometryDrawing(Brushes.Black, null, new RectangleGeometry(new Rect(0,0,256,256)));
                    blackImage = new DrawingImage(blackDrawing);
                    blackImage.Freeze();
                    return blackImage;
                }
                else
                {
                    return blackImage;
                }
            }
        }
        
         public object Convert (object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string rst;
            bool showDefaultFile;
            // A missing or non-boolean parameter fails to parse and leaves showDefaultFile false.
            bool.TryParse(parameter as string, out showDefaultFile);

            string r = value as string;
            if (ApplicationState.Global.InDesignMode || string.IsNullOrEmpty(r))
            {
                rst = getDefaultImage(showDefaultFile);
            }
            else
            {
                if (Path.IsPathRooted(r))
                {
                    // Only the file name is kept, so a full path from elsewhere is looked up in
                    // the image folder; for example, a rooted path ending in photo.png becomes the
                    // folder plus photo.png.
                    r = Path.GetFileName(r);
                }
                string fileRoot;
                if(ApplicationState.Global.Environment == EnvironmentType.CricketURS)
                      fileRoot = "c:\\Cricket\\Images";
                else
                    fileRoot = "c:\\Spyder\\Images";

                string imageFile = Path.Combine(fileRoot, r);
                 if (File.Exists(imageFile))
                 {
                     rst = imageFile;
                 }
                 else
                 {
                     rst = getDefaultImage(showDefaultFile);
                 }
            }

            if (string.IsNullOrEmpty(rst))
                return null;
            if (targetType == typeof(ImageSource))
            {
                // The default comes from the cached frozen image, while any other file gets a new
                // BitmapImage on each conversion.
                if (rst == defaultSourceFile) 
                { 
                    return DefaultSourceImage;
                }
                else
                {
                    return new BitmapImage(new Uri(rst));
                }
            }
            else if (targetType == typeof(string))
                return rst;
            else
                return null;
        }

         private string getDefaultImage(bool showDefaultFile)
         {
             if (!showDefaultFile)
             {
                 return null;
             }
             else
             {
                 return defaultSourceFile;
             }
         }
         
         public object ConvertBack (object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;
            // Only the file name is written back, which matches how Convert re-roots names.
            return Path.GetFileName(value.ToString());
        }
    }
}

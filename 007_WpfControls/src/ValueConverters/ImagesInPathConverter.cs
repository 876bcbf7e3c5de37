/*
 * Value converter that ignores the bound value and lists the image files in the directory named by
 * the converter parameter. It returns null when the parameter is missing, empty, or not an
 * existing directory.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;

namespace WpfControls.ValueConverters
{
    public class ImagesInPathConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string path = parameter != null ? parameter.ToString() : null;

            if (String.IsNullOrEmpty(path))
                return null;

            if (!Directory.Exists(path))
                return null;

            List<string> imgExtensions = new List<string> { ".bmp", ".jpg", ".jpeg", ".gif", ".png" , ".tif", ".tiff"};
            List<string> images = new List<string>();
            // Only the top level of the directory is read. Extensions are compared in lower case,
            // so photo.JPG matches, and full paths are returned in the order GetFiles gives them.
            string[] files = Directory.GetFiles(path);
            foreach (var file in files)
            {
                if (imgExtensions.Contains(Path.GetExtension(file).ToLower()))
                {
                    images.Add(file);
                }
            }

            return images;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

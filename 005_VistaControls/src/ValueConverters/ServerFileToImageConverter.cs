/*
 * Turns a file name into an image, first downloading the file from the server into the client's
 * image folder when needed. When there is no usable input, the converter is in design mode, or a
 * download fails, it returns a fallback instead. The fallback is a default thumbnail or null. The
 * server client comes from the bindable SMC property.
 */
using Vista.Diagnostics;
using System;
using System.Globalization;

using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using FenvoRix;
using Vista.Net;
using WpfControls.ValueConverters;
using Vista.SystemManager.Net;
using Vista.QFT;

namespace Vista.Controls.ValueConverters
{
    public class ServerFileToImageConverter : DependencyObject, IValueConverter
    {
        public SystemMgrClient SMC
        {
            get { return (SystemMgrClient)GetValue(SMCProperty); }
            set { SetValue(SMCProperty, value); }
        }

        public static readonly DependencyProperty SMCProperty =
            DependencyProperty.Register("SMC",
            typeof(SystemMgrClient), typeof(ServerFileToImageConverter));

        private static object fileLock = new object();
        private static FilePathToImageSourceConverter imageConverter = new FilePathToImageSourceConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A parameter of "true" (case-insensitive) selects the default thumbnail as the
            // fallback. Any other value, or one that fails to parse, leaves the fallback null.
            bool.TryParse(parameter as string, out bool hideSourceImage);

            ImageSource sourceImage = null;
            if (hideSourceImage)
            {
                sourceImage = ThumbnailPathConverter.DefaultSourceImage;
            }

            // Design mode returns before SMC is read, so previews never contact the server.
            if (WpfControls.ApplicationState.Global.InDesignMode)
                return sourceImage;

            if (value == null)
                return sourceImage;

            string localFileName = value.ToString();
            if (string.IsNullOrEmpty(localFileName))
                return sourceImage;

            var smc = SMC;
            // Only the file name part of the value is kept, so "D:\other\a.png" resolves to
            // "a.png" inside the client's ImageFolder, whatever folder the input named.
            localFileName = Path.Combine(smc.ImageFolder, Path.GetFileName(localFileName));

            if (string.IsNullOrEmpty(localFileName))
                return sourceImage;

            // Files are fetched from the server only when connected to it (remote access); otherwise
            // whatever exists locally is shown.
            if (smc.IsConnected && smc.CurrentAccessType == AccessType.Remote)
            {
                // A download runs when the file is missing, or when the client reports the local
                // and remote copies as different.
                if (!File.Exists(localFileName) || !smc.LocalAndRemoteFileAreSame(localFileName))
                {
                    try
                    {
                        // The lock is static, so downloads from every converter instance run one
                        // at a time.
                        lock (fileLock)
                        {
                            // The local path goes in both as the target and, turned into a
                            // relative path, as the server-side name. A false result means the
                            // server has no such file.
                            bool remoteFileExists = smc.GetFile(localFileName,
                                FileHelpers.ConvertToRelativePath(localFileName), null);
                            if (!remoteFileExists)
                            {
                                return sourceImage;
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        // Download errors are logged as warnings rather than thrown, so a failed
                        // fetch shows the fallback instead of breaking the binding.
                        string trace = string.Format("Failed to get image from server.\r\n\r\nFileName:\r\n{0}\r\n\r\nMessage:\r\n{1}",
                            localFileName, err.Message);

                        TraceQueue.Warn(this, trace);
                        return sourceImage;
                    }
                }
            }

            // The shared path converter gets the same target type, parameter and culture. It loads
            // whatever is at the local path, whether just downloaded or already present.
            return imageConverter.Convert(localFileName, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

namespace Vista.Controls.Generic
{
    using System;

    using Microsoft.Win32;
    using System.Drawing;

    using Vista.Diagnostics;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Determines the current Windows XP theme and its colors.
    /// </summary>
    public class XPCurrentTheme
    {
        /// <summary>
        /// Gets the current theme.
        /// </summary>
        /// <returns>The current theme.</returns>
        public static Theme GetCurrentTheme()
        {
            try
            {
                RegistryKey currentTheme = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\ThemeManager");
                if (currentTheme != null)
                {
                    // The value is cast to string, so a ThemeActive stored as another registry
                    // type throws here and ends in the catch, which reports Windows Classic.
                    if ("1" == (string)currentTheme.GetValue("ThemeActive"))
                    {
                        string colorName = (string)currentTheme.GetValue("ColorName");
                        // An unknown colour name, such as a third-party visual style, falls
                        // through to Windows Classic.
                        if (colorName != null && colorName.Length > 0)
                        {
                            if (colorName == "NormalColor")
                            {
                                return Theme.XPBlue;
                            }
                            else if (colorName == "HomeStead")
                            {
                                return Theme.XPGreen;
                            }
                            else if (colorName == "Metallic")
                            {
                                return Theme.XPSilver;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure reading the registry is logged only as a warning, and the caller
                // still gets a usable theme.
                TraceQueue.Warn(typeof(XPCurrentTheme), "Failed to determine XP Theme: " + ex.Message);
            }

            return Theme.WindowsClassic;
        }

        /// <summary>
        /// Gets the current theme's background color.
        /// </summary>
        /// <returns>The current theme's background color.</returns>
        public static Color GetBackgroundColor()
        {
            // Reads the registry on every call. Pass a theme to the other overload to avoid
            // repeating that lookup.
            return GetBackgroundColor(XPCurrentTheme.GetCurrentTheme());
        }

        /// <summary>
        /// Gets the background color of the specified theme.
        /// </summary>
        /// <param name="theme">The theme.</param>
        /// <returns>The specified theme's background color.</returns>
        public static Color GetBackgroundColor(Theme theme)
        {
            Color color1, color2;
            GetBackgroundColorGradient(theme, out color1, out color2);
            // Only the start colour of the gradient is used as the plain background colour.
            return color1;
        }

        /// <summary>
        /// Gets the current theme's background color gradient.
        /// </summary>
        /// <param name="color1">Source color</param>
        /// <param name="color2">End gradient color</param>
        public static void GetBackgroundColorGradient(out Color color1, out Color color2)
        {
            GetBackgroundColorGradient(XPCurrentTheme.GetCurrentTheme(), out color1, out color2);
        }

        /// <summary>
        /// Gets the specified theme's background color gradient.
        /// </summary>
        /// <param name="color1">Specified theme's color</param>
        /// <param name="color2">End gradient color</param>
        public static void GetBackgroundColorGradient(Theme theme, out Color color1, out Color color2)
        {
            switch (theme)
            {
                case Theme.XPGreen:
                    {
                        color1 = Color.FromArgb(211, 217, 188);
                        color2 = Color.FromArgb(175, 185, 136);
                        break;
                    }
                case Theme.XPSilver:
                    {
                        color1 = Color.FromArgb(224, 224, 223);
                        color2 = Color.FromArgb(166, 164, 186);
                        break;
                    }
                // Windows Classic and any unrecognised theme share the XP blue background
                // gradient.
                case Theme.WindowsClassic:
                case Theme.XPBlue:
                default:
                    {
                        color1 = Color.FromArgb(140, 170, 230);
                        color2 = Color.FromArgb(101, 135, 220);
                        break;
                    }
            }
        }

        /// <summary>
        /// Gets the current theme's tool bar background color gradient.
        /// </summary>
        /// <param name="color1">Source color</param>
        /// <param name="color2">End gradient color</param>
        public static void GetToolbarBackgroundColorGradient(out Color color1, out Color color2)
        {
            GetToolbarBackgroundColorGradient(XPCurrentTheme.GetCurrentTheme(), out color1, out color2);
        }

        /// <summary>
        /// Gets the specified theme's tool bar background color gradient.
        /// </summary>
        /// <param name="color1">Specified theme's color</param>
        /// <param name="color2">End gradient color</param>
        public static void GetToolbarBackgroundColorGradient(Theme theme, out Color color1, out Color color2)
        {
            switch (theme)
            {
                case Theme.XPGreen:
                case Theme.XPSilver:
                    {
                        // Green and silver toolbars reuse the window background gradient. Only
                        // blue has its own toolbar colours.
                        XPCurrentTheme.GetBackgroundColorGradient(theme, out color1, out color2);
                        break;
                    }
                case Theme.XPBlue:
                    {
                        color1 = Color.FromArgb(218, 233, 253);
                        color2 = Color.FromArgb(135, 173, 228);
                        break;
                    }
                case Theme.WindowsClassic:
                default:
                    {
                        XPCurrentTheme.GetBackgroundColorGradient(theme, out color1, out color2);
                        break;
                    }
            }
        }

        /// <summary>
        /// Gets the status bar background color gradient.
        /// </summary>
        /// <param name="color1">Source color</param>
        /// <param name="color2">End gradient color</param>
        public static void GetStatusBarBackgroundColorGradient(out Color color1, out Color color2)
        {
            GetStatusBarBackgroundColorGradient(XPCurrentTheme.GetCurrentTheme(), out color1, out color2);
        }

        /// <summary>
        /// Gets the status bar background color gradient.
        /// </summary>
        /// <param name="color1">Start gradient color</param>
        /// <param name="color2">End gradient color</param>
        public static void GetStatusBarBackgroundColorGradient(Theme theme, out Color color1, out Color color2)
        {
            // The same gradient is returned for every theme, and the theme argument is ignored.
            color1 = Color.FromArgb(196, 218, 250);
            color2 = Color.FromArgb(159, 191, 245);
        }

        public static Color CalculateGradient(Color color1, ColorGradientDirection direction)
        {
            // Default step of 25 per channel.
            return CalculateGradient(color1, direction, 25);
        }

        public static Color CalculateGradient(Color color1, ColorGradientDirection direction, int colorOffset)
        {
            if (direction == ColorGradientDirection.Darker)
            {
                // A negative colorOffset reverses the direction, and the clamp then only guards
                // the other end. Example: R=20, offset 25 gives max(-5, 0) = 0, so the byte cast
                // never wraps for offsets in range.
                return Color.FromArgb((byte)Math.Max(color1.R - colorOffset, 0),
                    (byte)Math.Max(color1.G - colorOffset, 0),
                    (byte)Math.Max(color1.B - colorOffset, 0));
            }
            else
            {
                // Each channel is clamped to 255 before the byte cast so a light colour saturates
                // instead of wrapping. Example: R=240, offset 25 gives min(265, 255) = 255. Alpha
                // is always 255 in the result.
                return Color.FromArgb((byte)Math.Min(color1.R + colorOffset, 255),
                    (byte)Math.Min(color1.G + colorOffset, 255),
                    (byte)Math.Min(color1.B + colorOffset, 255));
            }
        }

        public static Color CalculateForegroundColor(Color backgroundColor)
        {
            double luminance = XPCurrentTheme.CalculateLuminance(backgroundColor);

            // Backgrounds brighter than mid-range get black text. A luminance of exactly 128 still
            // gives white.
            return luminance > 128 ? Color.Black : Color.White;
        }

        public static double CalculateLuminance(Color color)
        {
            // Weighted sum of the channels, ranging from 0 for black to 255 for white. Example:
            // (140, 170, 230) gives 42 + 100.3 + 25.3 = 167.6.
            double luminance = (color.R * 0.3) + (color.G * 0.59) + (color.B * 0.11);

            return luminance;
        }
    }
}

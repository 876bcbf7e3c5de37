using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advanced.Forms
{
    /// <summary>
    /// The program's splash window, naming the product and its version. A click or a key closes
    /// it.
    /// </summary>
    public class SplashScreen : Form
    {
        private SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 140);
            KeyPreview = true;

            Label lbl = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Font.FontFamily, 12f),
                Text = string.Format("{0}\r\nVersion {1}\r\n\r\n{2}", Application.ProductName, Application.ProductVersion, Application.CompanyName)
            };
            lbl.Click += (s, e) => Close();
            Click += (s, e) => Close();
            KeyDown += (s, e) => Close();
            Controls.Add(lbl);
        }

        /// <summary>
        /// Shows the splash window. As the about box (aboutBox true) it is modal and returns when
        /// the user closes it; otherwise it is shown and this returns at once.
        /// </summary>
        public static void ShowSplashScreen(bool aboutBox)
        {
            SplashScreen splash = new SplashScreen();
            if (aboutBox)
            {
                using (splash)
                    splash.ShowDialog();
            }
            else
            {
                splash.Show();
            }
        }
    }
}

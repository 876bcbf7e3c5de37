/*
 * Declares an empty internal class in the property panels namespace.
 */
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Controls;
using FenvoRix;

using Vista.Controls.PropertyPanels;

namespace Vista.Controls.PropertyPanels
{
    class ExpansionGroup
    {
    }
}

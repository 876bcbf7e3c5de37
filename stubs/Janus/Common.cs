// Stand-in for the Janus controls, written from this project's calls: shared enums and styles.
using System.Drawing;

namespace Janus.Windows.UI
{
    /// <summary>
    /// Shared enums, a style object and a holder for four such styles. Setting a style's back
    /// colour, fore colour or boldness raises Changed. The style paints a tab header, or copies its
    /// set values onto a control or tool strip item and leaves empty ones untouched.
    /// </summary>
    public enum InheritableBoolean { Default, True, False }
    public enum TriState { Empty, True, False }
    public enum VisualStyle { Standard, Office2003, Office2007, VS2005, VisualStudio2012, TabbedMdi }
    public enum AlphaMode { Default, UseAlpha }
    public enum BorderStyle { Default, None }

    /// <summary>Colours and boldness applied to the control part that owns it.</summary>
    public class UIFormatStyle
    {
        internal System.Action Changed;
        Color back = Color.Empty, fore = Color.Empty;
        TriState bold;
        public Color BackColor { get => back; set { back = value; Changed?.Invoke(); } }
        public Color ForeColor { get => fore; set { fore = value; Changed?.Invoke(); } }
        public TriState FontBold { get => bold; set { bold = value; Changed?.Invoke(); } }
        public TriState FontUnderline { get; set; }
        public Font Font { get; set; }
        public AlphaMode BackColorAlphaMode { get; set; }

        /// <summary>Draws a tab header in this style, falling back to the given colours.</summary>
        internal void DrawTab(Graphics g, Rectangle r, string text, Font font, Color fore, Color backColor)
        {
            using (var b = new SolidBrush(back.IsEmpty ? backColor : back)) g.FillRectangle(b, r);
            var f = bold == TriState.True ? new Font(font, FontStyle.Bold) : font;
            System.Windows.Forms.TextRenderer.DrawText(g, text, f, r, this.fore.IsEmpty ? fore : this.fore,
                System.Windows.Forms.TextFormatFlags.HorizontalCenter | System.Windows.Forms.TextFormatFlags.VerticalCenter);
        }

        internal void ApplyTo(System.Windows.Forms.Control c)
        {
            if (!back.IsEmpty) c.BackColor = back;
            if (!fore.IsEmpty) c.ForeColor = fore;
            if (bold != TriState.Empty) c.Font = new Font(c.Font, bold == TriState.True ? FontStyle.Bold : FontStyle.Regular);
        }

        internal void ApplyTo(System.Windows.Forms.ToolStripItem c)
        {
            if (!back.IsEmpty) c.BackColor = back;
            if (!fore.IsEmpty) c.ForeColor = fore;
            if (bold != TriState.Empty) c.Font = new Font(c.Font, bold == TriState.True ? FontStyle.Bold : FontStyle.Regular);
        }
    }

    public class UIStateStyles
    {
        public UIFormatStyle FormatStyle { get; } = new UIFormatStyle();
        public UIFormatStyle HotFormatStyle { get; } = new UIFormatStyle();
        public UIFormatStyle PressedFormatStyle { get; } = new UIFormatStyle();
        public UIFormatStyle SelectedFormatStyle { get; } = new UIFormatStyle();
    }
}

namespace Janus.Windows.Common
{
    // imported by this project's files, none of which uses a type of it
    internal static class CommonNamespace { }
}

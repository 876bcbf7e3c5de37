// Stand-in for the Telerik controls, written from this project's calls.
// Element types of Telerik.WinControls.UI that callers cast to or create.
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public enum RadHorizontalAlignment { Left, Center, Right }

    public class LightVisualElement : RadItem
    {
        public static readonly RadProperty ImageProperty = new RadProperty("Image");
        public static readonly RadProperty TextAlignmentProperty = new RadProperty("TextAlignment");
        internal static readonly RadProperty ImageAlignmentProperty = new RadProperty("ImageAlignment");
        public static readonly RadProperty TextImageRelationProperty = new RadProperty("TextImageRelation");
        public static readonly RadProperty DrawFillProperty = new RadProperty("DrawFill");

        public LightVisualElement(params RadElement[] children) : base(children) { }

        public Image Image { get => GetValue<Image>(ImageProperty, null); set => SetValue(ImageProperty, value); }
        public ContentAlignment TextAlignment { get => GetValue(TextAlignmentProperty, ContentAlignment.MiddleLeft); set => SetValue(TextAlignmentProperty, value); }
        public ContentAlignment ImageAlignment { get => GetValue(ImageAlignmentProperty, ContentAlignment.MiddleCenter); set => SetValue(ImageAlignmentProperty, value); }
        public TextImageRelation TextImageRelation { get => GetValue(TextImageRelationProperty, TextImageRelation.Overlay); set => SetValue(TextImageRelationProperty, value); }
        public bool DrawFill { get => GetValue(DrawFillProperty, true); set => SetValue(DrawFillProperty, value); }
        /// <summary>
        /// These plain properties raise no OnValueChanged in this stub, so setting them changes
        /// nothing on screen. In Telerik, DrawBorder and BorderColor are element properties that
        /// the border is painted with.
        /// </summary>
        public ImageLayout ImageLayout { get; set; }
        public bool DrawBorder { get; set; }
        public Color BorderColor { get; set; }
        public bool EnableImageTransparency { get; set; }

        /// <summary>The element that stands for a button or a label passes its look on to it.</summary>
        internal override void OnValueChanged(RadProperty property)
        {
            // Only Image, TextAlignment, ImageAlignment and TextImageRelation reach the screen,
            // and only when this element stands for a WinForms button or label. Telerik instead
            // paints the element tree itself, so each property shows whatever the host control is.
            if (!IsHostElement) return;
            switch (ElementTree)
            {
                case RadButton rb when property == ImageProperty: rb.Image = Image; break;
                case RadToggleButton tb when property == ImageProperty: tb.Image = Image; break;
                case ButtonBase b:
                    if (property == ImageProperty) b.Image = Image;
                    else if (property == TextAlignmentProperty) b.TextAlign = TextAlignment;
                    else if (property == ImageAlignmentProperty) b.ImageAlign = ImageAlignment;
                    else if (property == TextImageRelationProperty) b.TextImageRelation = TextImageRelation;
                    break;
                case Label l:
                    if (property == ImageProperty) l.Image = Image;
                    else if (property == TextAlignmentProperty) l.TextAlign = TextAlignment;
                    else if (property == ImageAlignmentProperty) l.ImageAlign = ImageAlignment;
                    break;
            }
        }
    }

    internal static class ElementExtensions
    {
        /// <summary>Marks the element that stands for its control.</summary>
        public static T ForHost<T>(this T element) where T : RadElement { element.IsHostElement = true; return element; }
    }

    public class RadButtonElement : LightVisualElement
    {
        /// <summary>Fill, image-and-text layout (image, text), border.</summary>
        public RadButtonElement() : base(new FillPrimitive(), new RadElement(new ImagePrimitive(), new TextPrimitive()), new BorderPrimitive()) { }
    }

    public class ToggleButtonIndicatorElement : LightVisualElement { }

    public class RadToggleButtonElement : RadButtonElement
    {
        public RadToggleButtonElement ButtonElement => this;
        public ToggleButtonIndicatorElement ToggleButtonIndicatorElement { get; } = new ToggleButtonIndicatorElement();
    }

    internal class RadCheckmark : LightVisualElement
    {
        /// <summary>Fill, border, check.</summary>
        public RadCheckmark() : base(new FillPrimitive(), new BorderPrimitive(), new CheckPrimitive()) { }
    }

    public class RadRadiomark : LightVisualElement { }

    /// <summary>Border, layout (text, check mark).</summary>
    public class RadCheckBoxElement : RadToggleButtonElement
    {
        public RadCheckBoxElement() { Children.Clear(); Children.Add(new BorderPrimitive()); Children.Add(new RadElement(new TextPrimitive(), new RadCheckmark())); }
    }

    /// <summary>Border, layout (text, radio mark).</summary>
    public class RadRadioButtonElement : RadToggleButtonElement
    {
        public RadRadioButtonElement() { Children.Clear(); Children.Add(new BorderPrimitive()); Children.Add(new RadElement(new TextPrimitive(), new RadRadiomark())); }
    }

    /// <summary>Fill, border, image-and-text layout (image, text).</summary>
    public class RadLabelElement : LightVisualElement
    {
        public RadLabelElement() : base(new FillPrimitive(), new BorderPrimitive(), new RadElement(new ImagePrimitive(), new TextPrimitive())) { }
    }

    /// <summary>Fill, border, text.</summary>
    public class RadPanelElement : LightVisualElement
    {
        public RadPanelElement() : base(new FillPrimitive(), new BorderPrimitive(), new TextPrimitive()) { }
        public BorderPrimitive Border => (BorderPrimitive)Children[1];
    }

    public class RadTextBoxItem : RadItem { }
    public class RadScrollBarElement : VisualElement { }
    public class RadGridViewElement : LightVisualElement { }
    public class WaitingBarIndicatorElement : LightVisualElement { }
    public class RadOffice2007ScreenTipElement : RadItem
    {
        public LightVisualElement MainTextLabel { get; } = new LightVisualElement();
        public LightVisualElement CaptionLabel { get; } = new LightVisualElement();
    }
}

// Stand-in for the Telerik controls, written from this project's calls.
// Basic controls: each is the nearest Windows Forms control plus the Telerik members callers use.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Enumerations
{
    public enum ToggleState { Off, On, Indeterminate }
}

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// These args carry no data, unlike Telerik, whose StateChangedEventArgs reports the new
    /// ToggleState. Handlers here must read the sender's ToggleState instead.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        internal StateChangedEventArgs() { }
    }
    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    public class RadFormTitleBarElement : LightVisualElement
    {
        public TextPrimitive TitlePrimitive { get; } = new TextPrimitive();
    }
    public class RadFormElement : LightVisualElement
    {
        public RadFormTitleBarElement TitleBar { get; } = new RadFormTitleBarElement();
    }

    public class RadForm : Form, ISupportInitialize
    {
        public RadForm() { RootElement = new RootRadElement(this, FormElement); }
        public RootRadElement RootElement { get; }
        /// <summary>
        /// ThemeName is only stored and no theme is applied, whereas Telerik restyles the control
        /// with the named theme. The same holds for the ThemeName of each control below.
        /// </summary>
        public virtual string ThemeName { get; set; }
        public RadFormElement FormElement { get; } = new RadFormElement();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadButton : Button, ISupportInitialize
    {
        public RadButton() { RootElement = new RootRadElement(this, ButtonElement.ForHost()); }
        public RootRadElement RootElement { get; }
        public RadElement GetChildAt(int index) => RootElement.GetChildAt(index);
        public virtual string ThemeName { get; set; }
        internal RadButtonElement ButtonElement { get; } = new RadButtonElement();
        private DisplayStyle displayStyle = DisplayStyle.ImageAndText;
        private string text = string.Empty;
        private Image image;
        /// <summary>Which of text and image the button shows.</summary>
        public DisplayStyle DisplayStyle { get => displayStyle; set { displayStyle = value; ShowContent(); } }
        public override string Text { get => text; set { text = value ?? string.Empty; ShowContent(); } }
        public new Image Image { get => image; set { image = value; ShowContent(); } }
        private void ShowContent()
        {
            base.Text = displayStyle == DisplayStyle.Text || displayStyle == DisplayStyle.ImageAndText ? text : string.Empty;
            base.Image = displayStyle == DisplayStyle.Image || displayStyle == DisplayStyle.ImageAndText ? image : null;
        }
        /// <summary>A Windows Forms button wraps its text anyway.</summary>
        public bool TextWrap { get; set; }
        public ContentAlignment ImageAlignment { get => ImageAlign; set => ImageAlign = value; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A button that repeats its Click while held down.</summary>
    public class RadRepeatButton : RadButton
    {
        private readonly Timer timer = new Timer();
        public RadRepeatButton() { timer.Tick += (s, e) => { timer.Interval = Interval; OnClick(EventArgs.Empty); }; }
        /// <summary>
        /// Delay and Interval are fixed here, so the first repeat comes 300 ms after the press and
        /// the next ones every 33 ms. Telerik exposes both as settable properties.
        /// </summary>
        private const int Delay = 300, Interval = 33;
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); if (e.Button == MouseButtons.Left) { timer.Interval = Math.Max(1, Delay); timer.Start(); } }
        protected override void OnMouseUp(MouseEventArgs e) { timer.Stop(); base.OnMouseUp(e); }
        protected override void OnMouseLeave(EventArgs e) { timer.Stop(); base.OnMouseLeave(e); }
        protected override void Dispose(bool disposing) { if (disposing) timer.Dispose(); base.Dispose(disposing); }
    }

    /// <summary>A check box drawn as a push button; IsChecked and ToggleState follow Checked.</summary>
    public class RadToggleButton : CheckBox, ISupportInitialize
    {
        public RadToggleButton()
        {
            Appearance = Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
            RootElement = new RootRadElement(this, ButtonElement.ForHost());
        }
        public RootRadElement RootElement { get; }
        public virtual string ThemeName { get; set; }
        internal RadToggleButtonElement ButtonElement { get; } = new RadToggleButtonElement();
        public ContentAlignment ImageAlignment { get => ImageAlign; set => ImageAlign = value; }
        private DisplayStyle displayStyle = DisplayStyle.ImageAndText;
        private string text = string.Empty;
        private Image image;
        /// <summary>Which of text and image the button shows.</summary>
        public DisplayStyle DisplayStyle { get => displayStyle; set { displayStyle = value; ShowContent(); } }
        public override string Text { get => text; set { text = value ?? string.Empty; ShowContent(); } }
        public new Image Image { get => image; set { image = value; ShowContent(); } }
        private void ShowContent()
        {
            base.Text = displayStyle == DisplayStyle.Text || displayStyle == DisplayStyle.ImageAndText ? text : string.Empty;
            base.Image = displayStyle == DisplayStyle.Image || displayStyle == DisplayStyle.ImageAndText ? image : null;
        }
        public bool IsChecked { get => Checked; set => Checked = value; }
        /// <summary>
        /// Only On and Off exist here: setting Indeterminate unchecks the button, and the getter
        /// never returns it. In Telerik, a three-state toggle button can hold Indeterminate.
        /// </summary>
        public ToggleState ToggleState { get => Checked ? ToggleState.On : ToggleState.Off; set => Checked = value == ToggleState.On; }
        public event StateChangedEventHandler ToggleStateChanged;
        protected override void OnCheckedChanged(EventArgs e) { base.OnCheckedChanged(e); OnToggleStateChanged(new StateChangedEventArgs()); }
        protected virtual void OnToggleStateChanged(EventArgs e) => ToggleStateChanged?.Invoke(this, e as StateChangedEventArgs ?? new StateChangedEventArgs());
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadCheckBox : CheckBox, ISupportInitialize
    {
        public RadCheckBox() { RootElement = new RootRadElement(this, ButtonElement.ForHost()); }
        public RootRadElement RootElement { get; }
        public RadElement GetChildAt(int index) => RootElement.GetChildAt(index);
        public virtual string ThemeName { get; set; }
        internal RadCheckBoxElement ButtonElement { get; } = new RadCheckBoxElement();
        public ContentAlignment CheckAlignment { get => base.CheckAlign; set => base.CheckAlign = value; }
        public bool IsChecked { get => Checked; set => Checked = value; }
        public ToggleState ToggleState
        {
            get => CheckState == CheckState.Checked ? ToggleState.On : CheckState == CheckState.Indeterminate ? ToggleState.Indeterminate : ToggleState.Off;
            set => CheckState = value == ToggleState.On ? CheckState.Checked : value == ToggleState.Indeterminate ? CheckState.Indeterminate : CheckState.Unchecked;
        }
        public event StateChangedEventHandler ToggleStateChanged;
        protected override void OnCheckStateChanged(EventArgs e) { base.OnCheckStateChanged(e); ToggleStateChanged?.Invoke(this, new StateChangedEventArgs()); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadRadioButton : RadioButton, ISupportInitialize
    {
        public RadRadioButton() { RootElement = new RootRadElement(this, ButtonElement.ForHost()); }
        public RootRadElement RootElement { get; }
        public RadElement GetChildAt(int index) => RootElement.GetChildAt(index);
        public virtual string ThemeName { get; set; }
        internal RadRadioButtonElement ButtonElement { get; } = new RadRadioButtonElement();
        public bool IsChecked { get => Checked; set => Checked = value; }
        public CheckState CheckState { get => Checked ? CheckState.Checked : CheckState.Unchecked; set => Checked = value == CheckState.Checked; }
        /// <summary>A read-only button ignores clicks; its state changes only from code.</summary>
        public bool ReadOnly { get => !AutoCheck; set => AutoCheck = !value; }
        public ToggleState ToggleState { get => Checked ? ToggleState.On : ToggleState.Off; set => Checked = value == ToggleState.On; }
        public event StateChangedEventHandler ToggleStateChanged;
        public event EventHandler CheckStateChanged;
        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            ToggleStateChanged?.Invoke(this, new StateChangedEventArgs());
            CheckStateChanged?.Invoke(this, e);
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadLabel : Label, ISupportInitialize
    {
        public RadLabel() { AutoSize = true; RootElement = new RootRadElement(this, LabelElement.ForHost()); }
        public RootRadElement RootElement { get; }
        public RadElement GetChildAt(int index) => RootElement.GetChildAt(index);
        public virtual string ThemeName { get; set; }
        internal RadLabelElement LabelElement { get; } = new RadLabelElement();
        public ContentAlignment TextAlignment { get => TextAlign; set => TextAlign = value; }
        public ContentAlignment ImageAlignment { get => ImageAlign; set => ImageAlign = value; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadPanel : Panel, ISupportInitialize
    {
        public RadPanel() { RootElement = new RootRadElement(this, PanelElement.ForHost()); }
        public RootRadElement RootElement { get; }
        public RadElement GetChildAt(int index) => RootElement.GetChildAt(index);
        public virtual string ThemeName { get; set; }
        internal RadPanelElement PanelElement { get; } = new RadPanelElement();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadGroupBox : GroupBox, ISupportInitialize
    {
        public RadGroupBox() { RootElement = new RootRadElement(this, new RadPanelElement().ForHost()); }
        public RootRadElement RootElement { get; }
        public virtual string ThemeName { get; set; }
        public string HeaderText { get => Text; set => Text = value; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadTextBoxElement : LightVisualElement
    {
        internal RadTextBoxElement(TextBox box) { this.box = box; Children.Add(new RadTextBoxItem()); }
        private readonly TextBox box;
        public bool Focus() => box.Focus();
    }

    public class RadTextBox : TextBox, ISupportInitialize
    {
        public RadTextBox() { TextBoxElement = new RadTextBoxElement(this); RootElement = new RootRadElement(this, TextBoxElement.ForHost()); }
        public RootRadElement RootElement { get; }
        public virtual string ThemeName { get; set; }
        public RadTextBoxElement TextBoxElement { get; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ValueChangingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Only NewValue is carried here, while Telerik's ValueChangingEventArgs also gives
        /// OldValue.
        /// </summary>
        internal ValueChangingEventArgs(object newValue) { NewValue = newValue; }
        public object NewValue { get; }
    }
    public delegate void ValueChangingEventHandler(object sender, ValueChangingEventArgs e);

    public class RadSpinElement : LightVisualElement
    {
        public bool EnableMouseWheel { get; set; } = true;
    }

    /// <summary>A NumericUpDown; the mouse wheel only spins it while SpinElement.EnableMouseWheel is on.</summary>
    public class RadSpinEditor : NumericUpDown
    {
        public RadSpinEditor()
        {
            // Border, buttons (layout (layout (-, arrow button (arrow)))), text box element (text box item).
            SpinElement.Children.Add(new BorderPrimitive());
            SpinElement.Children.Add(new RadElement(new RadElement(new RadElement(new RadElement(), new RadElement(new RadItem())))));
            SpinElement.Children.Add(new RadElement(new RadTextBoxItem()));
            RootElement = new RootRadElement(this, SpinElement.ForHost());
        }
        public RootRadElement RootElement { get; }
        public RadElement GetChildAt(int index) => RootElement.GetChildAt(index);
        public virtual string ThemeName { get; set; }
        public RadSpinElement SpinElement { get; } = new RadSpinElement();
        public HorizontalAlignment TextAlignment { get => TextAlign; set => TextAlign = value; }
        public decimal? NullableValue { get => Value; set { if (value.HasValue) Value = value.Value; } }
        /// <summary>Every change, from code, the arrows or typing, is first offered to ValueChanging, which may refuse it.</summary>
        public new decimal Value
        {
            get => base.Value;
            set
            {
                value = Math.Max(Minimum, Math.Min(Maximum, value));
                if (value == base.Value) return;
                var e = new ValueChangingEventArgs(value);
                ValueChanging?.Invoke(this, e);
                if (!e.Cancel) base.Value = value;
                else UpdateEditText();
            }
        }
        public event ValueChangingEventHandler ValueChanging;
        public override void UpButton() { if (UserEdit) ValidateEditText(); Value += Increment; }
        public override void DownButton() { if (UserEdit) ValidateEditText(); Value -= Increment; }
        protected override void ValidateEditText()
        {
            if (decimal.TryParse(Text, out var typed)) { UserEdit = false; Value = typed; }
            UpdateEditText();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (SpinElement.EnableMouseWheel) base.OnMouseWheel(e);
            else if (e is HandledMouseEventArgs h) h.Handled = true;
        }
    }

    public class RadProgressBar : ProgressBar, ISupportInitialize
    {
        public RadProgressBar() { RootElement = new RootRadElement(this); }
        public RootRadElement RootElement { get; }
        public virtual string ThemeName { get; set; }
        public int Value1 { get => Value; set => Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

using System;
using System.ComponentModel;

namespace Vista.SystemManager.FrontPanel.Bindable
{
    /// <summary>
    /// One button of a front panel segment as the panel should show it: its label, colour,
    /// alternate (blink) colour, blink rate and dimming, and what pressing it does. Every change
    /// raises PropertyChanged.
    /// </summary>
    public class BindableColorButton : INotifyPropertyChanged
    {
        private int buttonIndex;
        private string text = string.Empty;
        private int colorIndex;
        private int alternateColorIndex;
        private bool blink2x;
        private bool dim;
        private ButtonFunction function = ButtonFunction.None;

        public event PropertyChangedEventHandler PropertyChanged;

        public int ButtonIndex
        {
            get { return buttonIndex; }
            set { set(ref buttonIndex, value, "ButtonIndex"); }
        }

        /// <summary>The label shown for the button.</summary>
        public string Text
        {
            get { return text; }
            set { set(ref text, value ?? string.Empty, "Text"); }
        }

        /// <summary>The label, under the name the saved panel layouts use.</summary>
        public string Label
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>Palette index of the colour.</summary>
        public int ColorIndex
        {
            get { return colorIndex; }
            set { set(ref colorIndex, value, "ColorIndex"); }
        }

        /// <summary>Palette index of the colour it blinks to; equal to ColorIndex for no blink.</summary>
        public int AlternateColorIndex
        {
            get { return alternateColorIndex; }
            set { set(ref alternateColorIndex, value, "AlternateColorIndex"); }
        }

        public bool Blink2x
        {
            get { return blink2x; }
            set { set(ref blink2x, value, "Blink2x"); }
        }

        public bool Dim
        {
            get { return dim; }
            set { set(ref dim, value, "Dim"); }
        }

        /// <summary>Whether the button shows lit (not dimmed), as a latched key shows pressed.</summary>
        public bool IsPressed
        {
            get { return !Dim; }
        }

        public ButtonFunction Function
        {
            get { return function; }
            set
            {
                if (function != value)
                {
                    function = value ?? ButtonFunction.None;
                    OnPropertyChanged("Function");
                }
            }
        }

        /// <summary>Sets label, colour and dimming at once; the button does not blink.</summary>
        public void SetButton(string text, FrontPanelColors color, bool dim)
        {
            int index = color == null ? 0 : color.Value;
            Text = text;
            ColorIndex = index;
            AlternateColorIndex = index;
            Dim = dim;
        }

        public void SetButton(string text, FrontPanelColors color)
        {
            SetButton(text, color, false);
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void set<T>(ref T field, T value, string name)
        {
            if (!Equals(field, value))
            {
                field = value;
                OnPropertyChanged(name);
            }
        }
    }
}

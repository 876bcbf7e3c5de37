/*
 * Keeps the display state of one front panel module (port, segment type, LCD mode, four text lines
 * and its keyed buttons) and reports changes through two events. The constructor hooks the Buttons
 * collection, so every button added to it is wired up and its changes come out as ButtonUpdated,
 * while changes to the segment's own properties and to the collection itself come out as
 * PropertyChanged. SetButton looks a button up by ButtonIndex and creates and adds one when it is
 * missing. Clear resets buttons and text in place but leaves the collection, port, type and LCD
 * mode as they are.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Vista.Controller;
using Vista.Controller.Modules;

namespace Vista.SystemManager.FrontPanel.Bindable
{
    /// <summary>
    /// One module of a front panel (a 2x8 or 4x4 key segment with its LCD) as the panel should
    /// show it. PropertyChanged tells of its own properties, ButtonUpdated of any change to one
    /// of its buttons (the sender is the button).
    /// </summary>
    public class BindableSegment : INotifyPropertyChanged
    {
        private int portID;
        private SegmentType segmentType = SegmentType.Other;
        private LcdDisplayMode lcdMode = LcdDisplayMode.ButtonRule;
        private string textLine1 = string.Empty;
        private string textLine2 = string.Empty;
        private string textLine3 = string.Empty;
        private string textLine4 = string.Empty;

        public BindableSegment()
        {
            // Buttons has a private setter, so this collection instance is never replaced and this
            // one subscription covers every later Add or Remove.
            Buttons = new ObservableCollection<BindableColorButton>();
            Buttons.CollectionChanged += buttons_CollectionChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangedEventHandler ButtonUpdated;

        public ObservableCollection<BindableColorButton> Buttons { get; private set; }

        public int PortID
        {
            get { return portID; }
            set { set(ref portID, value, "PortID"); }
        }

        public SegmentType SegmentType
        {
            get { return segmentType; }
            set { set(ref segmentType, value, "SegmentType"); }
        }

        public LcdDisplayMode LcdMode
        {
            get { return lcdMode; }
            set { set(ref lcdMode, value, "LcdMode"); }
        }

        public string TextLine1
        {
            get { return textLine1; }
            // A null becomes empty, so setting null on an empty line raises nothing.
            set { set(ref textLine1, value ?? string.Empty, "TextLine1"); }
        }

        public string TextLine2
        {
            get { return textLine2; }
            set { set(ref textLine2, value ?? string.Empty, "TextLine2"); }
        }

        public string TextLine3
        {
            get { return textLine3; }
            set { set(ref textLine3, value ?? string.Empty, "TextLine3"); }
        }

        public string TextLine4
        {
            get { return textLine4; }
            set { set(ref textLine4, value ?? string.Empty, "TextLine4"); }
        }

        /// <summary>The button with the index, null when the segment has none.</summary>
        public BindableColorButton GetButton(int buttonIndex)
        {
            // Matches the first button with that index; if two buttons share an index, only the
            // first is ever found.
            return Buttons.FirstOrDefault(b => b.ButtonIndex == buttonIndex);
        }

        /// <summary>Sets label, colour and dimming of a button, adding the button when it is missing.</summary>
        public BindableColorButton SetButton(int buttonIndex, string text, FrontPanelColors color, bool dim)
        {
            BindableColorButton button = GetButton(buttonIndex);
            if (button == null)
            {
                // ButtonIndex is set before Add, so it raises no ButtonUpdated; the Add then
                // raises PropertyChanged "Buttons" and subscribes the button before its label and
                // colour are set.
                button = new BindableColorButton() { ButtonIndex = buttonIndex };
                Buttons.Add(button);
            }
            // Raises ButtonUpdated once for each of Text, ColorIndex, AlternateColorIndex and Dim
            // that actually changes, with the button as sender.
            button.SetButton(text, color, dim);
            return button;
        }

        public BindableColorButton SetButton(int buttonIndex, string text, FrontPanelColors color)
        {
            return SetButton(buttonIndex, text, color, false);
        }

        /// <summary>Turns every button off, without label, and empties the text lines.</summary>
        public void Clear()
        {
            // Buttons stay in the collection, so no "Buttons" notification is raised; only
            // properties that change raise ButtonUpdated.
            foreach (BindableColorButton button in Buttons)
            {
                button.SetButton(string.Empty, FrontPanelColors.Off, false);
                button.Blink2x = false;
                button.Function = ButtonFunction.None;
            }
            TextLine1 = string.Empty;
            TextLine2 = string.Empty;
            TextLine3 = string.Empty;
            TextLine4 = string.Empty;
        }

        private void buttons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (BindableColorButton button in e.NewItems)
                {
                    // New buttons are subscribed and removed ones unsubscribed, so a removed
                    // button no longer raises ButtonUpdated.
                    button.PropertyChanged += button_PropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (BindableColorButton button in e.OldItems)
                {
                    button.PropertyChanged -= button_PropertyChanged;
                }
            }
            OnPropertyChanged("Buttons");
        }

        private void button_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = ButtonUpdated;
            if (handler != null)
            {
                // Forwards the button's own event args, so listeners see the button's property
                // name, such as "Dim", not a segment property.
                handler(sender, e);
            }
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
            // Uses object.Equals, so setting a property to its current value raises no event.
            if (!Equals(field, value))
            {
                field = value;
                OnPropertyChanged(name);
            }
        }
    }
}

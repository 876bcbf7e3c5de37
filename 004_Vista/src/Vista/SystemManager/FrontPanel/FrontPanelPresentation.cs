/*
 * Keeps the front panel layout as an observable list of segments and turns any change a segment
 * reports into a DislayUpdated event, which callers can suspend and later release as one deferred
 * event. The layout can be copied into a Segment for output, or packed into and restored from a
 * compact byte array whose read order must mirror the write order exactly. Segments added to the
 * collection, including those created while reading bytes, are hooked up automatically by the
 * collection-changed handler.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Vista.Controller;
using Vista.Controller.Modules;
using Vista.SystemManager.FrontPanel.Bindable;

namespace Vista.SystemManager.FrontPanel
{
    public class FrontPanelPresentation
    {
        public event EventHandler DislayUpdated;

        public ObservableCollection<BindableSegment> Segments { get; private set; }

        public bool DisplayUpdatesSuspended { get; private set; }

        public FrontPanelPresentation()
            : this(false)
        {
        }

        public FrontPanelPresentation(bool initializeDefaultModules)
        {
            Segments = new ObservableCollection<BindableSegment>();
            // Subscribing before the default segments are added means they get their button and
            // property handlers too.
            Segments.CollectionChanged += Segments_CollectionChanged;

            if (initializeDefaultModules == true)
            {
                // The optional defaults are two 2x8 segments on ports 0 and 1 and one 4x4 segment
                // on port 2.
                Segments.Add(new BindableSegment() { PortID = 0, SegmentType = SegmentType.Segment2x8 });
                Segments.Add(new BindableSegment() { PortID = 1, SegmentType = SegmentType.Segment2x8 });
                Segments.Add(new BindableSegment() { PortID = 2, SegmentType = SegmentType.Segment4x4 });
            }
        }

        /// <summary>
        /// Segments that leave the list through a remove or replace are unhooked, so they stop
        /// driving display events.
        /// </summary>
        void Segments_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if ((e.NewItems != null) && (e.NewItems.Count > 0))
            {
                foreach (BindableSegment bs in e.NewItems)
                {
                    bs.ButtonUpdated += segment_ButtonUpdated;
                    bs.PropertyChanged += segment_PropertyChanged;
                }
            }
            if ((e.OldItems != null) && (e.OldItems.Count > 0))
            {
                foreach (BindableSegment bs in e.OldItems)
                {
                    bs.ButtonUpdated -= segment_ButtonUpdated;
                    bs.PropertyChanged -= segment_PropertyChanged;
                }
            }
        }

        private void segment_ButtonUpdated(object sender, PropertyChangedEventArgs e)
        {
            OnDisplayUpdated();
        }

        private void segment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnDisplayUpdated();
        }

        public void SuspendDisplayUpdatedEvent()
        {
            DisplayUpdatesSuspended = true;
        }

        /// <summary>
        /// Clears the flag and raises a single event if any update arrived while suspended, so
        /// three button changes during a suspension produce one event here.
        /// </summary>
        public void ResumeDisplayUpdatedEvents(bool raiseIfRequired)
        {
            DisplayUpdatesSuspended = false;
            if (displayUpdatePending)
            {
                OnDisplayUpdated();
            }
        }

        /// <summary>
        /// Set only while updates are suspended and at least one handler is attached; cleared each
        /// time the event is actually raised.
        /// </summary>
        bool displayUpdatePending = false;
        protected void OnDisplayUpdated()
        {
            // With no handler attached, updates are dropped rather than remembered.
            if (DislayUpdated != null)
            {
                if (DisplayUpdatesSuspended)
                {
                    displayUpdatePending = true;
                    return;
                }
                DislayUpdated(this, EventArgs.Empty);
                displayUpdatePending = false;
            }
        }

        /// <summary>
        /// Returns the first segment on that port, or null if there is none.
        /// </summary>
        public BindableSegment GetSegment(int portID)
        {
            return (from s in Segments where s.PortID == portID select s).FirstOrDefault();
        }

        /// <summary>
        /// Copies the segment with the target's port into the target, or clears the target if no
        /// segment matches. After the buttons, ButtonRule mode builds the display from the buttons,
        /// Segment mode writes the four text lines, and any other mode leaves the display as it is.
        /// </summary>
        public void Serialize(Segment target)
        {
            if (target == null)
                return;

            BindableSegment source = (from s in Segments where s.PortID == target.PortID select s).FirstOrDefault();
            if (source == null)
            {
                target.Clear();
                return;
            }

            foreach (BindableColorButton button in source.Buttons)
            {
                target.SetButton(button.ButtonIndex, button.Text, button.ColorIndex, button.AlternateColorIndex, button.Dim);
            }

            if (source.LcdMode == LcdDisplayMode.ButtonRule)
            {
                target.SetDisplayFromButtons();
            }
            else if (source.LcdMode == LcdDisplayMode.Segment)
            {
                target.SetDisplay(source.TextLine1, source.TextLine2, source.TextLine3, source.TextLine4);
            }
        }

        public byte[] Serialize()
        {
            byte[] result;
            using (MemoryStream stream = new MemoryStream())
            {
                stream.WriteByte((byte)Segments.Count);
                foreach (BindableSegment segment in Segments)
                {
                    stream.WriteByte((byte)segment.PortID);
                    stream.WriteByte((byte)segment.SegmentType);
                    stream.WriteByte((byte)segment.LcdMode);
                    setStreamFromText(segment.TextLine1, stream);
                    setStreamFromText(segment.TextLine2, stream);
                    if (segment.SegmentType == SegmentType.Segment4x4)
                    {
                        setStreamFromText(segment.TextLine3, stream);
                        setStreamFromText(segment.TextLine4, stream);
                    }

                    stream.WriteByte((byte)segment.Buttons.Count);
                    foreach (BindableColorButton button in segment.Buttons)
                    {
                        stream.WriteByte((byte)button.ButtonIndex);
                        stream.WriteByte((byte)button.AlternateColorIndex);
                        stream.WriteByte((byte)button.ColorIndex);
                        setStreamFromText(button.Label, stream);

                        // Bit 0x01 holds Blink2x and bit 0x02 holds Dim; Deserialize tests the
                        // same bits.
                        byte buttonOptions = 0;
                        if (button.Blink2x == true)
                            buttonOptions |= 0x01;
                        if (button.Dim == true)
                            buttonOptions |= 0x02;
                        stream.WriteByte(buttonOptions);
                    }
                }
                stream.Flush();
                result = stream.ToArray();
            }
            return result;
        }

        public void Deserialize(byte[] data)
        {
            if ((data == null) || (data.Length == 0))
                return;

            Deserialize(data, 0);
        }

        public void Deserialize(byte[] data, int readOffset)
        {
            if ((data == null) || (data.Length == 0))
                return;
            // The stream covers the data from readOffset to the end, so the segment count is read
            // at readOffset.
            using (MemoryStream stream = new MemoryStream(data, readOffset, data.Length - readOffset))
            {
                int segCount = stream.ReadByte();
                for (int segIndex = 0; segIndex < segCount; segIndex++)
                {
                    int portID = stream.ReadByte();
                    // Existing segments are updated in place by port, and segments not named in
                    // the data keep their current settings.
                    BindableSegment segment = GetSegment(portID);
                    if (segment == null) //this is the rare case where the designer didn't take into account the additional module
                    {
                        segment = new BindableSegment() { PortID = portID };
                        Segments.Add(segment);
                    }
                    segment.SegmentType = (SegmentType)stream.ReadByte();
                    segment.LcdMode = (LcdDisplayMode)stream.ReadByte();
                    segment.TextLine1 = getTextFromStream(stream);
                    segment.TextLine2 = getTextFromStream(stream);
                    if (segment.SegmentType == SegmentType.Segment4x4)
                    {
                        segment.TextLine3 = getTextFromStream(stream);
                        segment.TextLine4 = getTextFromStream(stream);
                    }

                    int btnCount = stream.ReadByte();
                    for (int btnIndex = 0; btnIndex < btnCount; btnIndex++)
                    {
                        int btnID = stream.ReadByte();
                        // Buttons are matched by index in the same way, and those not named in the
                        // data are left untouched.
                        BindableColorButton button = segment.GetButton(btnID);
                        if (button == null) //the rare case where the designer didn't take into account the additional module configuration.
                        {
                            button = new BindableColorButton();
                            button.ButtonIndex = btnID;
                            segment.Buttons.Add(button);
                        }
                        // Alternate colour is read before colour, matching the write order.
                        button.AlternateColorIndex = stream.ReadByte();
                        button.ColorIndex = stream.ReadByte();
                        button.Label = getTextFromStream(stream);

                        byte buttonOptions = (byte)stream.ReadByte();
                        button.Blink2x = (buttonOptions & 0x01) > 0;
                        button.Dim = (buttonOptions & 0x02) > 0;
                    }
                }
            }
        }

        /// <summary>
        /// Text is a length byte followed by one byte per character, each widened back to a char; a
        /// length of 0 gives an empty string, so null text written by setStreamFromText reads back
        /// as empty.
        /// </summary>
        private string getTextFromStream(Stream source)
        {
            int len = source.ReadByte();
            if (len == 0)
                return string.Empty;
            StringBuilder sb = new StringBuilder(40);
            for (int i = 0; i < len; i++)
            {
                sb.Append((char)source.ReadByte());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the length byte and then each character's low byte, so "AB" becomes 02 41 42, and
        /// null or empty text becomes a single 0.
        /// </summary>
        private void setStreamFromText(string text, Stream target)
        {
            if (string.IsNullOrEmpty(text))
            {
                target.WriteByte(0);
                return;
            }
            target.WriteByte((byte)text.Length);
            foreach (char ch in text)
            {
                target.WriteByte((byte)ch);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading;
using FenvoRix;
using Vista.Controller;
using Vista.Controller.Modules;
using Vista.Diagnostics;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.SystemManager.Cricket.LE.Packets;
using Vista.SystemManager.FrontPanel;

namespace Vista.SystemManager.Cricket
{
    /// <summary>
    /// The front panel of an X20 frame, driven through the control processor (CP, slot 0, port
    /// 10): two 2x8 key segments on ports 0 and 1 and a 4x4 segment on port 2. A CP config packet
    /// per segment sets its key colours and LCD text; the CP status packet carries the queue of
    /// key presses, which is read every 50 ms and reported through FrontPanelButtonPressed.
    /// Each config packet also tells the CP up to which queue revision the presses were handled.
    /// </summary>
    public class CricketFrontPanel
    {
        public const int ControlProcessorSlot = 0;
        public const int ControlProcessorPort = 10;
        private const int pollInterval = 50;

        private readonly CricketUSB usb;
        private readonly object writeLock = new object();
        private readonly List<Segment> segments = new List<Segment>();
        private Thread pollThread;
        private volatile bool running;
        private ushort lastQueueRevision;
        private bool queueRevisionKnown;

        public CricketFrontPanel(CricketUSB usb)
        {
            this.usb = usb;
            segments.Add(new Segment(0, SegmentType.Segment2x8));
            segments.Add(new Segment(1, SegmentType.Segment2x8));
            segments.Add(new Segment(2, SegmentType.Segment4x4));
        }

        /// <summary>A key of the panel went down (pressed true) or up.</summary>
        public event ButtonPressHandler FrontPanelButtonPressed;

        public bool Running
        {
            get { return running; }
        }

        public void Startup()
        {
            Startup(true);
        }

        /// <summary>
        /// Clears the key queue and starts reading key presses. A panel that is not used
        /// (enabled false) is left dark and never read.
        /// </summary>
        public void Startup(bool enabled)
        {
            Shutdown();
            if (!enabled || usb == null)
            {
                return;
            }

            lock (writeLock)
            {
                foreach (Segment segment in segments)
                {
                    segment.Clear();
                }
                queueRevisionKnown = false;
                CPConfigPacket clear = new CPConfigPacket();
                clear.PortNumber = 0;
                clear.SetFromSegment(segments[0]);
                clear.ClearUIQueue = true;
                writeConfig(clear);
            }

            running = true;
            pollThread = new Thread(pollWorker);
            pollThread.Name = "Cricket Front Panel";
            pollThread.IsBackground = true;
            pollThread.Start();
        }

        public void Shutdown()
        {
            running = false;
            Thread thread = pollThread;
            pollThread = null;
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(1000);
            }
        }

        /// <summary>
        /// The four lines of text the LCD of the 4x4 segment shows; its 80 display characters
        /// are four lines of 20. Empty when there is no 4x4 segment.
        /// </summary>
        public string Current4x4TextLine1 { get { return get4x4Line(0); } }
        public string Current4x4TextLine2 { get { return get4x4Line(1); } }
        public string Current4x4TextLine3 { get { return get4x4Line(2); } }
        public string Current4x4TextLine4 { get { return get4x4Line(3); } }

        private string get4x4Line(int line)
        {
            const int lines = 4;
            lock (writeLock)
            {
                foreach (Segment segment in segments)
                {
                    if (segment.SegmentType != SegmentType.Segment4x4)
                    {
                        continue;
                    }
                    string text = segment.GetDisplayText() ?? string.Empty;
                    int width = text.Length / lines;
                    if (width == 0)
                    {
                        return string.Empty;
                    }
                    return text.Substring(line * width, width).TrimEnd();
                }
            }
            return string.Empty;
        }

        /// <summary>Shows the presentation: each segment takes the keys and text of its port.</summary>
        public void UpdateFrontPanel(FrontPanelPresentation presentation)
        {
            if (presentation == null)
            {
                return;
            }
            lock (writeLock)
            {
                foreach (Segment segment in segments)
                {
                    presentation.Serialize(segment);
                    sendSegment(segment);
                }
            }
        }

        /// <summary>
        /// Shows a system message on the LCD of the 4x4 segment and darkens the keys; the other
        /// segments show the product name.
        /// </summary>
        public void UpdateFrontPanel(FrontPanelDisplayCommand command)
        {
            string[] message = getMessage(command);
            lock (writeLock)
            {
                foreach (Segment segment in segments)
                {
                    segment.Clear();
                    if (segment.SegmentType == SegmentType.Segment4x4)
                    {
                        segment.SetDisplay(message);
                    }
                    else
                    {
                        segment.SetDisplay("Vista", string.Empty);
                    }
                    sendSegment(segment);
                }
            }
        }

        private static string[] getMessage(FrontPanelDisplayCommand command)
        {
            switch (command)
            {
                case FrontPanelDisplayCommand.Initializing:
                    return new string[] { "Initializing", "Please wait..." };
                case FrontPanelDisplayCommand.InitializingUSB:
                    return new string[] { "Initializing", "USB" };
                case FrontPanelDisplayCommand.InitializingChannels:
                    return new string[] { "Initializing", "Channels" };
                case FrontPanelDisplayCommand.FirmwareUpdateBegin:
                    return new string[] { "Firmware update", "in progress.", "Do not power off" };
                case FrontPanelDisplayCommand.FirmwareUpdateComplete:
                    return new string[] { "Firmware update", "complete" };
                case FrontPanelDisplayCommand.ErasePromsBegin:
                    return new string[] { "Erasing PROMs", "Do not power off" };
                case FrontPanelDisplayCommand.ErasePromEnd:
                    return new string[] { "PROMs erased" };
                case FrontPanelDisplayCommand.NetworkSuccess:
                    return new string[] { "Network", "configured" };
                case FrontPanelDisplayCommand.NetworkError:
                    return new string[] { "Network", "error" };
                case FrontPanelDisplayCommand.MissingLicense:
                    return new string[] { "License", "missing" };
                case FrontPanelDisplayCommand.DeepPowerCycleRequired:
                    return new string[] { "Power off the", "frame for 30 s", "then power on" };
                case FrontPanelDisplayCommand.ClearDisplay:
                    return new string[0];
                default:
                    return new string[] { "Ready" };
            }
        }

        private void sendSegment(Segment segment)
        {
            CPConfigPacket packet = new CPConfigPacket();
            packet.PortNumber = (ushort)segment.PortID;
            packet.SetFromSegment(segment);
            writeConfig(packet);
        }

        /// <summary>Writes a config packet, telling the CP the last key queue revision handled.</summary>
        private void writeConfig(CPConfigPacket packet)
        {
            if (usb == null)
            {
                return;
            }
            packet.UIQueueRevProcessed = lastQueueRevision;
            if (!usb.WritePacket(packet, ControlProcessorSlot, ControlProcessorPort, PacketType.Config, 0, 0, 0))
            {
                TraceQueue.Trace("Failed to write the front panel config for port " + packet.PortNumber, TracingLevel.Warning, this);
            }
        }

        private void pollWorker()
        {
            while (running)
            {
                try
                {
                    pollOnce();
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception reading the front panel: " + ex.Message, TracingLevel.Warning, this);
                }
                Thread.Sleep(pollInterval);
            }
        }

        private void pollOnce()
        {
            CPStatusPacket status = new CPStatusPacket();
            if (!usb.GetPacket(status, ControlProcessorSlot, ControlProcessorPort, PacketType.Status, 0, 0, 0))
            {
                return;
            }
            ushort revision = status.CmdQueueRevision;
            if (queueRevisionKnown && revision == lastQueueRevision)
            {
                return;
            }
            bool firstRead = !queueRevisionKnown;
            List<UICueCmd> presses = status.GetCmdQueue();
            lock (writeLock)
            {
                lastQueueRevision = revision;
                queueRevisionKnown = true;
                // Acknowledge through the segment that is shown anyway.
                sendSegment(segments[0]);
            }
            // Presses queued before this panel started belong to nobody.
            if (firstRead)
            {
                return;
            }
            ButtonPressHandler handler = FrontPanelButtonPressed;
            if (handler == null)
            {
                return;
            }
            foreach (UICueCmd press in presses)
            {
                handler(press.PortID, press.ControlID, press.IsPressed);
            }
        }
    }
}

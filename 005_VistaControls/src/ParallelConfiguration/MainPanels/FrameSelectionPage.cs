/*
 * Keeps one IndividualFrameSelector per frame ID, from 0 to count - 1, in a scrolling top-down
 * flow panel; numFrames sets the count from 1 to 8. Addresses from the server list become
 * SpyderFrame entries that every selector offers, including selectors added later. PanelLoad
 * pushes the shared configuration into the selectors. Changing the count or any selection writes
 * all chosen frames back, and PageBase ignores that write while a push is running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.ParallelConfiguration.MainPanels.Common;
using Vista.SystemManager.Net;

namespace Vista.Controls.ParallelConfiguration.MainPanels
{
    /// <summary>
    /// Chooses the frames of the configuration: one frame selector per frame ID, offering the
    /// frames found on the network (SetServerList), a virtual frame or none. The chosen frames
    /// are the SpyderFrames of the configuration, keyed by frame ID.
    /// </summary>
    public class FrameSelectionPage : PageBase, IServerListSubscriber
    {
        private const int MaxFrames = 8;

        private readonly NumericUpDown numFrames = new NumericUpDown() { Minimum = 1, Maximum = MaxFrames, Value = 1 };
        private readonly FlowLayoutPanel pnlFrames = new FlowLayoutPanel() { FlowDirection = FlowDirection.TopDown, AutoScroll = true, WrapContents = false };
        private readonly List<IndividualFrameSelector> selectors = new List<IndividualFrameSelector>();
        private List<SpyderFrame> foundFrames = new List<SpyderFrame>();

        public FrameSelectionPage()
        {
            Label lblCount = new Label() { Text = "Number of frames:", AutoSize = true, Location = new Point(10, 12) };
            numFrames.Location = new Point(120, 10);
            numFrames.Width = 50;
            numFrames.ValueChanged += numFrames_ValueChanged;
            pnlFrames.Location = new Point(10, 40);
            pnlFrames.Size = new Size(Width - 20, Height - 50);
            pnlFrames.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(lblCount);
            Controls.Add(numFrames);
            Controls.Add(pnlFrames);
            setSelectorCount(1);
        }

        public override string PanelName
        {
            get { return "Frame Selection"; }
        }

        public ServerListManager ServerList { get; set; }

        public override void PanelLoad()
        {
            Configuration.GUIDisplayMode = DisplayMode.Logo;
            pushToControls();
        }

        public void SetServerList(List<string> frameIPs)
        {
            foundFrames = new List<SpyderFrame>();
            foreach (string frameIP in frameIPs)
                foundFrames.Add(new SpyderFrame(0, frameIP, SpyderModels.Unknown));
            foreach (IndividualFrameSelector selector in selectors)
                selector.SetFramesList(foundFrames);
        }

        public void ClearServerList()
        {
            foundFrames = new List<SpyderFrame>();
            foreach (IndividualFrameSelector selector in selectors)
                selector.ClearFramesList();
        }

        protected override void performPushToControls(SpyderConfiguration config)
        {
            // The count is clamped to 1..8, so a configuration with no frames still shows one
            // selector, and one with 12 frames shows eight.
            int count = Math.Max(1, Math.Min(MaxFrames, config.SpyderFrames.Count));
            // Setting Value raises ValueChanged, which resizes the selectors and calls
            // setFromControls. The write is skipped because Editing is set during a push.
            numFrames.Value = count;
            setSelectorCount(count);
            foreach (IndividualFrameSelector selector in selectors)
            {
                SpyderFrame frame;
                // Only IDs 0 to count - 1 get a selector, so a frame stored under a higher ID (for
                // example 5 when there are 3 frames) is not shown.
                selector.SelectedFrame = config.SpyderFrames.TryGetValue(selector.FrameID, out frame) ? frame : null;
            }
        }

        protected override void performSetFromControls(SpyderConfiguration config)
        {
            // The dictionary is rebuilt from the selectors alone. Selectors set to none and frames
            // without a selector are dropped; for example, lowering the count from 3 to 2 removes
            // frame 2 from the configuration.
            config.SpyderFrames.Clear();
            foreach (IndividualFrameSelector selector in selectors)
            {
                SpyderFrame frame = selector.SelectedFrame;
                if (frame != null)
                    config.SpyderFrames[selector.FrameID] = frame;
            }
        }

        private void numFrames_ValueChanged(object sender, EventArgs e)
        {
            setSelectorCount((int)numFrames.Value);
            // A new count is written straight back, so the configuration matches the selectors
            // shown.
            setFromControls();
        }

        private void setSelectorCount(int count)
        {
            while (selectors.Count < count)
            {
                // FrameID equals the list position. Selectors are only added and removed at the
                // end, so the IDs stay 0..count - 1 with no gaps.
                IndividualFrameSelector selector = new IndividualFrameSelector() { FrameID = selectors.Count };
                selector.ClearFramesList();
                selector.SetFramesList(foundFrames);
                selector.SelectionChanged += (s, e) => setFromControls();
                selectors.Add(selector);
                pnlFrames.Controls.Add(selector);
            }
            while (selectors.Count > count)
            {
                IndividualFrameSelector selector = selectors[selectors.Count - 1];
                selectors.RemoveAt(selectors.Count - 1);
                pnlFrames.Controls.Remove(selector);
                // Removed selectors leave the control tree and are not reused, so they are
                // disposed.
                selector.Dispose();
            }
        }
    }
}

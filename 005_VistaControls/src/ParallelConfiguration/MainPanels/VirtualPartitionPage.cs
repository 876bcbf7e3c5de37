/*
 * Binds the virtual partition settings of the shared Configuration to a column of controls on the
 * left, and runs partition generation from a button that shows its messages in a list on the
 * right. The constructor stacks each control below the previous one. It wires the frame rate,
 * preview and preview format controls to setFromControls. performPushToControls and
 * performSetFromControls copy those same four values between a SpyderConfiguration and the
 * controls. PanelLoad switches the display to partition mode before pushing values in, and the
 * force check box is read only when Generate is clicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.ParallelConfiguration.MainPanels.Common;
using Vista.Controls.ParallelConfiguration.PropertyPanels;
using Vista.Diagnostics;

namespace Vista.Controls.ParallelConfiguration.MainPanels
{
    /// <summary>
    /// Divides the pixel spaces into virtual partitions (VIs) over the frames: the VI frame rate
    /// and mode and the system preview (and its format) are chosen here, and Generate runs the configuration
    /// guesser, listing what it reports.
    /// </summary>
    public class VirtualPartitionPage : PageBase
    {
        private readonly FrameRateSelector frameRateSelector = new FrameRateSelector();
        private readonly CheckBox chkPreview = new CheckBox() { Text = "System preview output", AutoSize = true };
        private readonly ComboBox cbPreviewFormat = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly CheckBox chkForce = new CheckBox() { Text = "Allow an invalid configuration", AutoSize = true };
        private readonly Button btnGenerate = new Button() { Text = "Generate Partitions" };
        private readonly ListBox lstMessages = new ListBox() { HorizontalScrollbar = true };

        public VirtualPartitionPage()
        {
            frameRateSelector.Location = new Point(10, 10);
            frameRateSelector.SelectionChanged += (s, e) => setFromControls();
            chkPreview.Location = new Point(10, frameRateSelector.Bottom + 8);
            chkPreview.CheckedChanged += (s, e) => setFromControls();
            cbPreviewFormat.Location = new Point(10, chkPreview.Bottom + 4);
            // Items are the factory list's keys as objects, and performSetFromControls casts the
            // selection back to FactoryOutputFormat, so those keys must be of that type.
            foreach (object format in Configuration.FactoryOutputList.Keys)
                cbPreviewFormat.Items.Add(format);
            cbPreviewFormat.SelectedIndexChanged += (s, e) => setFromControls();
            chkForce.Location = new Point(10, cbPreviewFormat.Bottom + 8);
            btnGenerate.Location = new Point(10, chkForce.Bottom + 8);
            btnGenerate.Width = 140;
            btnGenerate.Click += btnGenerate_Click;
            // The list starts at x = 230 or further right, whatever the selector's width: a
            // selector ending at x = 180 gives Left = max(180, 220) + 10 = 230.
            lstMessages.Location = new Point(Math.Max(frameRateSelector.Right, 220) + 10, 10);
            // The size comes from the page's size at construction, leaving 10 pixels to the right
            // and below; the anchors then keep those margins as the page resizes.
            lstMessages.Size = new Size(Width - lstMessages.Left - 10, Height - 20);
            lstMessages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.AddRange(new Control[] { frameRateSelector, chkPreview, cbPreviewFormat, chkForce, btnGenerate, lstMessages });
        }

        public override string PanelName
        {
            get { return "Virtual Partitions"; }
        }

        public override InfoBase LoadInfoObject
        {
            // ConfigPanelBase maps a HardwareAssignmentInfo to the VI partition panel of the whole
            // configuration.
            get { return new HardwareAssignmentInfo(0); }
        }

        public override void PanelLoad()
        {
            Configuration.GUIDisplayMode = DisplayMode.Partitions;
            pushToControls();
        }

        protected override void performPushToControls(SpyderConfiguration config)
        {
            frameRateSelector.SelectedFieldRate = config.VIFieldRate;
            frameRateSelector.SelectedMode = config.Mode;
            chkPreview.Checked = config.PreviewEnabled;
            // A preview format the factory list lacks shows as the first one listed.
            cbPreviewFormat.SelectedItem = config.PreviewFormat;
            if (cbPreviewFormat.SelectedItem == null && cbPreviewFormat.Items.Count > 0)
                cbPreviewFormat.SelectedIndex = 0;
        }

        protected override void performSetFromControls(SpyderConfiguration config)
        {
            config.VIFieldRate = frameRateSelector.SelectedFieldRate;
            config.Mode = frameRateSelector.SelectedMode;
            config.PreviewEnabled = chkPreview.Checked;
            // With no selection, as when the factory list is empty, the configuration keeps its
            // preview format.
            if (cbPreviewFormat.SelectedItem != null)
                config.PreviewFormat = (FactoryOutputFormat)cbPreviewFormat.SelectedItem;
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            List<TracingEvent> messages;
            bool isGenericError;
            Configuration.GenerateVIAndHardwareConfiguration(out messages, chkForce.Checked, out isGenericError);
            // The list is cleared on each click, so it shows only the latest run's messages, in
            // the order they were reported.
            lstMessages.Items.Clear();
            foreach (TracingEvent message in messages)
                lstMessages.Items.Add(message.Message);
        }
    }
}

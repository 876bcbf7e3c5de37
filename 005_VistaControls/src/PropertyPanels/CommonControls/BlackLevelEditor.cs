using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    /// <summary>
    /// Edits the black level compensation of one channel of a DX4 output: the black level and,
    /// per edge, whether the compensation is applied there. Edits go straight into CurrentOutput
    /// and are announced with ValueChanged; applying them is left to the owner.
    /// </summary>
    public class BlackLevelEditor : UserControl
    {
        private static readonly OutputEdge[] edges = { OutputEdge.Top, OutputEdge.Left, OutputEdge.Bottom, OutputEdge.Right };

        private readonly ComboBox cbChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly Label lblBlackLevel = new Label { Text = "Black Level:", Dock = DockStyle.Top, AutoSize = true };
        private readonly NumericUpDown udBlackLevel = new NumericUpDown { Minimum = 0, Maximum = 255, Dock = DockStyle.Top };
        private readonly CheckBox[] chkEdges = new CheckBox[edges.Length];
        private OutputConfigDX4 currentOutput;
        private bool editing;

        public event EventHandler ValueChanged;

        public BlackLevelEditor()
        {
            for (int i = 0; i < 4; i++)
                cbChannel.Items.Add("Output " + (i + 1));
            cbChannel.SelectedIndex = 0;

            for (int i = 0; i < edges.Length; i++)
            {
                chkEdges[i] = new CheckBox { Text = edges[i] + " Edge", Dock = DockStyle.Top };
                chkEdges[i].CheckedChanged += value_Changed;
            }
            // Controls docked to the top are laid out last added first, so they are added bottom up.
            for (int i = edges.Length - 1; i >= 0; i--)
                Controls.Add(chkEdges[i]);
            Controls.Add(udBlackLevel);
            Controls.Add(lblBlackLevel);
            Controls.Add(cbChannel);

            cbChannel.SelectedIndexChanged += (s, e) => pushToControls();
            udBlackLevel.ValueChanged += value_Changed;
            MinimumSize = new Size(177, 0);
        }

        /// <summary>The output edited; setting it shows the selected channel's values.</summary>
        public OutputConfigDX4 CurrentOutput
        {
            get { return currentOutput; }
            set
            {
                currentOutput = value;
                pushToControls();
            }
        }

        /// <summary>The DX4 channel edited, 0 to 3 for outputs 1 to 4.</summary>
        public int SelectedDX4Channel
        {
            get { return cbChannel.SelectedIndex; }
            set { cbChannel.SelectedIndex = Math.Max(0, Math.Min(cbChannel.Items.Count - 1, value)); }
        }

        /// <summary>Whether the channel can be chosen; hidden, the editor stays on the selected channel.</summary>
        public bool ShowDX4Channels
        {
            get { return cbChannel.Visible; }
            set { cbChannel.Visible = value; }
        }

        private BlendData currentBlend => currentOutput?.GetBlendByChannelID(SelectedDX4Channel);

        private void pushToControls()
        {
            BlendData blend = currentBlend;
            editing = true;
            try
            {
                udBlackLevel.Enabled = blend != null;
                udBlackLevel.Value = blend == null ? 0 : Math.Max(0, Math.Min(255, blend.BlackLevel));
                for (int i = 0; i < edges.Length; i++)
                {
                    BlendEdge edge = blend?.GetEdge(edges[i]);
                    chkEdges[i].Enabled = edge != null;
                    chkEdges[i].Checked = edge != null && edge.BlacklevelEnabled;
                }
            }
            finally
            {
                editing = false;
            }
        }

        private void value_Changed(object sender, EventArgs e)
        {
            BlendData blend = currentBlend;
            if (editing || blend == null)
                return;

            blend.BlackLevel = (int)udBlackLevel.Value;
            for (int i = 0; i < edges.Length; i++)
            {
                BlendEdge edge = blend.GetEdge(edges[i]);
                if (edge != null)
                    edge.BlacklevelEnabled = chkEdges[i].Checked;
            }
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

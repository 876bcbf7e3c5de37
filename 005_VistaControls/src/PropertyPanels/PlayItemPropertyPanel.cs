/*
 * Edits one play item through text boxes, a field-rate drop-down and two spin editors. Current
 * takes the server's copy by ID through smc and falls back to the info object's copy.
 * pushToControls fills the editors whenever the info object changes or a data change carries the
 * PlayItems flag. setFromControls writes the editor values into that same object and stores it
 * with AddPlayItem. The Editing flag shared by both directions stops the change events raised
 * during a push from writing back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using Vista.Controls.ControlBaseClasses;
using Vista.Diagnostics;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// Edits a play item (name, clip, field rate, preroll and rollout frames), as
    /// PropertyPanelDisplay shows it for a PlayItemInfo. Each edit is stored with AddPlayItem,
    /// which replaces the item of the same ID.
    /// </summary>
    public class PlayItemPropertyPanel : PropertyPanelBase
    {
        private ZenrolioRadScrollablePanel scrollPanel;
        private ZenrolioRadCollapsiblePanel grpPlayItem;
        private ZenrolioRadLabel lblName;
        private ZenrolioRadTextBox txtName;
        private ZenrolioRadLabel lblClip;
        private ZenrolioRadTextBox txtClip;
        private ZenrolioRadLabel lblFps;
        private ZenrolioRadDropDownList cbFps;
        private ZenrolioRadLabel lblPreroll;
        private ZenrolioSpinEditorValueWrapper udPreroll;
        private ZenrolioRadLabel lblRollout;
        private ZenrolioSpinEditorValueWrapper udRollout;

        /// <summary>
        /// One drop-down item per FieldRate, with the value held as the enum so that it can be set
        /// from and cast back to FieldRate.
        /// </summary>
        public PlayItemPropertyPanel()
        {
            InitializeComponent();
            foreach (FieldRate r in Enum.GetValues(typeof(FieldRate)))
                cbFps.Items.Add(new RadListDataItem(r.ToString(), r));
            InitializePanelStartState(scrollPanel.PanelContainer);
        }

        /// <summary>
        /// The play item as the server holds it, else the one the info object carries.
        /// </summary>
        protected PlayItem Current
        {
            get
            {
                PlayItemInfo info = infoObject as PlayItemInfo;
                if (info == null) return null;
                // The lookup uses the ID of the info object's play item, so a newer server copy
                // wins over the copy the info object carries.
                PlayItem pi = smc == null ? null : smc.GetPlayItem(smc.CurrentAccessType, info.PlayItem.ID);
                return pi ?? info.PlayItem;
            }
        }

        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            pushToControls();
        }

        /// <summary>
        /// Only changes carrying the PlayItems bit reload the editors; the base handler runs for
        /// every change.
        /// </summary>
        protected override void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            base.OnDataObjectChanged(sender, e);
            if ((e.ChangeTypes & DataTypes.PlayItems) > 0)
                pushToControls();
        }

        protected void pushToControls()
        {
            if (Editing) return;
            try
            {
                // Filling the editors raises their change events, which reach setFromControls and
                // return there because Editing is set.
                Editing = true;
                PlayItem pi = Current;
                Enabled = pi != null;
                // Returning inside the try still runs the finally, so Editing is reset.
                if (pi == null) return;

                txtName.Text = pi.Name;
                txtClip.Text = pi.ClipName;
                cbFps.SelectedValue = pi.FPS;
                // The frame counts are clamped to 0..65535: a preroll of 70000 shows as 65535, and
                // -2 shows as 0.
                udPreroll.Value = Math.Max(udPreroll.Minimum, Math.Min(udPreroll.Maximum, pi.PrerollFrames));
                udRollout.Value = Math.Max(udRollout.Minimum, Math.Min(udRollout.Maximum, pi.RolloutFrames));
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Exception pushing play item to controls: " + e.Message);
            }
            finally
            {
                Editing = false;
            }
        }

        protected void setFromControls()
        {
            if (Editing || smc == null) return;
            try
            {
                Editing = true;
                // The editors are written straight into the object Current returns, which may be
                // the server's copy or the info object's.
                PlayItem pi = Current;
                if (pi == null) return;

                pi.Name = txtName.Text;
                pi.ClipName = txtClip.Text;
                // With no field rate selected, the item keeps its FPS.
                if (cbFps.SelectedValue != null)
                    pi.FPS = (FieldRate)cbFps.SelectedValue;
                pi.PrerollFrames = (int)udPreroll.Value;
                pi.RolloutFrames = (int)udRollout.Value;

                // Every edit re-sends the whole item, not just the changed field.
                smc.AddPlayItem(smc.CurrentAccessType, pi);
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Exception setting play item from controls: " + e.Message);
            }
            finally
            {
                Editing = false;
            }
        }

        private void valueChanged(object sender, EventArgs e)
        {
            setFromControls();
        }

        private void selectionChanged(object sender, PositionChangedEventArgs e)
        {
            setFromControls();
        }

        /// <summary>
        /// Writes only if a text actually changed, so leaving an unchanged box sends nothing to the
        /// server.
        /// </summary>
        private void text_Leave(object sender, EventArgs e)
        {
            PlayItem pi = Current;
            if (pi != null && (txtName.Text != pi.Name || txtClip.Text != pi.ClipName))
                setFromControls();
        }

        /// <summary>
        /// Return commits both texts; Escape throws away typed text by reloading the item.
        /// </summary>
        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                setFromControls();
            else if (e.KeyCode == Keys.Escape)
                pushToControls();
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Unlike the cue panel's helper, this one also sets the label's Name; the text is placed 3
        /// pixels below y so that it lines up with its editor.
        /// </summary>
        private static void styleLabel(ZenrolioRadLabel label, string name, string text, int y)
        {
            label.BackColor = Color.Transparent;
            label.Font = new Font("Roboto Condensed", 8.75F);
            label.ForeColor = Color.FromArgb(224, 224, 224);
            label.Location = new Point(12, y + 3);
            label.Name = name;
            label.Size = new Size(70, 17);
            label.Text = text;
            label.ThemeName = "CustomDarkTheme";
        }

        private void InitializeComponent()
        {
            scrollPanel = new ZenrolioRadScrollablePanel();
            grpPlayItem = new ZenrolioRadCollapsiblePanel();
            lblName = new ZenrolioRadLabel();
            txtName = new ZenrolioRadTextBox();
            lblClip = new ZenrolioRadLabel();
            txtClip = new ZenrolioRadTextBox();
            lblFps = new ZenrolioRadLabel();
            cbFps = new ZenrolioRadDropDownList();
            lblPreroll = new ZenrolioRadLabel();
            udPreroll = new ZenrolioSpinEditorValueWrapper();
            lblRollout = new ZenrolioRadLabel();
            udRollout = new ZenrolioSpinEditorValueWrapper();
            SuspendLayout();

            styleLabel(lblName, "lblName", "Name:", 8);
            txtName.Location = new Point(88, 8);
            txtName.Name = "txtName";
            txtName.Size = new Size(130, 23);
            txtName.TabIndex = 1;
            txtName.ThemeName = "CustomDarkTheme";
            txtName.KeyDown += new KeyEventHandler(text_KeyDown);
            txtName.Leave += new EventHandler(text_Leave);

            styleLabel(lblClip, "lblClip", "Clip:", 38);
            txtClip.Location = new Point(88, 38);
            txtClip.Name = "txtClip";
            txtClip.Size = new Size(130, 23);
            txtClip.TabIndex = 2;
            txtClip.ThemeName = "CustomDarkTheme";
            txtClip.KeyDown += new KeyEventHandler(text_KeyDown);
            txtClip.Leave += new EventHandler(text_Leave);

            styleLabel(lblFps, "lblFps", "Field Rate:", 68);
            cbFps.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            cbFps.Location = new Point(88, 68);
            cbFps.Name = "cbFps";
            cbFps.Size = new Size(130, 24);
            cbFps.TabIndex = 3;
            cbFps.ThemeName = "CustomDarkTheme";
            cbFps.SelectedIndexChanged += new PositionChangedEventHandler(selectionChanged);

            styleLabel(lblPreroll, "lblPreroll", "Preroll:", 98);
            udPreroll.Location = new Point(88, 98);
            udPreroll.Minimum = 0;
            udPreroll.Maximum = 65535;
            udPreroll.Name = "udPreroll";
            udPreroll.Size = new Size(81, 24);
            udPreroll.TabIndex = 4;
            udPreroll.ThemeName = "CustomDarkTheme";
            udPreroll.ValueChanged += new EventHandler(valueChanged);

            styleLabel(lblRollout, "lblRollout", "Rollout:", 128);
            udRollout.Location = new Point(88, 128);
            udRollout.Minimum = 0;
            udRollout.Maximum = 65535;
            udRollout.Name = "udRollout";
            udRollout.Size = new Size(81, 24);
            udRollout.TabIndex = 5;
            udRollout.ThemeName = "CustomDarkTheme";
            udRollout.ValueChanged += new EventHandler(valueChanged);

            grpPlayItem.Dock = DockStyle.Top;
            grpPlayItem.ForeColor = Color.FromArgb(224, 224, 224);
            grpPlayItem.HeaderText = "Play Item";
            grpPlayItem.Name = "grpPlayItem";
            grpPlayItem.PanelContainer.Controls.Add(lblName);
            grpPlayItem.PanelContainer.Controls.Add(txtName);
            grpPlayItem.PanelContainer.Controls.Add(lblClip);
            grpPlayItem.PanelContainer.Controls.Add(txtClip);
            grpPlayItem.PanelContainer.Controls.Add(lblFps);
            grpPlayItem.PanelContainer.Controls.Add(cbFps);
            grpPlayItem.PanelContainer.Controls.Add(lblPreroll);
            grpPlayItem.PanelContainer.Controls.Add(udPreroll);
            grpPlayItem.PanelContainer.Controls.Add(lblRollout);
            grpPlayItem.PanelContainer.Controls.Add(udRollout);
            grpPlayItem.PanelContainer.Size = new Size(238, 160);
            grpPlayItem.Size = new Size(238, 190);
            grpPlayItem.TabIndex = 0;
            grpPlayItem.ThemeName = "CustomDarkTheme";

            scrollPanel.BackColor = Color.FromArgb(30, 30, 30);
            scrollPanel.Dock = DockStyle.Fill;
            scrollPanel.Name = "scrollPanel";
            scrollPanel.PanelContainer.Controls.Add(grpPlayItem);
            scrollPanel.Size = new Size(240, 600);
            scrollPanel.ThemeName = "CustomDarkTheme";

            Controls.Add(scrollPanel);
            Name = "PlayItemPropertyPanel";
            Size = new Size(240, 600);
            ResumeLayout(false);
        }

        #endregion
    }
}

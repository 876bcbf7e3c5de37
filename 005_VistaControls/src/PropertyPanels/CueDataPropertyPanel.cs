/*
 * Keeps a set of editors and one cue's data in step, in both directions. Whenever the script or
 * the info object changes, pushToControls reads the cue data into the editors, taking it from the
 * script or, failing that, from the info object. setFromControls writes the editor values back
 * into the script's cue data, creating that data if it is absent, and then passes the script to
 * onScriptEdited. The Editing flag is shared by both directions, so change events raised while
 * pushToControls fills the editors never write back. Text boxes commit on Return or on leaving
 * with changed text; the drop-downs and the spin editor commit on every change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using Vista.Controls.ControlBaseClasses;
using Vista.Diagnostics;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// Edits the cue data of one cue of the current script (name, description, trigger and jump),
    /// as PropertyPanelDisplay shows it for a CueDataInfo. Edits go into the script's cue data
    /// and are sent on as a script edit.
    /// </summary>
    public class CueDataPropertyPanel : PropertyPanelBase
    {
        /// <summary>
        /// Set only by OnScriptChanged; while it is null, setFromControls writes nothing and
        /// Current falls back to the info object's cue data.
        /// </summary>
        private ScriptFile script;

        private ZenrolioRadScrollablePanel scrollPanel;
        private ZenrolioRadCollapsiblePanel grpCue;
        private ZenrolioRadLabel lblName;
        private ZenrolioRadTextBox txtName;
        private ZenrolioRadLabel lblDescription;
        private ZenrolioRadTextBox txtDescription;
        private ZenrolioRadLabel lblTrigger;
        private ZenrolioRadDropDownList cbTrigger;
        private ZenrolioRadLabel lblJumpType;
        private ZenrolioRadDropDownList cbJumpType;
        private ZenrolioRadLabel lblJumpTo;
        private ZenrolioSpinEditorValueWrapper udJumpTo;

        /// <summary>
        /// Each drop-down gets one item per enum value, with the name as its text and the enum
        /// value as its value, so SelectedValue can be set and read as the enum directly.
        /// </summary>
        public CueDataPropertyPanel()
        {
            InitializeComponent();
            foreach (CueTrigger t in Enum.GetValues(typeof(CueTrigger)))
                cbTrigger.Items.Add(new RadListDataItem(t.ToString(), t));
            foreach (JumpType j in Enum.GetValues(typeof(JumpType)))
                cbJumpType.Items.Add(new RadListDataItem(j.ToString(), j));
            InitializePanelStartState(scrollPanel.PanelContainer);
        }

        /// <summary>
        /// The cue this panel edits: the info object's index.
        /// </summary>
        protected int Cue
        {
            get { return infoObject == null ? -1 : infoObject.Index; }
        }

        /// <summary>
        /// The cue data of the current script for the cue, else the one the info object carries.
        /// </summary>
        protected CueData Current
        {
            get
            {
                // The script lookup is skipped when there is no script or no valid index.
                CueData cd = script == null || Cue < 0 ? null : script.GetCueData(Cue);
                if (cd == null && infoObject is CueDataInfo info)
                    cd = info.CueData;
                return cd;
            }
        }

        protected override void OnScriptChanged(object sender, ScriptFile script)
        {
            base.OnScriptChanged(sender, script);
            this.script = script;
            pushToControls();
        }

        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            pushToControls();
        }

        protected void pushToControls()
        {
            if (Editing) return;
            try
            {
                // Setting the editors below raises their change events, which call
                // setFromControls; it returns at once because Editing is already true.
                Editing = true;
                CueData cd = Current;
                // The panel stays enabled with no cue data as long as a script and a cue index
                // exist, because setFromControls can then create the data.
                Enabled = cd != null || (script != null && Cue >= 0);
                // A blank CueData stands in so the editors show default values instead of stale
                // ones.
                if (cd == null)
                    cd = new CueData();

                // The header counts from one: index 0 shows "Cue 1".
                grpCue.HeaderText = "Cue " + (Cue + 1);
                txtName.Text = cd.Name;
                txtDescription.Text = cd.Description;
                cbTrigger.SelectedValue = cd.TriggerType;
                cbJumpType.SelectedValue = cd.JumpType;
                // Clamped into the spin editor's range: a JumpTo of 70000 shows as 65535, and -5
                // shows as 0.
                udJumpTo.Value = Math.Max(udJumpTo.Minimum, Math.Min(udJumpTo.Maximum, cd.JumpTo));
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Exception pushing cue data to controls: " + e.Message);
            }
            finally
            {
                Editing = false;
            }
        }

        protected void setFromControls()
        {
            if (Editing || script == null || Cue < 0) return;
            try
            {
                Editing = true;
                CueData cd = script.GetCueData(Cue);
                if (cd == null)
                {
                    // The info object's cue data (or a new one) becomes the script's cue data.
                    CueDataInfo info = infoObject as CueDataInfo;
                    // AddCueData's return value is the object edited below.
                    cd = script.AddCueData(Cue, info != null && info.CueData != null ? info.CueData : new CueData());
                }

                cd.Name = txtName.Text;
                cd.Description = txtDescription.Text;
                // With nothing selected, the stored trigger and jump type are left as they were.
                if (cbTrigger.SelectedValue != null)
                    cd.TriggerType = (CueTrigger)cbTrigger.SelectedValue;
                if (cbJumpType.SelectedValue != null)
                    cd.JumpType = (JumpType)cbJumpType.SelectedValue;
                cd.JumpTo = (int)udJumpTo.Value;

                // This keeps the info object on the same object as the script, so Current returns
                // matching data either way.
                if (infoObject is CueDataInfo cdi)
                    cdi.CueData = cd;

                onScriptEdited(script);
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Exception setting cue data from controls: " + e.Message);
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
        /// This writes only when a text differs from the stored value, so moving focus through
        /// unchanged boxes raises no script edit. With no cue data it always tries, and
        /// setFromControls then creates the data if there is a script.
        /// </summary>
        private void text_Leave(object sender, EventArgs e)
        {
            CueData cd = Current;
            if (cd == null || txtName.Text != cd.Name || txtDescription.Text != cd.Description)
                setFromControls();
        }

        /// <summary>
        /// Return commits both text boxes at once; Escape discards typed text by reloading the
        /// stored values.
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
        /// The label sits 3 pixels below the editor's y so that its text lines up with the editor;
        /// labels start at x 12 and editors at x 88.
        /// </summary>
        private static void styleLabel(ZenrolioRadLabel label, string text, int y)
        {
            label.BackColor = Color.Transparent;
            label.Font = new Font("Roboto Condensed", 8.75F);
            label.ForeColor = Color.FromArgb(224, 224, 224);
            label.Location = new Point(12, y + 3);
            label.Size = new Size(70, 17);
            label.Text = text;
            label.ThemeName = "CustomDarkTheme";
        }

        private void InitializeComponent()
        {
            scrollPanel = new ZenrolioRadScrollablePanel();
            grpCue = new ZenrolioRadCollapsiblePanel();
            lblName = new ZenrolioRadLabel();
            txtName = new ZenrolioRadTextBox();
            lblDescription = new ZenrolioRadLabel();
            txtDescription = new ZenrolioRadTextBox();
            lblTrigger = new ZenrolioRadLabel();
            cbTrigger = new ZenrolioRadDropDownList();
            lblJumpType = new ZenrolioRadLabel();
            cbJumpType = new ZenrolioRadDropDownList();
            lblJumpTo = new ZenrolioRadLabel();
            udJumpTo = new ZenrolioSpinEditorValueWrapper();
            SuspendLayout();

            styleLabel(lblName, "Name:", 8);
            lblName.Name = "lblName";
            txtName.Location = new Point(88, 8);
            txtName.Name = "txtName";
            txtName.Size = new Size(130, 23);
            txtName.TabIndex = 1;
            txtName.ThemeName = "CustomDarkTheme";
            txtName.KeyDown += new KeyEventHandler(text_KeyDown);
            txtName.Leave += new EventHandler(text_Leave);

            styleLabel(lblDescription, "Description:", 38);
            lblDescription.Name = "lblDescription";
            txtDescription.Location = new Point(88, 38);
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new Size(130, 23);
            txtDescription.TabIndex = 2;
            txtDescription.ThemeName = "CustomDarkTheme";
            txtDescription.KeyDown += new KeyEventHandler(text_KeyDown);
            txtDescription.Leave += new EventHandler(text_Leave);

            styleLabel(lblTrigger, "Trigger:", 68);
            lblTrigger.Name = "lblTrigger";
            cbTrigger.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            cbTrigger.Location = new Point(88, 68);
            cbTrigger.Name = "cbTrigger";
            cbTrigger.Size = new Size(130, 24);
            cbTrigger.TabIndex = 3;
            cbTrigger.ThemeName = "CustomDarkTheme";
            cbTrigger.SelectedIndexChanged += new PositionChangedEventHandler(selectionChanged);

            styleLabel(lblJumpType, "Jump Type:", 98);
            lblJumpType.Name = "lblJumpType";
            cbJumpType.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            cbJumpType.Location = new Point(88, 98);
            cbJumpType.Name = "cbJumpType";
            cbJumpType.Size = new Size(130, 24);
            cbJumpType.TabIndex = 4;
            cbJumpType.ThemeName = "CustomDarkTheme";
            cbJumpType.SelectedIndexChanged += new PositionChangedEventHandler(selectionChanged);

            styleLabel(lblJumpTo, "Jump To:", 128);
            lblJumpTo.Name = "lblJumpTo";
            udJumpTo.Location = new Point(88, 128);
            udJumpTo.Minimum = 0;
            udJumpTo.Maximum = 65535;
            udJumpTo.Name = "udJumpTo";
            udJumpTo.Size = new Size(81, 24);
            udJumpTo.TabIndex = 5;
            udJumpTo.ThemeName = "CustomDarkTheme";
            udJumpTo.ValueChanged += new EventHandler(valueChanged);

            grpCue.Dock = DockStyle.Top;
            grpCue.ForeColor = Color.FromArgb(224, 224, 224);
            grpCue.HeaderText = "Cue";
            grpCue.Name = "grpCue";
            grpCue.PanelContainer.Controls.Add(lblName);
            grpCue.PanelContainer.Controls.Add(txtName);
            grpCue.PanelContainer.Controls.Add(lblDescription);
            grpCue.PanelContainer.Controls.Add(txtDescription);
            grpCue.PanelContainer.Controls.Add(lblTrigger);
            grpCue.PanelContainer.Controls.Add(cbTrigger);
            grpCue.PanelContainer.Controls.Add(lblJumpType);
            grpCue.PanelContainer.Controls.Add(cbJumpType);
            grpCue.PanelContainer.Controls.Add(lblJumpTo);
            grpCue.PanelContainer.Controls.Add(udJumpTo);
            grpCue.PanelContainer.Size = new Size(238, 160);
            grpCue.Size = new Size(238, 190);
            grpCue.TabIndex = 0;
            grpCue.ThemeName = "CustomDarkTheme";

            scrollPanel.BackColor = Color.FromArgb(30, 30, 30);
            scrollPanel.Dock = DockStyle.Fill;
            scrollPanel.Name = "scrollPanel";
            scrollPanel.PanelContainer.Controls.Add(grpCue);
            scrollPanel.Size = new Size(240, 600);
            scrollPanel.ThemeName = "CustomDarkTheme";

            Controls.Add(scrollPanel);
            Name = "CueDataPropertyPanel";
            Size = new Size(240, 600);
            ResumeLayout(false);
        }

        #endregion
    }
}

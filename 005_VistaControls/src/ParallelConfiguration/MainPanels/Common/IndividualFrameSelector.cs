/*
 * Pairs a dropdown of discovered frames, listed by IP address plus fixed "none" and "virtual"
 * entries, with a dropdown of frame models and a "..." button that opens a details dialog for the
 * chosen frame. The chosen frame is kept in a private field; user changes in either dropdown or
 * the dialog update that field and raise SelectionChanged. The shared editing flag marks
 * code-driven changes to the dropdowns so the change handlers and pushToControls stand down while
 * they happen. pushToControls looks up the fixed entries by their text, and those entries are
 * inserted by ClearFramesList.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FenvoRix;
using Vista.Diagnostics;

#endregion

namespace Vista.Controls.ParallelConfiguration.MainPanels.Common
{
    /// <summary>
    /// Allows a user to discover Spyder frames
    /// </summary>
    [DefaultEvent("SelectionChanged")]
    [DefaultProperty("FrameID")]
    public class IndividualFrameSelector : UserControl
    {
        /// <summary>
        /// Fixed entry texts: SetFramesList never prunes them, and both pushToControls and the
        /// SelectedFrame getter match on them by text.
        /// </summary>
        private const string virtualFrame = "< Virtual Frame >";
        private const string noFrame = "< None >";

        /// <summary>
        /// True while code itself is changing dropdown contents or selection, so handlers fired by
        /// those changes return at once instead of rewriting the frame or raising SelectionChanged.
        /// </summary>
        bool editing = false;

        #region Events & Accessors

        /// <summary>
        /// Event triggered when the user selects a frame and model.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Accessor for the event
        /// </summary>
        protected void onSelectionChanged(EventArgs e)
        {
            // With no subscribers this does nothing.
            if (this.SelectionChanged != null)
                this.SelectionChanged(this, e);
        }

        #endregion

        #region SelectedFrame
        /// <summary>
        /// Set only through the SelectedFrame setter, which builds a new SpyderFrame from the
        /// assigned value; the model handlers and dialog then edit this object in place.
        /// </summary>
        SpyderFrame selectedFrame;

        /// <summary>
        /// Get/Set the IP address of the currently selected frame.
        /// </summary>
        /// <remarks>
        /// The ID is preserved between setting/getting.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SpyderFrame SelectedFrame
        {
            get 
            {
                // "< None >" in the dropdown wins: null is returned whatever the field holds.
                if (this.cbFrames.Text == noFrame)
                    return null;

                // Each read yields a new object whose FrameID is replaced by this control's
                // FrameID.
                return new SpyderFrame(this.selectedFrame) { FrameID = this.FrameID };
            }
            set 
            {
                if (value == null)
                    this.selectedFrame = null;
                else
                    this.selectedFrame = new SpyderFrame(value);

                // Skipped while editing is set, so a set from inside another code-driven change
                // does not resync the dropdowns.
                this.pushToControls();
            }
        }
        #endregion

        #region FrameID

        int frameID;

        /// <summary>
        /// Get or set the default frame ID associated with this object.
        /// </summary>
        public int FrameID
        {
            get { return this.frameID; }
            set
            {
                // Rebuilding the model list happens only when the value actually changes.
                if (this.frameID != value)
                {
                    this.frameID = value;

                    // Update the model, if applicable.
                    this.updateSpyderModelList();
                }
            }
        }
        #endregion

        #region AllowedTypes
        /// <summary>
        /// Both is the default, so no model is filtered out until this is changed.
        /// </summary>
        AllowedFrameTypes allowedTypes = AllowedFrameTypes.Both;

        /// <summary>
        /// Gets or sets the allowed frame types for this control.
        /// </summary>
        public AllowedFrameTypes AllowedTypes
        {
            get { return this.allowedTypes; }
            set 
            {
                if (this.allowedTypes != value)
                {
                    this.allowedTypes = value;
                    // force a refresh
                    this.updateSpyderModelList();
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Construct a new object.
        /// </summary>
        public IndividualFrameSelector()
        {
            this.InitializeComponent();
            this.updateSpyderModelList();
            // The list must be filled first, and this needs at least one model to survive the
            // filter.
            this.cbSpyderModel.SelectedIndex = 0;
        }

        #region UI Management

        /// <summary>
        /// Generate the model list
        /// </summary>
        protected void updateSpyderModelList()
        {
            try
            {
                // Clearing and refilling would otherwise fire cbSpyderModel_SelectedValueChanged
                // and overwrite the held frame's model.
                this.editing = true;

                this.cbSpyderModel.Items.Clear();

                // Every enum value is listed except ProtonVII hardware when only Spyder is allowed
                // and Spider0806 hardware when only Cricket is allowed; values with no ModelInfo
                // are always kept, shown with underscores as spaces, so "A_B" reads "A B".
                foreach (SpyderModels model in Enum.GetValues(typeof(SpyderModels)))
                {
                    // Find the model in our SpyderModel list.
                    ModelInfo info = SpyderModel.GetByEnum(model);

                    // adjust for unchecked items.
                    if (info != null && ((info.HardwareType == HardwareType.ProtonVII && this.allowedTypes == AllowedFrameTypes.Spyder) ||
                        (info.HardwareType == HardwareType.Spider0806 && this.allowedTypes == AllowedFrameTypes.Cricket)))
                        continue;

                    string text = info == null ? 
                        model.ToString().Replace("_", " ") :     // model id.
                        info.Name;                          // Model name.
                    // The enum value is stored as the item value; the model handler casts it back,
                    // and pushToControls selects by it.
                    this.cbSpyderModel.Items.Add(text, model);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so the list may be left partly filled.
                TraceQueue.Trace("Exception updating available model list: " + ex.Message, TracingLevel.Error, this);
            }
            finally
            {
                this.editing = false;
            }
        }

        /// <summary>
        /// Changes the items found within the dropdown list
        /// </summary>
        /// <param name="frames"></param>
        public void SetFramesList(List<SpyderFrame> frames)
        {
            // IP addresses of every incoming frame, used by the pruning pass below.
            List<string> names = new List<string>();
            for (int i = 0; i < frames.Count; i++)
            {
                names.Add(frames[i].IpAddress);
                // An entry is added only for an unlisted IP, so an existing entry keeps the frame
                // object it was first added with.
                if (!this.cbFrames.Items.Contains(frames[i].IpAddress))
                    this.cbFrames.Items.Add(frames[i].IpAddress, frames[i]);
            }

            // Find the non-matching elements and remove them.
            int item = 0;
            // The index advances only when nothing is removed, because RemoveAt shifts later items
            // down into the current slot.
            while (item < this.cbFrames.Items.Count)
            {
                string item_name = this.cbFrames.Items[item].Text;
                if (!names.Contains(item_name) && item_name != virtualFrame && item_name != noFrame)
                    this.cbFrames.Items.RemoveAt(item);
                else
                    item++;
            }

            // Falls back to the first entry; after ClearFramesList that is "< None >".
            if (this.cbFrames.SelectedItem == null)
                this.cbFrames.SelectedIndex = 0;
        }

        /// <summary>
        /// Removes all non-virtual items from the frames list.
        /// </summary>
        /// <remarks>
        /// If the current item is removed, the selected frame will still
        /// return the last known SpyderFrame reference.
        /// </remarks>
        public void ClearFramesList()
        {
            // Stop if we're editing
            if (this.editing)
                return;

            try
            {
                this.editing = true;

                // The second Insert at index 0 pushes the virtual entry down, leaving the order "<
                // None >", "< Virtual Frame >".
                this.cbFrames.Items.Clear();
                this.cbFrames.Items.Insert(0, new Janus.Windows.EditControls.UIComboBoxItem(virtualFrame, 
                    new SpyderFrame(this.frameID, SpyderModels.Virtual)));
                this.cbFrames.Items.Insert(0, new Janus.Windows.EditControls.UIComboBoxItem(noFrame, null));
                
                // editing is still set, so the selection handler does not run and the held frame
                // stays as it was.
                this.cbFrames.SelectedIndex = 0;
            }
            finally
            {
                this.editing = false;
            }

        }
        #endregion

        #region Helper

        /// <summary>
        /// Push the current values to the controls.
        /// </summary>
        protected void pushToControls()
        {
            // Prevents re-entry from the dropdown handlers that the selections below fire.
            if (this.editing)
                return;

            try
            {
                this.editing = true;

                SpyderFrame item = this.selectedFrame;

                // With no frame, "< None >" is shown and the model dropdown and button are
                // disabled.
                if (item == null)
                {
                    this.cbFrames.SelectedItem = this.cbFrames.Items[noFrame];
                    this.cbSpyderModel.Enabled = false;
                    this.btnCustom.Enabled = false;
                    this.cbSpyderModel.Text = string.Empty;
                    return;
                }

                // Note that the frame ID is not available 
                if (item.IsVirtual)
                    this.cbFrames.SelectedItem = this.cbFrames.Items[virtualFrame];
                else
                    this.cbFrames.SelectedItem = this.cbFrames.Items[item.IpAddress];

                this.cbSpyderModel.Enabled = true;
                this.btnCustom.Enabled = true;
                // The model item is found by the frame's Model enum value, matching the values
                // stored by updateSpyderModelList.
                this.cbSpyderModel.SelectedItem = this.cbSpyderModel.Items[item.Model];
            }
            finally
            {
                this.editing = false;
            }
        }
        #endregion

        #region Event Handlers

        private void btnCustom_Click(object sender, EventArgs e)
        {
            // Nothing to edit without a frame and its ModelInfo.
            if (this.selectedFrame == null || this.selectedFrame.ModelInfo == null)
                return;

            FrameDetailsDialog dlg = new FrameDetailsDialog();
            dlg.SelectedModel = this.selectedFrame.ModelInfo;
            DialogResult res = dlg.ShowDialog(this.ParentForm);
            if (res == DialogResult.OK)
            {
                // The frame is changed only on OK; listeners are notified before the dropdowns are
                // resynced.
                this.selectedFrame.ModelInfo = dlg.SelectedModel;

                this.onSelectionChanged(EventArgs.Empty);

                this.pushToControls();
            }
        }

        /// <summary>
        /// Wired to both SelectedItemChanged and TextChanged, so one user change can run this
        /// twice.
        /// </summary>
        private void cbFrames_SelectedItemChanged(object sender, EventArgs e)
        {
            // Stop if editing, or the selected item isn't valid.
            if (this.editing || this.cbFrames.SelectedItem == null)
                return;

            // Update, but preserve the frame ID
            this.SelectedFrame = (SpyderFrame)this.cbFrames.SelectedItem.Value;

            // Raised after the setter has resynced the dropdowns.
            this.onSelectionChanged(EventArgs.Empty);
        }

        private void cbSpyderModel_SelectedValueChanged(object sender, EventArgs e)
        {
            // Stop if editing
            if (this.editing)
                return;

            // Stop if there's no selected frame.
            SpyderFrame frame = this.selectedFrame;
            if (frame == null)
                return;

            // update the attributes
            SpyderModels model = (SpyderModels)this.cbSpyderModel.SelectedItem.Value;
            // Model and ModelInfo are both set so they describe the same model; the held object is
            // changed in place.
            frame.ModelInfo = SpyderModel.GetByEnum(model);
            frame.Model = model;

            this.onSelectionChanged(EventArgs.Empty);
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Janus.Windows.EditControls.UIComboBox cbFrames;
        private Janus.Windows.EditControls.UIComboBox cbSpyderModel;
        private System.Windows.Forms.Button btnCustom;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// cbFrames routes both of its change events to one handler; the fixed entries are not
        /// created here.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbFrames = new Janus.Windows.EditControls.UIComboBox();
            this.cbSpyderModel = new Janus.Windows.EditControls.UIComboBox();
            this.btnCustom = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbFrames
            // 
            this.cbFrames.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbFrames.Location = new System.Drawing.Point(4, 4);
            this.cbFrames.MaximumSize = new System.Drawing.Size(121, 20);
            this.cbFrames.Name = "cbFrames";
            this.cbFrames.Size = new System.Drawing.Size(109, 20);
            this.cbFrames.TabIndex = 1;
            this.cbFrames.SelectedItemChanged += new System.EventHandler(this.cbFrames_SelectedItemChanged);
            this.cbFrames.TextChanged += new System.EventHandler(this.cbFrames_SelectedItemChanged);
            // 
            // cbSpyderModel
            // 
            this.cbSpyderModel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSpyderModel.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbSpyderModel.Location = new System.Drawing.Point(119, 4);
            this.cbSpyderModel.Name = "cbSpyderModel";
            this.cbSpyderModel.Size = new System.Drawing.Size(91, 20);
            this.cbSpyderModel.TabIndex = 2;
            this.cbSpyderModel.SelectedValueChanged += new System.EventHandler(this.cbSpyderModel_SelectedValueChanged);
            // 
            // btnCustom
            // 
            this.btnCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCustom.Location = new System.Drawing.Point(214, 3);
            this.btnCustom.Name = "btnCustom";
            this.btnCustom.Size = new System.Drawing.Size(24, 23);
            this.btnCustom.TabIndex = 3;
            this.btnCustom.Text = "...";
            this.btnCustom.UseVisualStyleBackColor = true;
            this.btnCustom.Click += new System.EventHandler(this.btnCustom_Click);
            // 
            // IndividualFrameSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCustom);
            this.Controls.Add(this.cbSpyderModel);
            this.Controls.Add(this.cbFrames);
            this.Name = "IndividualFrameSelector";
            this.Size = new System.Drawing.Size(239, 27);
            this.ResumeLayout(false);
        }

        #endregion
    }

}

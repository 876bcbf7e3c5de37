using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Janus.Windows.ExplorerBar;
using Janus.Windows.UI.Tab;
using Vista.Runtime.Serialization;
using FenvoRix;
using FenvoRix;
using Vista.Controls.Forms;
using Vista.Controls.ControlBaseClasses;
using Vista.Extensions;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// Base class for all property panels
    /// </summary>
    public class PropertyPanelBase : UserControl, IControl, IControlDrawingDataUpdateConsumer,
        IControlClientDataObjectChangedConsumer, IControlScriptConsumer, IControlScriptEditedProvider, IAsyncResponse,
        IAsyncMessageOnly
    {
        #region class data

        /// <summary>
        /// Container for collapsible panels
        /// </summary>
        protected Control _collapsiblePanelsContainer = null;

        private bool _isEd;

        /// <summary>
        /// Determines if the panel is currently editing
        /// </summary>
        public bool Editing
        {
            get => _isEd;
            set => _isEd = value;
        }

        /// <summary>
        /// Initialize a given collection of collapsible panels so that the last visible one starts expanded and
        /// the others are collapsed when another is expanded
        /// </summary>
        /// <param name="container"></param>
        protected void InitializePanelStartState(Control container)
        {
            _collapsiblePanelsContainer = container;

            // The last visible panel starts expanded, and all the others are collapsed by header
            // text. If no panel is visible, CollapseOthers receives null and collapses every
            // visible panel that has non-null header text.
            var panels = _collapsiblePanelsContainer.Controls.OfType<ZenrolioRadCollapsiblePanel>();
            var lastVisible = panels.LastOrDefault(p => p.Visible);
            if (lastVisible != null) lastVisible.IsExpanded = true;

            // attach expanding event handlers so that only 1 panel is expanded at a time
            foreach (var panel in panels) panel.Expanding += Panel_Expanding;
            // This is called after the handlers are attached, but the collapsing here sets
            // IsExpanded = false, which is not the Expanding path.
            CollapseOthers(lastVisible?.HeaderText);
        }

        protected void ExpandFirstPanelIfNone()
        {
            if (_collapsiblePanelsContainer == null) return;
            var panels = _collapsiblePanelsContainer.Controls.OfType<ZenrolioRadCollapsiblePanel>();
            // Does nothing when a visible panel is already expanded, so a section the user opened
            // is kept.
            if (panels.Any(p => p.Visible && p.IsExpanded)) return;

            var lastVisible = panels.LastOrDefault(p => p.Visible);
            if (lastVisible != null) lastVisible.IsExpanded = true;
        }

        private void Panel_Expanding(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // if individually expandable, collapse other panels
            if (PropertiesExpansionMode == PropertiesExpansionMode.Individual)
                CollapseOthers((sender as RadCollapsiblePanelElement)?.HeaderText);
        }

        /// <summary>
        /// Panels are matched by HeaderText, so two panels with the same header text are treated as
        /// the same one and both stay as they are.
        /// </summary>
        private void CollapseOthers(string expandedPanel)
        {
            if (_collapsiblePanelsContainer == null) return;
            // Only visible panels are collapsed; hidden panels keep their state.
            foreach (var panel in _collapsiblePanelsContainer.Controls.OfType<RadCollapsiblePanel>())
                if (panel.Visible && panel.HeaderText != expandedPanel) panel.IsExpanded = false;
        }

        /// <summary>
        /// Show an image at the top right of a collapsible panel's header
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="image"></param>
        protected virtual void SetPanelHeaderImage(ZenrolioRadCollapsiblePanel panel, ThumbnailImage image)
        {
            panel.CollapsiblePanelElement.DrawImage = true;
            panel.CollapsiblePanelElement.ImageAlignment = ContentAlignment.TopRight;
            ((CollapsiblePanelTextElement)panel.GetChildAt(0).GetChildAt(1).GetChildAt(1)).Image = image?.Image;
        }

        /// <summary>
        /// Show an image at the top right of a collapsible panel's header
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="image"></param>
        protected virtual void SetPanelHeaderImage(ZenrolioRadCollapsiblePanel panel, Image image)
        {
            panel.CollapsiblePanelElement.DrawImage = true;
            panel.CollapsiblePanelElement.ImageAlignment = ContentAlignment.TopRight;
            ((CollapsiblePanelTextElement)panel.GetChildAt(0).GetChildAt(1).GetChildAt(1)).Image = image;
        }

        /// <summary>
        /// System manager client advising panel, may be null
        /// </summary>
        public SystemMgrClient smc { get; set; }

        readonly object _fileLock = new object();

        /// <summary>
        /// Determines if there is a system manager consuming this panel
        /// </summary>
        public bool IsStarted { get { return this.smc != null; } }

        /// <summary>
        /// True only when this panel is the first control of its parent; a panel with no parent is
        /// never reported as current.
        /// </summary>
        public bool CurrentVisiblePanel
        {
            get
            {
                if (Parent != null)
                    return Parent.Controls[0] == this;
                else return false;
            }
        }

        PropertiesExpansionMode _propertiesExpansionMode;
        /// <summary>
        /// Determines how many properties can be expanded in this window
        /// </summary>
        public PropertiesExpansionMode PropertiesExpansionMode
        {
            get => _propertiesExpansionMode;
            set
            {
                // Setting the same mode again does nothing.
                if (_propertiesExpansionMode == value) return;
                _propertiesExpansionMode = value;
                // Switching to Individual keeps only the last expanded panel open, so a panel
                // layout that allowed several open sections is reduced to one.
                if (value == PropertiesExpansionMode.Individual && _collapsiblePanelsContainer != null)
                {
                    var expandedPanel = _collapsiblePanelsContainer.Controls.OfType<RadCollapsiblePanel>().LastOrDefault(p => p.IsExpanded);
                    if (expandedPanel != null) CollapseOthers(expandedPanel.HeaderText);
                }
            }
        }

        /// <summary>
        /// Contains the object currently being edited or null
        /// </summary>
        protected InfoBase infoObject = null;
        /// <summary>
        /// Returns or Sets the object being edited
        /// </summary>
        public InfoBase InfoObject
        {
            get
            {
                return this.infoObject;
            }
            set
            {
                // Subclasses get OnInfoBaseChanging before the field is replaced (infoObject still
                // holds the old value) and OnInfoBaseChanged after.
                OnInfoBaseChanging(value);
                infoObject = value;
                OnInfoBaseChanged();
            }
        }

        /// <summary>
        /// Local method override to handle changes that have been made to the InfoObject
        /// </summary>
        protected virtual void OnInfoBaseChanged()
        {

        }

        /// <summary>
        /// Local method override to handle changes that have bee made to the InfoObject prior
        /// to it being updated and OnInfoBaseChanged being called
        /// </summary>
        /// <param name="info"></param>
        protected virtual void OnInfoBaseChanging(InfoBase info)
        {

        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public PropertyPanelBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Force only 1 group to be expanded at a time within explorer bar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void explorerBar_Expanding(object sender, GroupCancelEventArgs e)
        {
            if (e != null && e.Group != null)
            {
                // Groups without an explorer bar are ignored. Other expanded groups are closed so
                // only the group being expanded stays open.
                ExplorerBar bar = e.Group.ExplorerBar;
                if (bar == null) return;

                foreach (ExplorerBarGroup group in bar.Groups)
                    if (group != e.Group && group.Expanded)
                        group.Expanded = false;
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PropertyPanelBase
            // 
            this.BackColor = Color.FromArgb(30, 30, 30);
            this.ForeColor = Color.FromArgb(224, 224, 224);
            this.MinimumSize = new System.Drawing.Size(240, 40);
            this.Name = "PropertyPanelBase";
            this.Size = new System.Drawing.Size(371, 576);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Returns the tab object that will appear with the options UITabPageCollection 
        /// </summary>
        public UITabPageCollection UserOptionsPages
        {
            get { return null; }
        }

        /// <summary>
        /// Called when the "User Options" button is clicked on one of the properties panels
        /// </summary>
        public event PropertyInfoHandler UserOptionsClicked;
        /// <summary>
        /// Called when the "Property Info" button is clicked on one of the properties panels
        /// </summary>
        public event PropertyInfoHandler PropertyInfoClicked;

        /// <summary>
        /// Method allows inheriting property panels to apply styling changes to controls - needed by PropertiesTabControl
        /// </summary>
        /// <param name="visualOptions"></param>
        public virtual void ApplyVisualOptions(VisualOptions visualOptions)
        {

        }

        // Ensures that only one system manager (smc) is observer at any given time.
        public virtual void Startup(SystemMgrClient smc)
        {
            // Shutdown runs before the new client is stored, so any override that releases the
            // previous client sees the old smc.
            Shutdown();
            this.smc = smc;
        }

        // Removes the system manager from this class.
        public virtual void Shutdown()
        {
            smc = null;
        }

        /// <summary>
        /// Raises the UserOptionsClicked event for the given object
        /// </summary>
        /// <param name="infoObject"></param>
        protected virtual void OnUserOptionsClicked(InfoBase infoObject)
        {
            if (UserOptionsClicked != null) UserOptionsClicked(this, infoObject);
        }

        /// <summary>
        /// Raises the PropertyInfoClicked event for the given object
        /// </summary>
        /// <param name="infoObject"></param>
        protected virtual void OnPropertyInfoClicked(InfoBase infoObject)
        {
            if (PropertyInfoClicked != null) PropertyInfoClicked(this, infoObject);
        }

        // worker function called when a new drawing has been calculated for the client
        protected virtual void OnDrawingDataUpdate(object sender, DrawingData e)
        {
            // Keeps only the most recent drawing; systemLayerCount reads from it.
            drawingData = e;
        }

        /// <summary>
        /// most recent drawing data
        /// </summary>
        private DrawingData drawingData = null;

        // Called when the client data changes
        protected virtual void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
        }

        // returns number of layers in system or -1 on error
        protected int systemLayerCount
        {
            get
            {
                if (drawingData != null && drawingData.DrawingKeyFrames != null)
                    return drawingData.DrawingKeyFrames.Count;
                else if (smc != null) return smc.GetLayerCount(smc.CurrentAccessType);
                else return -1;
            }
        }

        /// <summary>
        /// Panel is about to be hidden
        /// </summary>
        public virtual void OnHiding()
        {
        }

        /// <summary>
        /// Panel is about to be shown
        /// </summary>
        public virtual void OnShowing()
        {
        }


        void IControlDrawingDataUpdateConsumer.OnDrawingDataUpdate(Vista.SystemManager.DrawingData data)
        {
            this.OnDrawingDataUpdate(this, data);
        }

        void IControlClientDataObjectChangedConsumer.OnDataObjectChanged(Vista.SystemManager.DataObjectChangedEventArgs e)
        {
            this.OnDataObjectChanged(this, e);
        }

        /// <summary>
        /// Called when one of the IControlScriptEditedProviders (usually script editor) has changed the script
        /// Override in subclasses of PropertyPanelBase to handle events.  No need to call base implementation.
        /// </summary>
        /// <param name="sender">editor that sent the notification (can inspect)</param>
        /// <param name="script">currently edited script</param>
        protected virtual void OnScriptChanged(object sender, ScriptFile script)
        {
        }


        /// <summary>
        /// Tells consumers to reload the current script (if they care)
        /// Override in subclasses of PropertyPanelBase to handle as you see fit
        /// </summary>
        public virtual void ScriptFileChangedHandler(ScriptFile scriptFile)
        {
            OnScriptChanged(this, scriptFile);
        }




        /// <summary>
        /// Called when a script sends a run notification to an IControlScriptConsumer (usually script editor)
        /// Override in subclasses of PropertyPanelBase to handle events.  No need to call base implementation.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="scriptID">ID of the script that was run</param>
        /// <param name="cue">which cue does the script currently reside on</param>
        /// <param name="completed">true if the script completed or false if it got stopped</param>
        protected virtual void OnScriptRun(object sender, int scriptID, int cue, bool completed)
        {
            // do nothing
        }

        /// <summary>
        /// Notifies the panel that a script has been run
        /// </summary>
        public virtual void ScriptRun(int scriptID, int cue, bool complete)
        {
            OnScriptRun(this, scriptID, cue, complete);
        }


        /// <summary>
        /// Individual panel calls this routine directly through onScriptEdited (or alternatively), or
        /// if routed directly though PropertyTabControl, this property will send in the
        /// editted script and whoever received the edited data can process as they see fit.
        /// Be sure to set the script object itself (rows or values), not the row count or something
        /// </summary>
        public event ScriptEditedHandler ScriptEdited;

        /// <summary>
        /// Handler change for subclasses if required, will send edited notification to our containing window
        /// (PropertyTabControl) which will handle distribution of values, or views of values, whichever is correct
        /// for this editor.
        /// </summary>
        /// <param name="script"></param>
        protected void onScriptEdited(object sender, ScriptFile script)
        {
            if (ScriptEdited != null) ScriptEdited(sender, script);
        }

        protected void onScriptEdited(ScriptFile script)
        {
            if (ScriptEdited != null) ScriptEdited(this, script);
        }

        /// <summary>
        /// Called to open a browse dialog, then add file to the list so that we can assign a key.
        /// Note that this method will always call the callBack, even if this is a null string, in case the callback
        /// is waiting for the file key
        /// </summary>
        /// <param name="callBack">final result.  Once complete, this method will recall the callback with</param>
        protected void BrowseAndAddImage(Action<string> callBack)
        {
            // An empty or cancelled selection still invokes the callback with an empty string, so
            // a caller waiting for a file key is always answered.
            string existing = Generic.OpenSaveDialog.OpenFile(ParentForm, FileType.Image);
            if (existing.IsNotNullOrEmpty())
                AddFileToImages(existing, callBack);
            else
                callBack?.Invoke(string.Empty);
        }

        /// <summary>
        /// Add a file by name to the images on the machine.  Result is the
        /// filename without the path, which we can use for a key.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="callBack">the name added</param>
        protected void AddFileToImages(string file, Action<string> callBack)
        {
            // smc must be non-null here; this method does not check it. When connected, the copy
            // runs under a busy dialog that forwards message and percent through MessagePosted and
            // ProgressPosted.
            if (smc.IsConnected)
            {
                string addedFile = string.Empty;
                Action<string, int> progress = (message, percent) =>
                {
                    OnMessagePosted(message);
                    OnProgressPosted(percent);
                };
                // addedFile is assigned inside the dialog's worker, and the callback below reads
                // it afterwards, so this relies on BusyDialog.Show returning only once the work
                // has finished.
                BusyDialog.Show(this, state => { addedFile = FileManager.AddFileToImages(smc, file, progress, true); },
                    "Adding File...", 5, null, this, false);
                // The callback is marshalled through Invoke onto this control's UI thread. It
                // receives an empty string if the worker never assigned a name.
                if (callBack != null)
                    Invoke(new Action(() => callBack(addedFile)));
            }
            else
            {
                // When not connected, the file is added synchronously with no progress reporting.
                var result = FileManager.AddFileToImages(smc, file, null, true);
                callBack?.Invoke(result);
            }
        }

        /// <summary>
        /// Moves or resizes the given script element.  Validates on business logic, but will not actually call any services
        /// </summary>
        /// <param name="script">associated script or null to ignore</param>
        /// <param name="element">associated element or null to ignore</param>
        /// <param name="startCue"></param>
        /// <param name="startLayer"></param>
        /// <param name="cueLength"></param>
        /// <param name="layerCount"></param>
        /// <param name="systemLayerCount"></param>
        /// <returns></returns>
        protected bool moveResizeScriptElement(ScriptFile script, ElementBase element, int startCue, int startLayer,
            int cueLength, int layerCount, int systemLayerCount)
        {
            if (script == null || element == null) return false;
            // Only a change of start cue or start layer triggers a move; the move is validated as
            // a delta from the element's current position, e.g. moving from cue 10 to cue 12
            // checks an offset of +2.
            if (startCue != element.StartCue || startLayer != element.StartLayer)
            {
                // If the move is rejected the method returns false before any resize is tried, so
                // a failed move leaves both position and size untouched.
                if (script.BusinessLogicCanMove(startCue - element.StartCue, startLayer - element.StartLayer,
                        systemLayerCount, element))
                {
                    // move it
                    script.MoveElement(element.StartCue, element.StartLayer, startCue, startLayer);

                    // update our info too
                    infoObject.Index = startCue;
                    infoObject.ID = startLayer;
                }
                else
                    return false;
            }

            // The resize check runs after a successful move, so it sees the element at its new
            // position. If the resize is rejected, the move has already been applied and is not
            // rolled back.
            if (element.NumCues != cueLength || element.NumLayers != layerCount)
            {
                // ensure it's in range and doesn't intersect something else
                if (script.BusinessLogicCanSize(element, cueLength, layerCount, systemLayerCount))
                {
                    // Values above 65535 would wrap in the ushort casts, so this relies on
                    // BusinessLogicCanSize rejecting out-of-range lengths and layer counts.
                    element.NumCues = (ushort)cueLength;
                    element.NumLayers = (ushort)layerCount;
                }
                else
                    return false;
            }

            // True also when nothing changed, since neither branch runs.
            return true;
        }

        /// <summary>
        /// Check output configuration for unlicensed stereoscopic outputs and warn the user once if detected
        /// </summary>
        /// <param name="config"></param>
        protected void checkLicensing(OutputConfig config)
        {
            bool hasStere = GlobalSettings.License.StereoScopic;
            // The warning is shown only for stereoscopic modes without a stereo license. It can be
            // suppressed permanently under the "unlicensedStereoOutput" key, and the config itself
            // is never changed here.
            if (config.Mode.IsStereoscopic())
            {
                if (!hasStere)
                {
                    string message = "One or more stereoscopic options are selected, " +
                                     "however no stereo license is present.  No stereoscopic options will be applied.";

                    SmartMessageBox.Show(this, message, "Unlicensed option selected",
                        RememberQuestion.DontShowAgain, MessageBoxIcon.Exclamation, MessageBoxButtons.OK,
                        "unlicensedStereoOutput");
                }
            }
        }

        /// <summary>
        /// The DX4 form of the check above: a pair in a stereo mode without a stereo license gets
        /// the same one-time warning, and the config is not changed.
        /// </summary>
        protected void checkLicensing(OutputConfigDX4 config)
        {
            bool stereo = config.PairModeAB == DX4OutputPairMode.ActiveStereo || config.PairModeAB == DX4OutputPairMode.PassiveStereo ||
                          config.PairModeCD == DX4OutputPairMode.ActiveStereo || config.PairModeCD == DX4OutputPairMode.PassiveStereo;
            if (stereo && !GlobalSettings.License.StereoScopic)
            {
                SmartMessageBox.Show(this, "One or more stereoscopic options are selected, " +
                                           "however no stereo license is present.  No stereoscopic options will be applied.",
                    "Unlicensed option selected", RememberQuestion.DontShowAgain, MessageBoxIcon.Exclamation, MessageBoxButtons.OK,
                    "unlicensedStereoOutput");
            }
        }

        public event MessagePostedHandler MessagePosted;
        public event ProgressPostedHandler ProgressPosted;
        /// <summary>
        /// Both events are raised on whatever thread calls these methods, which during
        /// AddFileToImages may be the busy dialog's worker.
        /// </summary>
        protected void OnMessagePosted(string newMessage) { MessagePosted?.Invoke(newMessage); }
        protected void OnProgressPosted(int percentComplete) { ProgressPosted?.Invoke(percentComplete); }
    }
}

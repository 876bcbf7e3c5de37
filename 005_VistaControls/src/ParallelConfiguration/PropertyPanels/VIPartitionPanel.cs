/*
 * Shows and edits the start point of one VI renewal entry in the shared Spyder configuration,
 * keyed by the ID of the current info object. pushToControls copies the configuration into the
 * spin boxes and labels whenever the data object or the info object changes. Spin box changes flow
 * back through panel_valueChanged and setFromControls. The Editing flag is shared by both
 * directions, so the values written while pushing do not echo back as writes. The remove item
 * deletes the entry and reports it through the base class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Common = FenvoRix;

namespace Vista.Controls.ParallelConfiguration.PropertyPanels
{
    /// <summary>
    /// This class defines all the properties in the Virtual Partition Panel in the right hand
    /// property sheet.
    /// </summary>
    public partial class VIPartitionPanel : Vista.Controls.PropertyPanels.PropertyPanelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public VIPartitionPanel() : base()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Gets the currently selected VI Renewal ID
        /// </summary>
        private int CurrentPointID
        {
            get
            {
                // With no info object the ID is -1, so CurrentPoint finds an entry only if one
                // happens to be keyed -1.
                if (this.infoObject == null)
                {
                    return -1;
                }
                return this.infoObject.ID;
            }
        }

        /// <summary>
        /// Gets or sets the start point of the currently selected VI renewal
        /// </summary>
        private Point CurrentPoint
        {
            get
            {
                int renewalID = this.CurrentPointID;
                SpyderConfiguration config = Configuration.GetSpyderConfig();
                // An ID missing from VIRenewalPoints yields Point.Empty, so the spin boxes show 0
                // and 0.
                if (config.VIRenewalPoints.ContainsKey(renewalID))
                {
                    return config.VIRenewalPoints[renewalID];
                }
                return Point.Empty;
            }
            set
            {
                int renewalID = this.CurrentPointID;
                SpyderConfiguration config = Configuration.GetSpyderConfig();
                // Only an existing entry is replaced (removed, then re-added with the new value)
                // and saved back; an unknown ID is ignored, so this setter never creates a point.
                if (config.VIRenewalPoints.ContainsKey(renewalID))
                {
                    config.VIRenewalPoints.Remove(renewalID);
                    config.VIRenewalPoints.Add(renewalID, value);
                    Configuration.SetSpyderConfig(config);
                }
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Called when the data object changes externally. Refreshes and syncs the
        /// controls to match the current configuration.
        /// </summary>
        protected override void OnDataObjectChanged(object sender, Vista.SystemManager.DataObjectChangedEventArgs e)
        {
            base.OnDataObjectChanged(sender, e);
            this.pushToControls();
        } // OnDataObjectChanged

        /// <summary>
        /// Called when the current info base object changes
        /// </summary>
        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            this.pushToControls();
        }

        /// <summary>
        /// Pushes values from the collections to controls
        /// </summary>
        private void pushToControls()
        {
            // Setting the spin box values below raises ValueChanged, which calls setFromControls;
            // that call returns early while Editing is true, so pushing never writes the point
            // back.
            if (this.Editing)
            {
                return;
            }
            try
            {
                Editing = true;
                SpyderConfiguration config = Configuration.GetSpyderConfig();
                if (config == null)
                {
                    // Returning here still runs the finally block, so Editing is cleared.
                    return;
                }

                // Position
                Point currentPoint = this.CurrentPoint;
                // NumericUpDown rejects values outside its range, which the designer sets to 0
                // through 65536 for both boxes.
                udHStart.Value = currentPoint.X;
                udVStart.Value = currentPoint.Y;

                // Information
                int totalPreviewPixels = 0;
                
                if (config.PreviewEnabled)
                {
                    Common.OutputConfigFactorySortedList list = new FenvoRix.OutputConfigFactorySortedList();
                    Common.OutputConfig previewConfig = new FenvoRix.OutputConfig(list[config.PreviewFormat]);
                    // Preview pixels are the VI height times the preview format's active
                    // horizontal pixels, e.g. 1080 × 1920 = 2,073,600; the value stays 0 when
                    // preview is disabled.
                    totalPreviewPixels = Configuration.GetVIHeight() * previewConfig.HActive;
                }
                int vHeight = Configuration.GetVIHeight();
                // The width is derived from the height just read, so both labels come from the
                // same VI height.
                int vWidth = Configuration.GetVIWidth(vHeight, false);
                lblFrameRate.Text = config.VIFieldRate.ToString();
                lblVIHeight.Text = vHeight.ToString();
                lblVIWidth.Text = vWidth.ToString();
                lblTotalPixels.Text = Configuration.GetPixelCount().ToString();
                lblPreviewPixels.Text = totalPreviewPixels.ToString();
            }
            finally
            {
                Editing = false;
            }
        }

        /// <summary>
        /// Sets values from the controls to the collections
        /// </summary>
        private void setFromControls()
        {
            if (this.Editing)
            {
                return;
            }
            try
            {
                Editing = true;
                // Both coordinates are written together, so a change in either box also stores the
                // other box's current value.
                CurrentPoint = new Point((int)udHStart.Value, (int)udVStart.Value);
            }
            finally
            {
                Editing = false;
            }
        }

        #endregion

        #region Events

        private void explorerBar_ItemClick(object sender, Janus.Windows.ExplorerBar.ItemEventArgs e)
        {
            string key = e.Item.Key;
            // Matches the Key given to the remove item in InitializeComponent.
            if (key == "removePartition")
            {
                int renewalID = this.CurrentPointID;
                SpyderConfiguration config = Configuration.GetSpyderConfig();
                if (config.VIRenewalPoints.ContainsKey(renewalID))
                {
                    config.VIRenewalPoints.Remove(renewalID);
                    Configuration.SetSpyderConfig(config);
                    // The base class is notified, with null, only when an entry was actually
                    // found, removed and saved.
                    this.OnPropertyInfoClicked(null);
                }
            }
        } // explorerBar_ItemClick

        private void panel_valueChanged(object sender, EventArgs e)
        {
            // Both spin boxes share this handler.
            setFromControls();
        }

        #endregion // Events
    }
}

/*
 * A WinForms user control that shows a labelled drop-down of routers with Add, Edit and Remove
 * links above it. Startup stores a SystemMgrClient and loads the router list from its drawing
 * data; OnDrawingDataUpdate merges later drawing data into the list and keeps the selection by
 * router ID. Add and Remove change the router set through the client, reload drawing data, then
 * raise SelectedRouterChanged themselves. The updatingList flag is shared by these paths so that
 * list changes made in code do not also raise the event through the drop-down's own
 * SelectedIndexChanged handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vista.Diagnostics;
using Telerik.WinControls.UI;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Generic;
using Vista.Extensions;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;
using Vista.Peripherals.Routers;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    /// <summary>
    /// Makes SelectedRouterChanged the event the Forms designer wires up by default for this
    /// control.
    /// </summary>
    [DefaultEvent("SelectedRouterChanged")]
    public class AddEditRemoveRouter : UserControl, IControl, IControlDrawingDataUpdateConsumer, IControlPropertyInfoProvider
    {
        /// <summary>
        /// While true, cbSourceRouter_SelectedIndexChanged does not forward selection changes.
        /// OnDrawingDataUpdate and the Add handler set it, and their finally blocks reset it even
        /// when an exception is thrown.
        /// </summary>
        private bool updatingList; // prevent firing of event when the list is being changed

        /// <summary>
        /// Null until Startup and after Shutdown; the Add and Remove handlers do nothing while it
        /// is null.
        /// </summary>
        private SystemMgrClient _smc;
        /// <summary>
        /// The last drawing data accepted by OnDrawingDataUpdate; CurrentRouter looks up the
        /// selected ID in its Routers list.
        /// </summary>
        private DrawingData data;

        public event EventHandler SelectedRouterChanged;

        public event PropertyInfoHandler PropertyInfoClicked;

        public bool AllowRemove { get; set; } = true;

        public bool IncludeInternalCrosspoint { get; set; } = true;

        /// <summary>
        /// Chooses the caption of the first drop-down entry, which always carries the value -1.
        /// </summary>
        public enum UndefinedDisplay
        {
            Undefined,
            DirectToLayer,
            None
        }

        protected UndefinedDisplay undefinedDisplay = UndefinedDisplay.DirectToLayer;

        public AddEditRemoveRouter()          
        {
            InitializeComponent();
            
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// A new value only shows once OnDrawingDataUpdate clears and rebuilds the list, which
        /// happens when the item count no longer matches.
        /// </summary>
        public UndefinedDisplay UndefinedDisplayType
        {
            get { return undefinedDisplay; }
            set
            {
                if (undefinedDisplay == value)
                    return;

                undefinedDisplay = value;
            }
        }

        /// <summary>
        /// Returns -1 when CurrentRouter is null, which includes the placeholder entry being
        /// selected. The setter selects the first item whose int value matches and leaves the
        /// selection unchanged if there is none.
        /// </summary>
        public int CurrentRouterID
        {
            get
            {
                RouterData rtr = CurrentRouter;
                return (rtr == null ? -1 : rtr.ID);
            }
            set
            {
                foreach (RadListDataItem item in cbSourceRouter.Items)
                {
                    if ((int)item.Value == value)
                    {
                        cbSourceRouter.SelectedItem = item;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Every item value is cast to int, so each entry added to cbSourceRouter must carry an int
        /// ID. Returns null before any drawing data has arrived, or when the selected ID has no
        /// router in the stored data. Setting null is ignored.
        /// </summary>
        public RouterData CurrentRouter
        {
            get
            {
                if (data == null || cbSourceRouter.SelectedItem == null)
                    return null;

                int id = (int)cbSourceRouter.SelectedItem.Value;
                return data.Routers.FirstOrDefault(r => r.ID == id);
            }
            set
            {
                if (value == null)
                    return;

                foreach (RadListDataItem item in cbSourceRouter.Items)
                {
                    if ((int)item.Value == value.ID)
                    {
                        cbSourceRouter.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region interfaces
        /// <summary>
        /// Includes the placeholder entry, so three routers give a Count of 4.
        /// </summary>
        public int Count
        {
            get { return cbSourceRouter.Items.Count; }
        }

        public int SelectedIndex
        {
            get { return cbSourceRouter.SelectedIndex; }
            set { cbSourceRouter.SelectedIndex = value; }
        }
        #endregion

        #region Windows Form Designer generated code

        private ZenrolioLinkLabel lnkRemoveRouter;
        private ZenrolioLinkLabel lnkAddRouter;
        private ZenrolioLinkLabel lnkEditRouter;
        private ZenrolioRadLabel editSeparator;
        private ZenrolioRadLabel removeSeparator;
        /// <summary>
        /// Holds one RadListDataItem per router, with the router ID as its value, after a leading
        /// placeholder item with value -1.
        /// </summary>
        private ZenrolioRadDropDownList cbSourceRouter;
        private ZenrolioRadLabel lblSourceRouter;
        private ZenrolioRadPanel panel1;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lnkRemoveRouter = new ZenrolioLinkLabel();
            this.lnkAddRouter = new ZenrolioLinkLabel();
            this.lnkEditRouter = new ZenrolioLinkLabel();
            this.editSeparator = new ZenrolioRadLabel();
            this.removeSeparator = new ZenrolioRadLabel();
            this.cbSourceRouter = new ZenrolioRadDropDownList();
            this.lblSourceRouter = new ZenrolioRadLabel();
            this.panel1 = new ZenrolioRadPanel();
            ((System.ComponentModel.ISupportInitialize)(this.editSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.removeSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSourceRouter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSourceRouter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lnkRemoveRouter
            // 
            this.lnkRemoveRouter.ActiveLinkColor = Color.FromArgb(255, 50, 50);
            this.lnkRemoveRouter.AutoSize = true;
            this.lnkRemoveRouter.BackColor = Color.Transparent;
            this.lnkRemoveRouter.Dock = DockStyle.Right;
            this.lnkRemoveRouter.Font = new Font("Roboto Condensed", 8.75F);
            this.lnkRemoveRouter.LinkColor = Color.FromArgb(10, 179, 255);
            this.lnkRemoveRouter.Location = new Point(181, 0);
            this.lnkRemoveRouter.Name = "lnkRemoveRouter";
            this.lnkRemoveRouter.Size = new Size(45, 16);
            this.lnkRemoveRouter.TabIndex = 3;
            this.lnkRemoveRouter.TabStop = true;
            this.lnkRemoveRouter.Text = "Remove";
            this.lnkRemoveRouter.VisitedLinkColor = Color.FromArgb(20, 104, 142);
            this.lnkRemoveRouter.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkRemoveRouter_LinkClicked);
            // 
            // lnkAddRouter
            // 
            this.lnkAddRouter.ActiveLinkColor = Color.FromArgb(255, 50, 50);
            this.lnkAddRouter.AutoSize = true;
            this.lnkAddRouter.BackColor = Color.Transparent;
            this.lnkAddRouter.Dock = DockStyle.Right;
            this.lnkAddRouter.Font = new Font("Roboto Condensed", 8.75F);
            this.lnkAddRouter.LinkColor = Color.FromArgb(10, 179, 255);
            this.lnkAddRouter.Location = new Point(103, 0);
            this.lnkAddRouter.Name = "lnkAddRouter";
            this.lnkAddRouter.Size = new Size(27, 16);
            this.lnkAddRouter.TabIndex = 1;
            this.lnkAddRouter.TabStop = true;
            this.lnkAddRouter.Text = "Add";
            this.lnkAddRouter.TextAlign = ContentAlignment.TopRight;
            this.lnkAddRouter.VisitedLinkColor = Color.FromArgb(20, 104, 142);
            this.lnkAddRouter.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkAddRouter_LinkClicked);
            // 
            // lnkEditRouter
            // 
            this.lnkEditRouter.ActiveLinkColor = Color.FromArgb(255, 50, 50);
            this.lnkEditRouter.AutoSize = true;
            this.lnkEditRouter.BackColor = Color.Transparent;
            this.lnkEditRouter.Dock = DockStyle.Right;
            this.lnkEditRouter.Font = new Font("Roboto Condensed", 8.75F);
            this.lnkEditRouter.LinkColor = Color.FromArgb(10, 179, 255);
            this.lnkEditRouter.Location = new Point(142, 0);
            this.lnkEditRouter.Name = "lnkEditRouter";
            this.lnkEditRouter.Size = new Size(27, 16);
            this.lnkEditRouter.TabIndex = 2;
            this.lnkEditRouter.TabStop = true;
            this.lnkEditRouter.Text = "Edit";
            this.lnkEditRouter.TextAlign = ContentAlignment.TopRight;
            this.lnkEditRouter.VisitedLinkColor = Color.FromArgb(20, 104, 142);
            this.lnkEditRouter.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkEditRouter_LinkClicked);
            // 
            // editSeparator
            // 
            this.editSeparator.AutoSize = false;
            this.editSeparator.BackColor = Color.Transparent;
            this.editSeparator.Dock = DockStyle.Right;
            this.editSeparator.Font = new Font("Roboto Condensed", 8.75F);
            this.editSeparator.ForeColor = Color.FromArgb(224, 224, 224);
            this.editSeparator.Location = new Point(130, 0);
            this.editSeparator.Name = "editSeparator";
            this.editSeparator.RootElement.UseDefaultDisabledPaint = false;
            this.editSeparator.Size = new Size(12, 20);
            this.editSeparator.TabIndex = 0;
            this.editSeparator.Text = "/";
            this.editSeparator.ThemeName = "CustomDarkTheme";
            // 
            // removeSeparator
            // 
            this.removeSeparator.AutoSize = false;
            this.removeSeparator.BackColor = Color.Transparent;
            this.removeSeparator.Dock = DockStyle.Right;
            this.removeSeparator.Font = new Font("Roboto Condensed", 8.75F);
            this.removeSeparator.ForeColor = Color.FromArgb(224, 224, 224);
            this.removeSeparator.Location = new Point(169, 0);
            this.removeSeparator.Name = "removeSeparator";
            this.removeSeparator.RootElement.UseDefaultDisabledPaint = false;
            this.removeSeparator.Size = new Size(12, 20);
            this.removeSeparator.TabIndex = 0;
            this.removeSeparator.Text = "/";
            this.removeSeparator.ThemeName = "CustomDarkTheme";
            // 
            // cbSourceRouter
            // 
            this.cbSourceRouter.AutoSize = false;
            this.cbSourceRouter.Dock = DockStyle.Fill;
            this.cbSourceRouter.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbSourceRouter.Font = new Font("Roboto Condensed", 8.75F);
            this.cbSourceRouter.Location = new Point(49, 20);
            this.cbSourceRouter.MaximumSize = new Size(1000, 23);
            this.cbSourceRouter.MinimumSize = new Size(0, 23);
            this.cbSourceRouter.Name = "cbSourceRouter";
            this.cbSourceRouter.RootElement.MaxSize = new Size(1000, 23);
            this.cbSourceRouter.RootElement.MinSize = new Size(0, 23);
            this.cbSourceRouter.RootElement.UseDefaultDisabledPaint = false;
            this.cbSourceRouter.Size = new Size(177, 23);
            this.cbSourceRouter.TabIndex = 4;
            this.cbSourceRouter.ThemeName = "CustomDarkTheme";
            this.cbSourceRouter.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cbSourceRouter_SelectedIndexChanged);
            // 
            // lblSourceRouter
            // 
            this.lblSourceRouter.AutoSize = false;
            this.lblSourceRouter.BackColor = Color.Transparent;
            this.lblSourceRouter.Dock = DockStyle.Left;
            this.lblSourceRouter.Font = new Font("Roboto Condensed", 8.75F);
            this.lblSourceRouter.ForeColor = Color.FromArgb(224, 224, 224);
            this.lblSourceRouter.Location = new Point(0, 20);
            this.lblSourceRouter.Name = "lblSourceRouter";
            this.lblSourceRouter.RootElement.UseDefaultDisabledPaint = false;
            this.lblSourceRouter.Size = new Size(49, 28);
            this.lblSourceRouter.TabIndex = 0;
            this.lblSourceRouter.Text = "Router:";
            this.lblSourceRouter.TextAlignment = ContentAlignment.MiddleLeft;
            this.lblSourceRouter.ThemeName = "CustomDarkTheme";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lnkAddRouter);
            this.panel1.Controls.Add(this.editSeparator);
            this.panel1.Controls.Add(this.lnkEditRouter);
            this.panel1.Controls.Add(this.removeSeparator);
            this.panel1.Controls.Add(this.lnkRemoveRouter);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Font = new Font("Roboto Condensed", 8.75F);
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.RootElement.UseDefaultDisabledPaint = false;
            this.panel1.Size = new Size(226, 20);
            this.panel1.TabIndex = 5;
            this.panel1.ThemeName = "CustomDarkTheme";
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.panel1.GetChildAt(0).GetChildAt(0))).BackColor2 = Color.FromArgb(30, 30, 30);
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.panel1.GetChildAt(0).GetChildAt(0))).BackColor3 = Color.FromArgb(30, 30, 30);
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.panel1.GetChildAt(0).GetChildAt(0))).BackColor4 = Color.FromArgb(30, 30, 30);
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.panel1.GetChildAt(0).GetChildAt(0))).BackColor = Color.FromArgb(30, 30, 30);
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panel1.GetChildAt(0).GetChildAt(1))).InnerColor = Color.FromArgb(30, 30, 30);
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panel1.GetChildAt(0).GetChildAt(1))).InnerColor2 = Color.FromArgb(30, 30, 30);
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panel1.GetChildAt(0).GetChildAt(1))).InnerColor3 = Color.FromArgb(30, 30, 30);
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panel1.GetChildAt(0).GetChildAt(1))).InnerColor4 = Color.FromArgb(30, 30, 30);
            // 
            // AddEditRemoveRouter
            // 
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.cbSourceRouter);
            this.Controls.Add(this.lblSourceRouter);
            this.Controls.Add(this.panel1);
            this.ForeColor = Color.FromArgb(224, 224, 224);
            this.MaximumSize = new Size(326, 48);
            this.MinimumSize = new Size(0, 48);
            this.Name = "AddEditRemoveRouter";
            this.Size = new Size(226, 48);
            ((System.ComponentModel.ISupportInitialize)(this.editSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.removeSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSourceRouter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSourceRouter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        
        #endregion

        /// <summary>
        /// Refreshes the link visibility before notifying subscribers, so handlers see links that
        /// already match the new selection.
        /// </summary>
        protected void OnSelectedRouterChanged(System.EventArgs e)
        {
            UpdateLinksVisibility();

            if (SelectedRouterChanged != null)
                SelectedRouterChanged(this, e);
        }

        private void UpdateLinksVisibility()
        {
            RouterData router = CurrentRouter;
            // Remove is shown only when removal is allowed and a real router is selected, and
            // never for a router that reports IsX20InternalCrosspoint. Edit needs only a selected
            // router.
            bool visible = AllowRemove && router != null && !router.IsX20InternalCrosspoint();
            lnkRemoveRouter.Visible = visible;
            removeSeparator.Visible = visible;

            visible = (router != null);
            lnkEditRouter.Visible = visible;
            editSeparator.Visible = visible;
        }

        /// <summary>
        /// Asks for confirmation, removes the router through the client and reloads the drawing
        /// data. The removed router is no longer found, so CurrentRouterID becomes -1 and the
        /// selection falls back to the placeholder before the event is raised. Failures are logged
        /// as warnings.
        /// </summary>
        private void lnkRemoveRouter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RouterData rtr = CurrentRouter;
            if (rtr == null || _smc == null)
                return;

            try
            {
                string msg = string.Format("Are you sure you want to remove router ({0})?  Any defined sources using this router will no longer function properly.", rtr.Name);
                DialogResult result = DefaultMessageBox.Show(this, msg, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    _smc.RemoveRouter(_smc.CurrentAccessType, rtr.ID);
                    OnDrawingDataUpdate(_smc.GetDrawingData(_smc.CurrentAccessType));
                    updatingList = false;
                    OnSelectedRouterChanged(EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, "Exception removing router: " + ex.Message);
            }
            finally
            {
                updatingList = false;
            }
        }

        private void lnkEditRouter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RouterData rtr = CurrentRouter;
            if (rtr != null)
                OnPropertyInfoClicked(new RouterInfo(rtr));
        }

        /// <summary>
        /// Shows NewRouterForm modally. On OK it adds the router, reloads the list, selects the new
        /// entry and then opens it for editing through the Edit handler. Failures are logged as
        /// errors.
        /// </summary>
        private void lnkAddRouter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_smc == null)
                return;

            try
            {
                updatingList = true;
                NewRouterForm frm = new NewRouterForm(_smc);
                if (frm.ShowDialog(this.ParentForm) == DialogResult.OK)
                {
                    RouterData newRouterData = frm.GetRouterData();

                    _smc.AddRouters(_smc.CurrentAccessType, new List<RouterData>() { newRouterData });
                    OnDrawingDataUpdate(_smc.GetDrawingData(_smc.CurrentAccessType));
                    // The new router is found by name rather than ID, and the first router with
                    // that name wins.
                    foreach (RouterData rb in data.Routers)
                    {
                        if (rb.Name == newRouterData.Name)
                        {
                            CurrentRouterID = rb.ID;
                            break;
                        }
                    }

                    // Selection changes made during the reload were suppressed, so the event is
                    // raised once here explicitly.
                    updatingList = false;
                    OnSelectedRouterChanged(EventArgs.Empty);

                    this.lnkEditRouter_LinkClicked(this, null);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Error(this, ex, "Exception adding router: " + ex.Message);
            }
            finally
            {
                updatingList = false;
            }
        }

        #region IControl Members

        /// <summary>
        /// Shutdown runs first, so the previous client reference is dropped before the new one is
        /// stored. smc must not be null because it is used right away.
        /// </summary>
        public void Startup(SystemMgrClient smc)
        {
            Shutdown();
            _smc = smc;
            OnDrawingDataUpdate(_smc.GetDrawingData(_smc.CurrentAccessType));
        }

        public void Shutdown()
        {
            _smc = null;
        }

        #endregion

        #region IControlDrawingDataUpdateConsumer Members

        /// <summary>
        /// Incoming data is ignored, and not stored, while the drop-down popup is open.
        /// </summary>
        public void OnDrawingDataUpdate(DrawingData data)
        {
            if (data == null || cbSourceRouter.IsPopupVisible /* don't update when user has list open! */)
                return;

            try
            {
                updatingList = true;

                this.data = data;

                // With IncludeInternalCrosspoint false, routers that report
                // IsX20InternalCrosspoint are left out of the list.
                List<DrawingDataRouter> routers = (this.IncludeInternalCrosspoint ? data.Routers : data.Routers.Where(r => !r.IsX20InternalCrosspoint()).ToList());

                // this.data already holds the new data here, so a selected router missing from it
                // yields -1 and the selection later resets to index 0.
                int oldId = CurrentRouterID;

                //merge routers contained in the drawing data with the routers in the combo box
                if (cbSourceRouter.Items.Count != routers.Count + 1)
                {
                    cbSourceRouter.Items.Clear();
                    if (undefinedDisplay == UndefinedDisplay.DirectToLayer)
                        cbSourceRouter.Items.Add(new RadListDataItem("<Direct to Layer>", -1));
                    else if (undefinedDisplay == UndefinedDisplay.Undefined)
                        cbSourceRouter.Items.Add(new RadListDataItem("<Undefined>", -1));
                    else
                        cbSourceRouter.Items.Add(new RadListDataItem("<None>", -1));
                }

                // Each router is matched to an item by ID. A renamed router only has its text
                // updated, and a router with no matching item is appended.
                for (int i = 0; i < routers.Count; i++)
                {
                    bool found = false;
                    DrawingDataRouter route = routers[i];

                    for (int j = 0; j < cbSourceRouter.Items.Count; j++)
                    {
                        RadListDataItem item = cbSourceRouter.Items[j];
                        if ((int)item.Value == route.ID)
                        {
                            found = true;
                            if (item.Text != route.Name)
                                item.Text = route.Name;
                            break;
                        }
                    }

                    if (!found)
                        cbSourceRouter.Items.Add(new RadListDataItem(route.Name, route.ID));
                }

                bool set = false;
                foreach (RadListDataItem item in cbSourceRouter.Items)
                {

                    if ((int)item.Value == oldId)
                    {
                        cbSourceRouter.Text = item.Text;
                        cbSourceRouter.SelectedItem = item;
                        set = true;
                        break;
                    }
                }
                // Index 0 is the placeholder whenever the list was rebuilt.
                if (!set)
                    cbSourceRouter.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, "Exception loading router list: " + ex.Message);
            }
            finally
            {
                updatingList = false;
            }
        }

        /// <summary>
        /// Raised only when there is a subscriber and the info object is not null.
        /// </summary>
        protected void OnPropertyInfoClicked(InfoBase infoObject)
        {
            if (this.PropertyInfoClicked != null && infoObject != null)
                this.PropertyInfoClicked(this, infoObject);
        }

        #endregion

        /// <summary>
        /// Forwards only changes made by the user or by outside code. Changes made while
        /// updatingList is set are dropped.
        /// </summary>
        private void cbSourceRouter_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (!updatingList)
                OnSelectedRouterChanged(e);
        }

        /// <summary>
        /// Counts up from 1 and returns the first "New Router N" that no router name matches, using
        /// a case-sensitive comparison. For example, with "New Router 1" and "New Router 2" present
        /// it returns "New Router 3", and with no data it returns "New Router 1".
        /// </summary>
        private string getUniqueRouterName()
        {
            int i = 0;
            while (true)
            {
                i++;
                bool dup = false;
                string name = string.Format("New Router {0}", i);
                if (data != null)
                {
                    foreach (RouterData rb in data.Routers)
                    {
                        if (rb != null && string.Compare(rb.Name, name, false) == 0)
                        {
                            dup = true;
                            break;
                        }
                    }
                }
                if (!dup)
                {
                    return name;
                }
            }
        }
    }
}

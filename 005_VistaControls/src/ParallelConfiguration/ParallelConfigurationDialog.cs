/*
 * Hosts a fixed-size configuration window with three docked areas: a property panel on the right,
 * a paged main panel at the bottom and a screen-layout display at the top, which hosts a WPF
 * element. The dialog wires these to the static Configuration object. Configuration change events
 * refresh the property panel and redraw the display. File menu commands load or save the
 * configuration through dialogs. Callers must run one Startup overload after construction.
 * Shutdown runs when the form closes and detaches the Configuration handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vista.Controls.ParallelConfiguration
{
    public class ParallelConfigurationDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Janus.Windows.UI.Dock.UIPanelManager pnlMgr;
        private Janus.Windows.UI.CommandBars.UICommandManager cmdMgr;
        private Janus.Windows.UI.Dock.UIPanel uipDisplay;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uipDisplayContainer;
        private Janus.Windows.UI.Dock.UIPanel uipMain;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uipMainContainer;
        private Janus.Windows.UI.Dock.UIPanel uipProperties;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uipPropertiesContainer;
        private Vista.Controls.ParallelConfiguration.PropertyPanels.ConfigPanelBase propertyPanel;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
        private Janus.Windows.UI.CommandBars.UICommand menuFileExit;
        private Janus.Windows.UI.CommandBars.UICommand menuFile;
        private Janus.Windows.UI.CommandBars.UICommand menuFileExit1;
        private Janus.Windows.UI.CommandBars.UICommand menuFile1;
        private Vista.Controls.ParallelConfiguration.MainPanels.PageMaster mainPanelMaster;
        private System.Windows.Forms.PictureBox imgLogo;
        private Janus.Windows.UI.CommandBars.UICommand menuFileOpen;
        private Janus.Windows.UI.CommandBars.UICommand menuFileSaveAs;
        private System.Windows.Forms.ImageList imgMenuIcons;
        private Janus.Windows.UI.CommandBars.UICommand menuFileOpen1;
        private Janus.Windows.UI.CommandBars.UICommand menuFileSaveAs1;
        private System.Windows.Forms.Integration.ElementHost elementHost1;

        /// <summary>
        /// Only one of these two is set by a given Startup overload; the other keeps its earlier
        /// value, null on a fresh dialog. Both are still passed to the main panel.
        /// </summary>
        private Vista.SystemManager.Net.SystemMgrClient smc;
        private Vista.SystemManager.Net.ServerListManager listManager;

        /// <summary>
        /// Built in Startup around the panel manager, so it exists only after Startup has run.
        /// </summary>
        private InfoObjectSubscriptionManager subscriptionMgr;
        private ParallelConfigurationDisplay uiDisplay;

        /// <summary>
        /// Relays the main panel's own UserOptionsChanged event to outside listeners.
        /// </summary>
        public event EventHandler UserOptionsChanged;

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; base.Dispose handles the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Panel sizes come from the dock info: properties 244x553 docked right, main 540x362
        /// docked bottom, display 540x191 docked top. Menu items are matched by their Key strings
        /// in cmdMgr_CommandClick. Their ImageIndex values 0, 1 and 2 map to the save_as,
        /// folder_out and exit images. imgLogo is added to Controls first, which puts it at the
        /// front of the z-order over the display area.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory2 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParallelConfigurationDialog));
            this.pnlMgr = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.uipProperties = new Janus.Windows.UI.Dock.UIPanel();
            this.uipPropertiesContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.propertyPanel = new Vista.Controls.ParallelConfiguration.PropertyPanels.ConfigPanelBase();
            this.uipMain = new Janus.Windows.UI.Dock.UIPanel();
            this.uipMainContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.mainPanelMaster = new Vista.Controls.ParallelConfiguration.MainPanels.PageMaster();
            this.uipDisplay = new Janus.Windows.UI.Dock.UIPanel();
            this.uipDisplayContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.cmdMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.menuFile1 = new Janus.Windows.UI.CommandBars.UICommand("menuFile");
            this.menuFile = new Janus.Windows.UI.CommandBars.UICommand("menuFile");
            this.menuFileOpen1 = new Janus.Windows.UI.CommandBars.UICommand("menuFileOpen");
            this.menuFileSaveAs1 = new Janus.Windows.UI.CommandBars.UICommand("menuFileSaveAs");
            this.menuFileExit1 = new Janus.Windows.UI.CommandBars.UICommand("menuFileExit");
            this.menuFileExit = new Janus.Windows.UI.CommandBars.UICommand("menuFileExit");
            this.menuFileOpen = new Janus.Windows.UI.CommandBars.UICommand("menuFileOpen");
            this.menuFileSaveAs = new Janus.Windows.UI.CommandBars.UICommand("menuFileSaveAs");
            this.imgMenuIcons = new System.Windows.Forms.ImageList(this.components);
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.imgLogo = new System.Windows.Forms.PictureBox();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uipProperties)).BeginInit();
            this.uipProperties.SuspendLayout();
            this.uipPropertiesContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uipMain)).BeginInit();
            this.uipMain.SuspendLayout();
            this.uipMainContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uipDisplay)).BeginInit();
            this.uipDisplay.SuspendLayout();
            this.uipDisplayContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMgr
            // 
            this.pnlMgr.BackColorGradientAutoHideStrip = System.Drawing.Color.FromArgb(196, 218, 250);
            this.pnlMgr.ContainerControl = this;
            this.pnlMgr.DefaultPanelSettings.BorderCaptionColor = System.Drawing.Color.FromArgb(0, 45, 150);
            this.uipProperties.Id = new System.Guid("89c04ee7-2e44-4cd6-a28e-4d50cca13412");
            this.pnlMgr.Panels.Add(this.uipProperties);
            this.uipMain.Id = new System.Guid("7aabef97-4b70-467b-9d59-fdc249887cd4");
            this.pnlMgr.Panels.Add(this.uipMain);
            this.uipDisplay.Id = new System.Guid("e223144c-c612-4cb1-ae00-be7efcd1f714");
            this.pnlMgr.Panels.Add(this.uipDisplay);
            // 
            // Design Time Panel Info
            // 
            this.pnlMgr.BeginPanelInfo();
            this.pnlMgr.AddDockPanelInfo(new System.Guid("89c04ee7-2e44-4cd6-a28e-4d50cca13412"), Janus.Windows.UI.Dock.PanelDockStyle.Right, new System.Drawing.Size(244, 553), true);
            this.pnlMgr.AddDockPanelInfo(new System.Guid("7aabef97-4b70-467b-9d59-fdc249887cd4"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new System.Drawing.Size(540, 362), true);
            this.pnlMgr.AddDockPanelInfo(new System.Guid("e223144c-c612-4cb1-ae00-be7efcd1f714"), Janus.Windows.UI.Dock.PanelDockStyle.Top, new System.Drawing.Size(540, 191), true);
            this.pnlMgr.AddFloatingPanelInfo(new System.Guid("89c04ee7-2e44-4cd6-a28e-4d50cca13412"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.pnlMgr.AddFloatingPanelInfo(new System.Guid("7aabef97-4b70-467b-9d59-fdc249887cd4"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.pnlMgr.AddFloatingPanelInfo(new System.Guid("e223144c-c612-4cb1-ae00-be7efcd1f714"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.pnlMgr.EndPanelInfo();
            // 
            // uipProperties
            // 
            this.uipProperties.ActiveCaptionMode = Janus.Windows.UI.Dock.ActiveCaptionMode.Never;
            this.uipProperties.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.uipProperties.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.uipProperties.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
            this.uipProperties.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uipProperties.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
            this.uipProperties.CaptionStyle = Janus.Windows.UI.Dock.PanelCaptionStyle.Dark;
            this.uipProperties.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uipProperties.InnerContainer = this.uipPropertiesContainer;
            this.uipProperties.Location = new System.Drawing.Point(543, 29);
            this.uipProperties.Name = "uipProperties";
            this.uipProperties.Size = new System.Drawing.Size(244, 553);
            this.uipProperties.TabIndex = 4;
            this.uipProperties.Text = "Properties";
            // 
            // uipPropertiesContainer
            // 
            this.uipPropertiesContainer.Controls.Add(this.propertyPanel);
            this.uipPropertiesContainer.Location = new System.Drawing.Point(5, 23);
            this.uipPropertiesContainer.Name = "uipPropertiesContainer";
            this.uipPropertiesContainer.Size = new System.Drawing.Size(238, 529);
            this.uipPropertiesContainer.TabIndex = 0;
            // 
            // propertyPanel
            // 
            this.propertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyPanel.InfoObject = null;
            this.propertyPanel.Location = new System.Drawing.Point(0, 0);
            this.propertyPanel.Name = "propertyPanel";
            this.propertyPanel.Size = new System.Drawing.Size(238, 529);
            this.propertyPanel.TabIndex = 0;
            // 
            // uipMain
            // 
            this.uipMain.ActiveCaptionMode = Janus.Windows.UI.Dock.ActiveCaptionMode.Never;
            this.uipMain.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uipMain.CaptionStyle = Janus.Windows.UI.Dock.PanelCaptionStyle.Dark;
            this.uipMain.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uipMain.InnerContainer = this.uipMainContainer;
            this.uipMain.Location = new System.Drawing.Point(3, 220);
            this.uipMain.Name = "uipMain";
            this.uipMain.Size = new System.Drawing.Size(540, 362);
            this.uipMain.TabIndex = 4;
            this.uipMain.Text = "Main";
            this.uipMain.TextAlignment = Janus.Windows.UI.Dock.PanelTextAlignment.Far;
            // 
            // uipMainContainer
            // 
            this.uipMainContainer.Controls.Add(this.mainPanelMaster);
            this.uipMainContainer.Location = new System.Drawing.Point(1, 27);
            this.uipMainContainer.Name = "uipMainContainer";
            this.uipMainContainer.Size = new System.Drawing.Size(538, 334);
            this.uipMainContainer.TabIndex = 0;
            // 
            // mainPanelMaster
            // 
            this.mainPanelMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanelMaster.Location = new System.Drawing.Point(0, 0);
            this.mainPanelMaster.Name = "mainPanelMaster";
            this.mainPanelMaster.Size = new System.Drawing.Size(538, 334);
            this.mainPanelMaster.TabIndex = 0;
            this.mainPanelMaster.CancelClicked += new System.EventHandler(this.mainPanelMaster_CancelClicked);
            this.mainPanelMaster.FinishClicked += new System.EventHandler(this.mainPanelMaster_FinishClicked);
            this.mainPanelMaster.TitleBarTextChanged += new Vista.Controls.ParallelConfiguration.MainPanels.PageMaster.TitleBarChangedHandler(this.mainPanelMaster1_TitleBarTextChanged);
            // 
            // uipDisplay
            // 
            this.uipDisplay.ActiveCaptionMode = Janus.Windows.UI.Dock.ActiveCaptionMode.Never;
            this.uipDisplay.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.uipDisplay.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.uipDisplay.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
            this.uipDisplay.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
            this.uipDisplay.CaptionStyle = Janus.Windows.UI.Dock.PanelCaptionStyle.Dark;
            this.uipDisplay.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uipDisplay.InnerContainer = this.uipDisplayContainer;
            this.uipDisplay.Location = new System.Drawing.Point(3, 29);
            this.uipDisplay.Name = "uipDisplay";
            this.uipDisplay.Size = new System.Drawing.Size(540, 191);
            this.uipDisplay.TabIndex = 4;
            this.uipDisplay.Text = "Screen Configurations";
            // 
            // uipDisplayContainer
            // 
            this.uipDisplayContainer.Controls.Add(this.elementHost1);
            this.uipDisplayContainer.Location = new System.Drawing.Point(1, 23);
            this.uipDisplayContainer.Name = "uipDisplayContainer";
            this.uipDisplayContainer.Size = new System.Drawing.Size(538, 167);
            this.uipDisplayContainer.TabIndex = 0;
            // 
            // cmdMgr
            // 
            this.cmdMgr.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdMgr.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdMgr.AllowMerge = false;
            this.cmdMgr.BottomRebar = this.BottomRebar1;
            uiCommandCategory1.CategoryName = "File Menu";
            uiCommandCategory2.CategoryName = "Help Menu";
            this.cmdMgr.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            uiCommandCategory1,
            uiCommandCategory2});
            this.cmdMgr.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.menuFile,
            this.menuFileExit,
            this.menuFileOpen,
            this.menuFileSaveAs});
            this.cmdMgr.ContainerControl = this;
            this.cmdMgr.Id = new System.Guid("b3cfd5df-d908-426c-ad59-38c3cb5eaf29");
            this.cmdMgr.ImageList = this.imgMenuIcons;
            this.cmdMgr.LeftRebar = this.LeftRebar1;
            this.cmdMgr.LockCommandBars = true;
            this.cmdMgr.RightRebar = this.RightRebar1;
            this.cmdMgr.TopRebar = this.TopRebar1;
            this.cmdMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMgr_CommandClick);
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.cmdMgr;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // uiCommandBar1
            // 
            this.uiCommandBar1.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.CommandBarType = Janus.Windows.UI.CommandBars.CommandBarType.Menu;
            this.uiCommandBar1.CommandManager = this.cmdMgr;
            this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.menuFile1});
            this.uiCommandBar1.Key = "Main Menu";
            this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
            this.uiCommandBar1.Name = "uiCommandBar1";
            this.uiCommandBar1.RowIndex = 0;
            this.uiCommandBar1.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.ShowToolTips = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.Size = new System.Drawing.Size(790, 26);
            this.uiCommandBar1.Text = "Main Menu";
            // 
            // menuFile1
            // 
            this.menuFile1.Key = "menuFile";
            this.menuFile1.Name = "menuFile1";
            // 
            // menuFile
            // 
            this.menuFile.CategoryName = "File Menu";
            this.menuFile.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.menuFileOpen1,
            this.menuFileSaveAs1,
            this.menuFileExit1});
            this.menuFile.Key = "menuFile";
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "&File";
            // 
            // menuFileOpen1
            // 
            this.menuFileOpen1.Key = "menuFileOpen";
            this.menuFileOpen1.Name = "menuFileOpen1";
            // 
            // menuFileSaveAs1
            // 
            this.menuFileSaveAs1.Key = "menuFileSaveAs";
            this.menuFileSaveAs1.Name = "menuFileSaveAs1";
            // 
            // menuFileExit1
            // 
            this.menuFileExit1.Key = "menuFileExit";
            this.menuFileExit1.Name = "menuFileExit1";
            // 
            // menuFileExit
            // 
            this.menuFileExit.CategoryName = "File Menu";
            this.menuFileExit.ImageIndex = 2;
            this.menuFileExit.Key = "menuFileExit";
            this.menuFileExit.Name = "menuFileExit";
            this.menuFileExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
            this.menuFileExit.Text = "E&xit";
            // 
            // menuFileOpen
            // 
            this.menuFileOpen.CategoryName = "File Menu";
            this.menuFileOpen.ImageIndex = 1;
            this.menuFileOpen.Key = "menuFileOpen";
            this.menuFileOpen.Name = "menuFileOpen";
            this.menuFileOpen.Text = "Open...";
            // 
            // menuFileSaveAs
            // 
            this.menuFileSaveAs.CategoryName = "File Menu";
            this.menuFileSaveAs.ImageIndex = 0;
            this.menuFileSaveAs.Key = "menuFileSaveAs";
            this.menuFileSaveAs.Name = "menuFileSaveAs";
            this.menuFileSaveAs.Text = "Save As...";
            // 
            // imgMenuIcons
            // 
            this.imgMenuIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgMenuIcons.ImageStream")));
            this.imgMenuIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgMenuIcons.Images.SetKeyName(0, "save_as.png");
            this.imgMenuIcons.Images.SetKeyName(1, "folder_out.png");
            this.imgMenuIcons.Images.SetKeyName(2, "exit.png");
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.cmdMgr;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.cmdMgr;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(0, 0);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.TopRebar1.CommandManager = this.cmdMgr;
            this.TopRebar1.Controls.Add(this.uiCommandBar1);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(790, 26);
            // 
            // imgLogo
            // 
            this.imgLogo.BackColor = System.Drawing.Color.Transparent;
            this.imgLogo.Image = ((System.Drawing.Image)(resources.GetObject("imgLogo.Image")));
            this.imgLogo.Location = new System.Drawing.Point(4, 50);
            this.imgLogo.Margin = new System.Windows.Forms.Padding(0);
            this.imgLogo.Name = "imgLogo";
            this.imgLogo.Size = new System.Drawing.Size(538, 170);
            this.imgLogo.TabIndex = 5;
            this.imgLogo.TabStop = false;
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(538, 167);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "layoutElementHost";
            this.elementHost1.Child = null;
            // 
            // ParallelConfigurationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 585);
            this.Controls.Add(this.imgLogo);
            this.Controls.Add(this.uipDisplay);
            this.Controls.Add(this.uipMain);
            this.Controls.Add(this.uipProperties);
            this.Controls.Add(this.TopRebar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ParallelConfigurationDialog";
            this.Text = "Spyder Configuration Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParallelConfigurationDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pnlMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uipProperties)).EndInit();
            this.uipProperties.ResumeLayout(false);
            this.uipPropertiesContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uipMain)).EndInit();
            this.uipMain.ResumeLayout(false);
            this.uipMainContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uipDisplay)).EndInit();
            this.uipDisplay.ResumeLayout(false);
            this.uipDisplayContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgLogo)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Copying the delegate to a local would close the gap between the null check and the call.
        /// As written, it assumes handlers are added and removed on the UI thread.
        /// </summary>
        protected void OnUserOptionsChanged(EventArgs e)
        {
            if (UserOptionsChanged != null)
            {
                UserOptionsChanged(this, e);
            }
        }

        public ParallelConfigurationDialog()
        {
            // Must come first, because elementHost1 does not exist until InitializeComponent
            // creates it.
            InitializeComponent();

            uiDisplay = new ParallelConfigurationDisplay();
            this.elementHost1.Child = uiDisplay;

            Configuration.ClearSpyderConfig();
        }

        public void Startup(Vista.SystemManager.Net.SystemMgrClient smc)
        {
            this.smc = smc;
            Startup();
        }

        public void Startup(Vista.SystemManager.Net.ServerListManager listManager)
        {
            this.listManager = listManager;
            Startup();
        }

        /// <summary>
        /// Each call adds new handlers, so Shutdown removes one subscription per event. The two
        /// Configuration events are attached before the panels start, so changes raised during
        /// their startup are already handled here.
        /// </summary>
        public void Startup()
        {
            subscriptionMgr = new InfoObjectSubscriptionManager(this.pnlMgr);
            Configuration.SpyderConfigurationChanged += Configuration_SpyderConfigurationChanged;
            Configuration.GUIDisplayModeChanged += new EventHandler(Configuration_GUIDisplayModeChanged);

            this.mainPanelMaster.Startup(listManager, smc);
            this.mainPanelMaster.UserOptionsChanged += new EventHandler(mainPanelMaster_UserOptionsChanged);
            // Receives smc, which is null when the dialog was started through the
            // ServerListManager overload on a fresh dialog.
            this.propertyPanel.Startup(smc);
        }

        void mainPanelMaster_UserOptionsChanged(object sender, EventArgs e)
        {
            OnUserOptionsChanged(e);
        }

        /// <summary>
        /// Runs from FormClosing and undoes the Configuration subscriptions made in Startup.
        /// Removing a new delegate instance works because delegates with the same target and method
        /// compare equal.
        /// </summary>
        public void Shutdown()
        {
            Configuration.SpyderConfigurationChanged -= Configuration_SpyderConfigurationChanged;
            Configuration.GUIDisplayModeChanged -= new EventHandler(Configuration_GUIDisplayModeChanged);

            if (this.propertyPanel != null)
            {
                propertyPanel.Shutdown();
            }

            if (this.mainPanelMaster != null)
            {
                mainPanelMaster.Shutdown();
            }
        }

        void Configuration_GUIDisplayModeChanged(object sender, EventArgs e)
        {
            // Shows the logo only in Logo mode and hides it in every other mode, so the display
            // area underneath becomes visible.
            imgLogo.Visible = (Configuration.GUIDisplayMode == DisplayMode.Logo);

            updateUIFromDrawingData();

        }

        void Configuration_SpyderConfigurationChanged(object sender, EventArgs e)
        {
            // DataObjectChangedEventArgs.All tells the property panel to treat every field as
            // changed, before the drawing is rebuilt.
            this.propertyPanel.OnDataObjectChanged(Vista.SystemManager.DataObjectChangedEventArgs.All);
            
            updateUIFromDrawingData();            
        }

        private void updateUIFromDrawingData()
        {
         
            // Errors from the display update are logged at Error level and not rethrown, so a
            // failed redraw never reaches the Configuration event that triggered it.
            try
            {

                uiDisplay.OnDrawingDataUpdate(getDrawingData());
            }
            catch (Exception e)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception in UI refresh: " + e.Message, Vista.Diagnostics.TracingLevel.Error, this);
            }
        }

        /// <summary>
        /// Has the same signature as getDrawingData, so Invoke can call that method again on the UI
        /// thread.
        /// </summary>
        private delegate Vista.SystemManager.DrawingData DrawingDataHandler();

        private Vista.SystemManager.DrawingData getDrawingData()
        {
            // Marshals to the UI thread only after the window handle exists. Before that, the data
            // is generated on the calling thread.
            if (this.InvokeRequired && this.Created)
            {
                return (Vista.SystemManager.DrawingData) this.Invoke(new DrawingDataHandler(getDrawingData));
            }
            try
            {
                return Configuration.GenerateDrawingData();
            }
            catch (Exception e)
            {
                // A generation failure is logged as a warning and yields null, which is then
                // passed straight to the display.
                Vista.Diagnostics.TraceQueue.Trace("Exception Generating Drawing Data: " + e.Message, Vista.Diagnostics.TracingLevel.Warning, this);
                return null;
            }
        }

        private void mainPanelMaster1_TitleBarTextChanged(object sender, string titleText)
        {
            // The main panel's caption is right-aligned (TextAlignment Far), and the new title is
            // shown with two trailing spaces added.
            this.uipMain.Text = titleText + "  ";
        }

        private void cmdMgr_CommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            // Keys match the Key values set in InitializeComponent. Any other key, including the
            // top-level menuFile, falls through and does nothing.
            string key = e.Command.Key;
            switch (key)
            {
                case "menuFileExit":
                    {
                        closeWithConfirmation();
                    }
                    break;

                case "menuFileOpen":
                    {
                        this.loadConfiguration(false);
                    }
                    break;

                case "menuFileSaveAs":
                    {
                        this.saveConfiguration(false);
                    }
                    break;
            }

        }

        private void loadConfiguration(bool loadDefault)
        {
            // Only a false result with noUserChange also false shows the failure message. For
            // example, LoadSpyderConfig returning false with noUserChange true counts as success.
            bool ret;
            if (loadDefault) { ret = Configuration.LoadSpyderConfigDefault(); }
            else
            {
                bool noUserChange;
                ret = Configuration.LoadSpyderConfig(this, true, "Spyder Configuration.xml", out noUserChange);
                if (noUserChange)
                {
                    ret = true;
                }
            }

            if (!ret)
            {
                MessageBox.Show(this, "Failed to load spyder configuration", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same pattern as loadConfiguration: noUserChange forces success, so only a real save
        /// failure shows the error box.
        /// </summary>
        private void saveConfiguration(bool saveDefault)
        {
            bool ret;
            if (saveDefault) { ret = Configuration.SaveSpyderConfigDefault(); }
            else
            {
                bool noUserChange;
                ret = Configuration.SaveSpyderConfig(this, true, "Spyder Configuration.xml", out noUserChange);
                if (noUserChange)
                {
                    ret = true;
                }
            }

            if (!ret)
            {
                MessageBox.Show(this, "Failed to save Spyder configuration", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Exit, Cancel and Finish all come here. Close then raises FormClosing, and that handler
        /// calls Shutdown.
        /// </summary>
        private void closeWithConfirmation()
        {

            DialogResult choice = MessageBox.Show("Are you sure you want to exit?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (choice == DialogResult.Yes)
            {
                this.Close();
            }

        }



        private void mainPanelMaster_CancelClicked(object sender, EventArgs e)
        {
            closeWithConfirmation();
        }

        /// <summary>
        /// Finish and Cancel act the same: both only ask to close the dialog.
        /// </summary>
        private void mainPanelMaster_FinishClicked(object sender, EventArgs e)
        {
            closeWithConfirmation();
        }

        private void ParallelConfigurationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Shutdown runs even if the close is later cancelled by another FormClosing handler,
            // since e.Cancel is not checked here.
            Shutdown();
        }
    }
}

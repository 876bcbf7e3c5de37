/*
 * Hosts a set of property editor panels and shows the one that fits the runtime type of a selected
 * InfoBase object. Panels are kept in a cache keyed by type name, so each one is reused across
 * selections. A request from any thread is marshalled to the UI thread and resolved by
 * getPropertyPanel to a cached or new panel. That panel is wired to this display's events and
 * brought to the front, and the front child, Controls[0], then receives the script, drawing,
 * data-object, option and config notifications. Displays register in a static list so that the
 * static ShowPropertyPage reaches all of them. Back and next stacks record the objects shown, and
 * the command bar buttons replay them by raising PropertyInfoClicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vista.SystemManager;
using Janus.Windows.ExplorerBar;
using Vista.SystemManager.Net;
using System.ComponentModel;
using System.Collections;
using Janus.Windows.UI.CommandBars;
using Vista.Diagnostics;
using System.Drawing;
using FenvoRix;
using Prism.Events;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// Acts both as a consumer of notifications, which it passes only to the front panel, and as a
    /// provider of PropertyInfoClicked and UserOptionsChanged, which re-raise the same events from
    /// every panel it starts.
    /// </summary>
    public class PropertyPanelDisplay : PropertyPanelBase, 
                                     IControlPropertyInfoConsumer,
                                     IControlPropertyInfoProvider,
                                     IControlDrawingDataUpdateConsumer,
                                     IControlClientDataObjectChangedConsumer,
                                     IControlScriptConsumer,
                                     IControlScriptEditedProvider,
                                     IControlUserOptionsChangedConsumer,
                                     IControlUserOptionsChangedProvider,
                                     IControlInputConfigEventConsumer,
                                     IControlOutputConfigConsumer,
                                     IControl
    {
        #region IControl Members

        /// <summary>
        /// Get list of PropertyPanelDisplay controls on the client
        /// </summary>
        private static ArrayList DisplayControls = new ArrayList();

        /// <summary>
        /// Maps Type.ToString() names to panels. One panel can sit under several keys; for example,
        /// the layer panel is stored under three. A key that is already present keeps its first
        /// panel.
        /// </summary>
        protected SortedList<string, PropertyPanelBase> propertyPanels = new SortedList<string, PropertyPanelBase>();
        /// <summary>
        /// Passed to Stack(int) as the initial capacity only; System.Collections.Stack grows past
        /// it, so the history is not limited to five entries.
        /// </summary>
        protected const int navigationDepth = 5;

        /// <summary>
        /// The latest script from ScriptFileChangedHandler. It is handed to each panel just before
        /// that panel is shown, so a panel that sat in the background still gets the current
        /// script.
        /// </summary>
        protected Vista.SystemManager.ScriptFile script;
        /// <summary>
        /// The object now on screen. It is held in neither stack and is pushed onto one of them
        /// when the view moves away from it.
        /// </summary>
        protected InfoBase currentInfo;
        /// <summary>
        /// Objects shown before currentInfo, with the most recent on top.
        /// </summary>
        protected Stack navigationBackStack;
        /// <summary>
        /// Objects stepped back over. The stack is cleared whenever a new object is shown by any
        /// route other than next or back.
        /// </summary>
        protected Stack navigationNextStack;

        /// <summary>
        /// Starts true to match the designer state, in which the navigation bar is visible.
        /// </summary>
        private bool showNaviagionButtons = true;




        /// <summary>
        /// Toggles the visibility of the Navigation buttons on LayerControl and  Info Panel
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        protected
            bool ShowNaviagionButtons
        {
            get { return showNaviagionButtons;}
            set
            { 
                // "NavigationBar" is the Key given to uiCommandBar1 in InitializeComponent, so
                // this toggles the bar that holds the back and next buttons.
                this.commandMgr.CommandBars["NavigationBar"].Visible = value;
                showNaviagionButtons = value;
                
            }
        }

        /// <summary>
        /// Called by the control when the property panel needs to synchronize outside 
        /// of the main GUI thread.  It performs the actual panel switch.
        /// </summary>
        protected virtual void showPropertyPage(InfoBase infoObject)
        {
            try
            {
                // Invoke blocks until the call has run on the UI thread. A control that has not
                // been created yet has no handle to marshal to, so in that case the code runs on
                // the calling thread.
                if (this.InvokeRequired && this.Created)
                {
                    this.Invoke(new propertyUpdateHandler(showPropertyPage), new object[] { infoObject });
                    return;
                }

                //if panel is not started or has no info object, bring the mask
                //to the top and return - we have no panels to show.
                if (infoObject == null || this.IsStarted == false)
                {
                    // pnlMask is the designer's blank fill. Bringing it to the front leaves
                    // ForegroundPanel null, so later notifications are not forwarded to a stale
                    // panel.
                    this.pnlMask.BringToFront();
                    return;
                }

                //get the property panel
                PropertyPanelBase ppaFore = getPropertyPanel(infoObject);
                // Null means the display is not started or no branch in getPropertyPanel matches
                // the object's type. In either case the current view and the history are left
                // unchanged.
                if (ppaFore != null)
                {
                    // History is recorded before the switch. During a back or next step the
                    // navigating flag makes this call a no-op.
                    addInfoToNavigation(infoObject);

                    //if the foreground panel is not already the front most control on the page,
                    //call OnHiding for the current panel to allow it to shutdown or perform any other
                    //shutdown functions.
                    if (ppaFore != this.Controls[0] && this.Controls[0] is PropertyPanelBase)
                        (this.Controls[0] as PropertyPanelBase).OnHiding();

                    // The script is set before InfoObject so the panel already holds the current
                    // script when it loads the new object.
                    ppaFore.ScriptFileChangedHandler(script);
                    ppaFore.InfoObject = infoObject;
                    // BringToFront moves the panel to Controls[0], which is what ForegroundPanel
                    // and the forwarding methods below treat as the active panel.
                    ppaFore.BringToFront();
                }
            }
            catch (Exception e)
            {
                // A failing switch is logged at Warning and swallowed, leaving whichever panel was
                // already in front.
                TraceQueue.Trace("Exception encountered while showing property panel: " + e.Message, TracingLevel.Warning, this);
            }
        }

        /// <summary>
        /// Display a new property page using the specified InfoBase object.  This is a static method
        /// that allows logical querying of all active property panel displays.  An object removed from
        /// the PropertyInfoBase static list would not have its list item selected by this method.  This method
        /// will search for the most applicable PropertyPanel based on the type of the specified InfoBase and
        /// pass the InfoBase object to the PropertyPanel using the InfoObject property.
        /// </summary>
        /// <param name="info">The InfoBase object to pass to the appropriate PropertyPanel for display.</param>
        public static void ShowPropertyPage(InfoBase infoObject)
        {
            // Each registered display resolves the object on its own, so two displays can show two
            // separate panel instances for the same object.
            foreach (PropertyPanelDisplay display in PropertyPanelDisplay.DisplayControls)
                display.showPropertyPage(infoObject);
        }

        /// <summary>
        /// Returns the type of the top level panel.  Returns null in the case of an error.
        /// </summary>
        private static Type currentControlType(PropertyPanelDisplay panel)
        {
            // Returns the runtime type of the front child, which may be pnlMask or the rebar
            // rather than a property panel.
            if (panel == null) return null;
            if (panel.Controls.Count == 0) return null;

            return panel.Controls[0].GetType();
        }

        #endregion

        /// <summary>
        /// Panel Property panelss
        /// <summary>
        protected delegate PropertyPanelBase PropertyPanelRetrieveHandler(InfoBase infoBase);
        /// <summary>
        /// These delegates let getPropertyPanel, shutdownPanel and showPropertyPage call themselves
        /// again through Control.Invoke on the UI thread.
        /// </summary>
        protected delegate void PropertyPanelShutdownHandler(PropertyPanelBase panel);
        protected delegate void propertyUpdateHandler(InfoBase infoObject);

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyPanelDisplay"/> class.
        /// </summary>
        /// <summary>
        /// The aggregator handed to the layer panels this display makes. The application publishes
        /// ApplicationLoadedEvent on it once it has loaded; until then those panels ignore edits.
        /// </summary>
        public IEventAggregator EventAggregator { get; } = new EventAggregator();
        /// <summary>
        /// Set by this display's own subscription in the constructor. getPropertyPanel reads it to
        /// decide whether a newly built layer panel must be told that loading is already done.
        /// </summary>
        private bool applicationLoaded;

        /// <summary>
        /// The subscription comes before InitializeComponent, so the flag is tracked from the
        /// moment the instance exists.
        /// </summary>
        public PropertyPanelDisplay()
        {
            EventAggregator.GetEvent<ApplicationLoadedEvent>().Subscribe(o => applicationLoaded = true);
            InitializeComponent();

            // The display is registered at construction. Startup removes and re-adds it, so the
            // list holds one entry per display after Startup.
            DisplayControls.Add(this);
        }

        /// <summary>
        /// Frees the designer container, which owns commandMgr, imageList and toolTip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Preloads most common and expensive panels to save time on first switch
        /// </summary>
        protected virtual void preCachePanelsOnStartup()
        {
            // Each object is built only to choose a panel. The three calls build and start
            // LayerPropertiesPanel, ScriptElementPanelDisplay and ServerConnectPanel, and they go
            // into the cache behind the mask.
            getPropertyPanel(new LayerSelectionInfo(0)); 
            getPropertyPanel(new ScriptElementBaseInfo(-1, new ElementSource()));
            getPropertyPanel(new ServerConnectionInfo());
        }

        /// <summary>
        /// Get an appropriate panel to edit the given InfoObject based on its type
        /// </summary>
        protected virtual PropertyPanelBase getPropertyPanel(InfoBase infoBase)
        {
            // A display that is not started never builds panels; callers receive null.
            if (IsStarted == false) return null;

            //switch threads if required
            if (this.Created && this.InvokeRequired)
            {
                //format invoker object
                Object[] invokerObj = new Object[1];
                invokerObj[0] = infoBase;

                // Invoke blocks until the call returns, so the caller gets back the same panel the
                // UI thread resolved.
                return this.Invoke(new PropertyPanelRetrieveHandler(getPropertyPanel), invokerObj) as PropertyPanelBase;
            }

            //attempt a direct lookup in cache first (method quickly called each time a panel is selected in Designer)
            string idLookup = infoBase.ToString();
            // The lookup key is infoBase.ToString(), but the stored keys are Type.ToString()
            // names. A hit therefore needs ToString to give the full type name, as the default
            // Object.ToString does. A null infoBase throws here.
            if (propertyPanels.ContainsKey(idLookup))
            {
                PropertyPanelBase ppbCached = propertyPanels[idLookup];
                // A cached panel is no longer started after Shutdown. Here it is started again and
                // its event handlers are added again, this time under its lookup key.
                if (ppbCached.IsStarted == false) //Added to prevent exceptions, inform of situations causing this to be false
                    initializeAndAddPanelToCache(ppbCached, idLookup);
                return ppbCached;
            }

            // Each branch below builds a new panel and lists the type names it should be cached
            // under. The first matching 'is' test wins, so a subclass that matches an earlier test
            // gets that earlier panel.
            PropertyPanelBase ppb = null;
            List<Type> lookupTypes = new List<Type>();

            #region Get New Panel

            //properties panels - to format lookup names originated from info, use ::String()
            if (infoBase is EffectEditInfo || infoBase is EffectInfo) //Effects Editing
            {
                ppb = new EffectPropertyPanel();
                lookupTypes.Add(typeof(EffectInfo));
                lookupTypes.Add(typeof(EffectEditInfo));
            }
            else if (infoBase is SourceInfo || infoBase is LayerSelectionInfo || infoBase is SpyderInputConfigInfo) //Layer Edit
            {
                // The layer panel takes the shared aggregator so it can receive
                // ApplicationLoadedEvent.
                ppb = new LayerPropertiesPanel(EventAggregator);
                // A panel made after the application loaded hears the event again.
                if (applicationLoaded)
                    EventAggregator.GetEvent<ApplicationLoadedEvent>().Publish(null);
                // A single LayerPropertiesPanel serves SourceInfo, LayerSelectionInfo and
                // SpyderInputConfigInfo objects, because all three names key to it.
                lookupTypes.Add(typeof(SourceInfo));
                lookupTypes.Add(typeof(LayerSelectionInfo));
                lookupTypes.Add(typeof(SpyderInputConfigInfo));
            }
            else if (infoBase is SpyderOutputInfo) //Output Edit
            {
                ppb = new OutputConfigPanel();
                lookupTypes.Add(typeof(SpyderOutputInfo));
            }
            else if (infoBase is SpyderOutputDX4Info) //Output Edit (DX4)
            {
                ppb = new OutputDX4ConfigPanel();
                lookupTypes.Add(typeof(SpyderOutputDX4Info));
            }
            else if (infoBase is PixelSpaceInfo) //Pixel Space Config
            {
                ppb = new PixelSpaceConfigPanel();
                lookupTypes.Add(typeof(PixelSpaceInfo));
            }
            else if (infoBase is PlayItemInfo) //Edit PlayItem
            {
                ppb = new PlayItemPropertyPanel();
                lookupTypes.Add(typeof(PlayItemInfo));
            }
            else if (infoBase is RouterInfo) //Router Config
            {
                ppb = new RouterConfigurationPanel();
                lookupTypes.Add(typeof(RouterInfo));
            }
            else if (infoBase is StillInfo) //Still Edit
            {
				ppb = new StillPropertiesPanel();
				lookupTypes.Add(typeof(StillInfo));                
            }
            else if (infoBase is ServerConnectionInfo) //Connect Panel
            {
                ppb = new ServerConnectPanel();
                lookupTypes.Add(typeof(ServerConnectionInfo));
            }
            else if (infoBase is ExpansionLinkInfo) //Link Panel for Expansion Board
            {
                ppb = new ExpansionLinkPanel();
                lookupTypes.Add(typeof(ExpansionLinkInfo));
            }
            else if (infoBase is CueDataInfo) //Cue Property Panel
            {
                ppb = new CueDataPropertyPanel();
                lookupTypes.Add(typeof(CueDataInfo));
            }
            else if (infoBase is ScriptElementBaseInfo) //All script editors for effects, resources, media, mattes, stipes
            {
                ppb = new Vista.Controls.PropertyPanels.ScriptElementPanels.ScriptElementPanelDisplay();
                lookupTypes.Add(typeof(ScriptElementBaseInfo));
            }
            else if (infoBase is UserOptionsInfo) //User Options Edit Panel
            {
                ppb = new UserOptionsPropertyPanel();
                lookupTypes.Add(typeof(UserOptionsInfo));
            }
            else if (infoBase is CommandKeyInfo) //Keyboard Config / Remote Control Info Panel
            {
                ppb = new CommandKeyPanel();
                lookupTypes.Add(typeof(CommandKeyInfo));
            }
            else if (infoBase is TreatmentInfo) //Treatment Editor
            {
                ppb = new TreatmentPropertyPanel();
                lookupTypes.Add(typeof(TreatmentInfo));
            }
            else if (infoBase is NewSourceInfo) //Source Selection
            {
                ppb = new NewSourcePanel();
                lookupTypes.Add(typeof(NewSourceInfo));
            }
            else if (infoBase is FrameSettingsInfo) //ASM Frame Settings
            {
                ppb = new FrameSettingsPanel();
                lookupTypes.Add(typeof(FrameSettingsInfo));
            }
            else if (infoBase is StillServerSettingsInfo) //Still Server Config
            {
                ppb = new StillServerSettingsPanel();
                lookupTypes.Add(typeof(StillServerSettingsInfo));
            }
            else if (infoBase is FunctionKeyInfo) //Function Key Config
            {
                ppb = new FunctionKeyPanel();
                lookupTypes.Add(typeof(FunctionKeyInfo));
            }
            else if (infoBase is DeviceInfo) //Device Configuration Manager
            {
                ppb = new DeviceConfigurationPanel();
                lookupTypes.Add(typeof(DeviceInfo));
            }
            else if (infoBase is BasicPresetInfo) //Basic Preset Panel - only for 4500 Events Editing
            {
                ppb = new BasicPresetPanel();
                lookupTypes.Add(typeof(BasicPresetInfo));
            }
            else if (infoBase is UdpProtocolInfo) //Udp Protocol Tester Panel
            {
                ppb = new UdpProtocolTester();
                lookupTypes.Add(typeof(UdpProtocolInfo));
            }
            else if (infoBase is FrameConfigInfo) //Frame Configuration Panel
            {
                ppb = new FrameConfigPanel();
                lookupTypes.Add(typeof(FrameConfigInfo));
            }

            #endregion

            // An object that matches no branch leaves ppb null, and the overload below then
            // returns null without caching anything.
            return initializeAndAddPanelToCache(ppb, lookupTypes.ToArray());
        }

        /// <summary>
        /// Start the panel, makes it visible, adds it, and adds it to the cache
        /// </summary>
        protected virtual PropertyPanelBase initializeAndAddPanelToCache(PropertyPanelBase panel, params Type[] lookupTypes)
        {
            if (panel == null || lookupTypes == null) return null;

            // For example, typeof(EffectInfo) becomes its namespace-qualified name, which is the
            // same form that infoBase.ToString() yields by default in the cache lookup.
            List<string> lookupNames = new List<string>(lookupTypes.Length);
            foreach (Type type in lookupTypes)
                lookupNames.Add(type.ToString());
            return initializeAndAddPanelToCache(panel, lookupNames.ToArray());
        }
        /// <summary>
        /// Docks, adds, starts and wires a panel, then caches it under each name it is given. It
        /// also serves panels pulled from the cache, which is how a stopped panel is restarted.
        /// </summary>
        protected virtual PropertyPanelBase initializeAndAddPanelToCache(PropertyPanelBase panel, params string[] lookupNames)
        {
            if (panel == null) return null;


            //makes it visible
            panel.Dock = DockStyle.Fill;

            //adds the panel if possible
            if (!this.Controls.Contains(panel))
                this.Controls.Add(panel);

            //Start and focus on the panel
            panel.Startup(smc);

            //subscribe all property panels to us
            panel.PropertyInfoClicked += new PropertyInfoHandler(PropertyPanelDisplay_PropertyInfoClicked);
            // Once wired, a click or script edit from any child panel surfaces through this
            // display's own events and handlers.
            panel.ScriptEdited += new ScriptEditedHandler(onScriptEdited);

            // Only panels that raise UserOptionsChanged are hooked, and this display re-raises
            // that event to its own subscribers.
            if (panel is IControlUserOptionsChangedProvider)
                (panel as IControlUserOptionsChangedProvider).UserOptionsChanged += new EventHandler(userProvider_UserOptionsChanged);

            //cache it and add to our list of panels.
            if (lookupNames != null && lookupNames.Length > 0)
            {
                foreach (string lookupKey in lookupNames)
                {
                    // Empty names are skipped, so a panel passed with String.Empty is started but
                    // never cached. A name that is already taken keeps its original panel.
                    if (!String.IsNullOrEmpty(lookupKey) && !propertyPanels.ContainsKey(lookupKey))
                        propertyPanels.Add(lookupKey, panel);
                }
            }

            // A panel added here goes to the end of Controls, which is the back of the z-order. It
            // stays hidden until showPropertyPage brings it forward.
            return panel;
        }

        /// <summary>
        /// Disconnects this display from a panel and stops the panel. The panel stays in Controls
        /// and in the cache, so getPropertyPanel can restart it later.
        /// </summary>
        protected virtual void shutdownPanel(PropertyPanelBase panel)
        {
            if (panel == null) return;

            //switch threads if required
            if (this.InvokeRequired && this.Created)
            {
                //format invoker object
                Object[] invokerObj = new Object[1];
                invokerObj[0] = panel;

                // The call is marshalled and blocks, so shutdown always runs on the UI thread when
                // the handle exists.
                this.Invoke(new PropertyPanelShutdownHandler(shutdownPanel), invokerObj);
                return;
            }

            try
            {
                //unsubscribe from panel
                panel.PropertyInfoClicked -= new PropertyInfoHandler(PropertyPanelDisplay_PropertyInfoClicked);
                // Removing a newly created delegate works because delegates compare equal by
                // target and method. Removing one that was never added changes nothing.
                panel.ScriptEdited -= new ScriptEditedHandler(onScriptEdited);

                if (panel is IControlUserOptionsChangedProvider)
                    (panel as IControlUserOptionsChangedProvider).UserOptionsChanged -= new EventHandler(userProvider_UserOptionsChanged);
                panel.Shutdown();
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed so that Shutdown can go on to the remaining
                // panels.
                TraceQueue.Trace("Exception shutting down panel: " + e.Message, TracingLevel.Warning, this);
            }
        }

        #region GUI and Initialization

        //Janus
        private Janus.Windows.ExplorerBar.ExplorerBar pnlMask;
        /// <summary>
        /// Holds the two navigation arrows; the back and next commands use image indexes 0 and 1.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Owns the navigation bar and raises CommandClick for the back and next commands.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UICommandManager commandMgr;
        private IContainer components;
        private Janus.Windows.UI.CommandBars.UICommand back;
        private Janus.Windows.UI.CommandBars.UICommand next;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;        
        private UICommand back1;
        private UICommand next1;
        private UICommand Separator1;
        private System.Windows.Forms.ToolTip toolTip;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        /// <summary>
        /// True only while navigateBack or navigateNext is running. It keeps addInfoToNavigation
        /// from altering the stacks in re-entrant calls raised by those steps.
        /// </summary>
        private bool navigating;

        /// <summary>
        /// Builds the mask panel that fills the display and a locked top toolbar keyed
        /// "NavigationBar". The toolbar holds back and next commands whose keys match
        /// commandMgr_CommandClick and setNavigationEnableStates.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyPanelDisplay));
            this.pnlMask = new Janus.Windows.ExplorerBar.ExplorerBar();
            this.commandMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.back1 = new Janus.Windows.UI.CommandBars.UICommand("back");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.next1 = new Janus.Windows.UI.CommandBars.UICommand("next");
            this.back = new Janus.Windows.UI.CommandBars.UICommand("back");
            this.next = new Janus.Windows.UI.CommandBars.UICommand("next");
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commandMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMask
            // 
            this.pnlMask.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMask.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.pnlMask.Location = new System.Drawing.Point(0, 28);
            this.pnlMask.Name = "pnlMask";
            this.pnlMask.Size = new System.Drawing.Size(224, 572);
            this.pnlMask.TabIndex = 0;
            this.pnlMask.Text = "pnlMask";
            // 
            // commandMgr
            // 
            this.commandMgr.BottomRebar = this.BottomRebar1;
            uiCommandCategory1.CategoryName = "navigation";
            this.commandMgr.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            uiCommandCategory1});
            this.commandMgr.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.commandMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.back,
            this.next});
            this.commandMgr.ContainerControl = this;
            this.commandMgr.Id = new System.Guid("b9ae0e8e-38b2-4ea7-bc51-9e91ccfc02d1");
            this.commandMgr.ImageList = this.imageList;
            this.commandMgr.LeftRebar = this.LeftRebar1;
            this.commandMgr.RightRebar = this.RightRebar1;
            this.commandMgr.TopRebar = this.TopRebar1;
            this.commandMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.commandMgr_CommandClick);
            // 
            // uiCommandBar1
            // 
            this.uiCommandBar1.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.AllowMerge = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.CommandManager = this.commandMgr;
            this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.back1,
            this.Separator1,
            this.next1});
            this.uiCommandBar1.Key = "NavigationBar";
            this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
            this.uiCommandBar1.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.uiCommandBar1.Name = "uiCommandBar1";
            this.uiCommandBar1.RowIndex = 0;
            this.uiCommandBar1.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.Size = new System.Drawing.Size(123, 28);
            this.uiCommandBar1.Text = "CommandBar1";
            // 
            // back1
            // 
            this.back1.Key = "back";
            this.back1.Name = "back1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // next1
            // 
            this.next1.Key = "next";
            this.next1.Name = "next1";
            // 
            // back
            // 
            this.back.CategoryName = "navigation";
            this.back.ImageIndex = 0;
            this.back.Key = "back";
            this.back.Name = "back";
            this.back.Text = "Back";
            // 
            // next
            // 
            this.next.CategoryName = "navigation";
            this.next.ImageIndex = 1;
            this.next.Key = "next";
            this.next.Name = "next";
            this.next.Text = "Next";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "nav_left_green.png");
            this.imageList.Images.SetKeyName(1, "nav_right_green.png");
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.TopRebar1.CommandManager = this.commandMgr;
            this.TopRebar1.Controls.Add(this.uiCommandBar1);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(224, 28);
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.commandMgr;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.commandMgr;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.commandMgr;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(0, 0);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // PropertyPanelDisplay
            // 
            this.Controls.Add(this.pnlMask);
            this.Controls.Add(this.TopRebar1);
            this.Name = "PropertyPanelDisplay";
            this.Size = new System.Drawing.Size(224, 600);
            ((System.ComponentModel.ISupportInitialize)(this.pnlMask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commandMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Startup/Shutdown
        /// <summary>
        /// Starts communication activities with client server.  register PropertyInfoBase to supply IControlPropertyInfoProvider objects.
        /// </summary>
        /// <param name="smc">The System Manager Client Object</param>
        public override void Startup(SystemMgrClient smc)
        {
            //in case we are not the first PropertyPanelDisplay, close any existing
            //property panels.
            Shutdown();

            // Shutdown has already run, so the history starts empty on every Startup. The stacks
            // exist only from here on, which is why the navigation code checks them for null.
            navigationBackStack = new Stack(navigationDepth);       
            navigationNextStack = new Stack(navigationDepth);       
            // With both stacks empty, both buttons start disabled and without tooltips.
            setNavigationEnableStates();

            //push the client, we can now trigger a switch to a new infoObject.
            this.smc = smc;
            // smc is set before precaching because initializeAndAddPanelToCache passes it to each
            // panel's Startup. The re-add restores the entry that Shutdown just removed.
            PropertyPanelDisplay.DisplayControls.Add(this);

            //pre-cache most common property panels before displaying anything
            if (this.InvokeRequired && this.Created)
                this.Invoke(new MethodInvoker(preCachePanelsOnStartup));
            else preCachePanelsOnStartup();

            //Initialize the blank panel (1st control)
            PropertyPanelBase ppb_blank = this.Controls[0] as PropertyPanelBase;
            // If the front child is a property panel that has not started, it is started and
            // wired. Its empty key keeps it out of the cache.
            if (ppb_blank != null && ppb_blank.IsStarted == false)
                initializeAndAddPanelToCache(ppb_blank, String.Empty);
        }
        /// <summary>
        /// Stops the display without emptying the panel cache, so a later Startup reuses the same
        /// panel objects.
        /// </summary>
        public override void Shutdown()
        {
            this.smc = null;
            // Values holds one entry per key, so a panel stored under several names is shut down
            // once for each name.
            if (this.propertyPanels != null)
            {
                //shut down all property panels
                foreach (PropertyPanelBase propPanel in this.propertyPanels.Values)
                    shutdownPanel(propPanel);
            }

            //remove ourselves from list
            if (PropertyPanelDisplay.DisplayControls.Contains(this))
                PropertyPanelDisplay.DisplayControls.Remove(this);
        }

        #endregion

        #region Properties

        public void UserPropertyInfoClicked(InfoBase info)
        {
            // A click reported from outside is treated like any selection and goes through the
            // normal switch and history path.
            showPropertyPage(info);
        }

        public void OnUserOptionsChanged()
        {
            // Only the front panel hears about option changes; background panels are not notified.
            IControlUserOptionsChangedConsumer consumer = this.ForegroundPanel as IControlUserOptionsChangedConsumer;
            if (consumer != null) consumer.OnUserOptionsChanged();
        }

        public event EventHandler UserOptionsChanged
        {
            // Adds the handler without a lock: the current delegate is read, combined with the new
            // one, and swapped in with CompareExchange. The loop retries if another thread changed
            // the field in between.
            add
            {
                EventHandler _method = this.userSubscriber;
                EventHandler _compare;
                do
                {
                    _compare = _method;
                    EventHandler handler = (EventHandler)Delegate.Combine(_compare, value);
                    _method = System.Threading.Interlocked.CompareExchange(ref this.userSubscriber, handler, _compare);
                } while (_method != _compare);
            }
            // Uses the same compare-and-swap retry as add, but with Delegate.Remove.
            remove
            {
                EventHandler _method = this.userSubscriber;
                EventHandler _compare;
                do
                {
                    _compare = _method;
                    EventHandler handler = (EventHandler)Delegate.Remove(_compare, value);
                    _method = System.Threading.Interlocked.CompareExchange(ref this.userSubscriber, handler, _compare);
                } while (_method != _compare);
            }
        }

        /// <summary>
        /// notify all subscribers that UserOptions have been updated.
        /// </summary>
        protected void onUserOptionsChanged(EventArgs e)
        {
            // Raised with this display as the sender, whichever panel first reported the change.
            if (userSubscriber != null)
                userSubscriber.Invoke(this, e);
        }

        #endregion

        #region Events

        /// <summary>
        /// Fires when a sub editor becomes the selected property panel.
        /// </summary>
        private void PropertyPanelDisplay_PropertyInfoClicked(object sender, InfoBase info)
        {
            // Child panel clicks are re-raised with the child as sender, while
            // onPropertyInfoClicked uses this display as sender.
            if (subscriber != null)
                subscriber.Invoke(sender, info);
        }

        private void userProvider_UserOptionsChanged(object sender, EventArgs e)
        {
            onUserOptionsChanged(e);
        }

        #endregion

        #region IControlPropertyInfoProvider Members

        private PropertyInfoHandler subscriber;
        /// <summary>
        /// Backs the explicitly implemented PropertyInfoClicked, using the same compare-and-swap
        /// loop to update the subscriber field.
        /// </summary>
        private event PropertyInfoHandler propertyInfoEvent
        {
            add
            {
                PropertyInfoHandler _method = this.subscriber;
                PropertyInfoHandler _compare;
                do
                {
                    _compare = _method;
                    PropertyInfoHandler handler = (PropertyInfoHandler)Delegate.Combine(_compare, value);
                    _method = System.Threading.Interlocked.CompareExchange(ref this.subscriber, handler, _compare);
                } while (_method != _compare);
            }
            remove
            {
                PropertyInfoHandler _method = this.subscriber;
                PropertyInfoHandler _compare;
                do
                {
                    _compare = _method;
                    PropertyInfoHandler handler = (PropertyInfoHandler)Delegate.Remove(_compare, value);
                    _method = System.Threading.Interlocked.CompareExchange(ref this.subscriber, handler, _compare);
                } while (_method != _compare);
            }
        }
        event PropertyInfoHandler IControlPropertyInfoProvider.PropertyInfoClicked
        {
            add { this.propertyInfoEvent += value; }
            remove { this.propertyInfoEvent -= value; }
        }

        /// <summary>
        /// The back and next steps use this to ask subscribers to show a stored object. This
        /// display does not switch panels itself when raising it.
        /// </summary>
        protected void onPropertyInfoClicked(InfoBase info)
        {
            if(subscriber!=null)
                subscriber.Invoke(this, info);
        }

        #endregion
        #region Internals

        /// <summary>
        /// The backing field for UserOptionsChanged; it is null while there are no subscribers.
        /// </summary>
        private EventHandler userSubscriber;



        #endregion
        #region Navigation

        /// <summary>
        /// Enables each button only when its stack has entries, and sets its tooltip to the Name of
        /// the object on top of that stack.
        /// </summary>
        protected void setNavigationEnableStates()
        {
            // Looks the commands up by key, so these locals are the manager's back and next
            // commands, the same ones the back and next fields hold.
            UICommand back = this.commandMgr.Commands["back"];
            UICommand next = this.commandMgr.Commands["next"];
           
            if (navigationNextStack == null || navigationNextStack.Count == 0)
            {
                next.IsEnabled = false;
                next.ToolTipText = "";
            }
            else
            {
                next.IsEnabled = true;
                next.ToolTipText = (navigationNextStack.Peek() as InfoBase).Name;
            }

            if (navigationBackStack == null || navigationBackStack.Count == 0)
            {
                back.IsEnabled = false;
                back.ToolTipText = "";
            }
            else
            {
                back.IsEnabled = true;
                back.ToolTipText = (navigationBackStack.Peek() as InfoBase).Name;
            }
        }
      
        private void navigateNext()
        {
            try
            {
                navigating = true;
                // Pop throws on an empty stack; the exception is caught below. The button is
                // normally disabled in that case, so this path is rare.
                InfoBase info = navigationNextStack.Pop() as InfoBase;
                if (info != null)
                    this.onPropertyInfoClicked(info);

                // The push happens after the event, and the navigating flag stops any re-entrant
                // showPropertyPage from altering the stacks. Example: with back holding [A],
                // current B and next holding [C], a next step raises C, after which back holds [A,
                // B] and current is C.
                navigationBackStack.Push(currentInfo);
                currentInfo = info;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception navigating forward: " + ex.Message, TracingLevel.Warning, this);
            }
            finally
            {
                // Runs even after a failure, so the buttons always match the stacks.
                setNavigationEnableStates();
                navigating = false;
            }
        }

        private void navigateBack()
        {
            try
            {
                navigating = true;
                // Example: with back holding [A, B] (B on top), current C and next empty, a back
                // step raises B. After it, back holds [A], next holds [C] and current is B.
                InfoBase info = navigationBackStack.Pop() as InfoBase;
                if (info != null)
                    this.onPropertyInfoClicked(info);

                // The object being left becomes the first one a next step will return to.
                navigationNextStack.Push(currentInfo);
                currentInfo = info;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception navigating back: " + ex.Message, TracingLevel.Warning, this);
            }
            finally
            {
                setNavigationEnableStates();
                navigating = false;
            }
        }

        /// <summary>
        /// Records a new object from a normal selection: the previous object is pushed onto back
        /// and the forward history is discarded. Showing the same object twice pushes it twice.
        /// </summary>
        private void addInfoToNavigation(InfoBase info)
        {
            if (navigating) return; //prevent navigation events from causing a spazzing out.

            // Nothing is pushed before the first object is shown or before Startup has created the
            // stacks.
            if(currentInfo!=null && navigationBackStack!=null)
                navigationBackStack.Push(currentInfo);

            //switch the current info.
            currentInfo = info;

            //reset the forward stack.
            if (navigationNextStack != null)
                navigationNextStack.Clear();

            //enable/disable buttons
            setNavigationEnableStates();
        }

         /// <summary>
         /// The keys match the back and next commands built in InitializeComponent; clicks on any
         /// other key are ignored.
         /// </summary>
         private void commandMgr_CommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            switch (e.Command.Key)
            {
                case ("back"):                    
                    navigateBack();
                    break;
                case ("next"):                 
                    navigateNext();
                    break;
            }
        }
      


        #endregion

        #region IControlDrawingDataUpdateConsumer Members

        /// <summary>
        /// Is null when the front child is the mask or any other control that is not a property
        /// panel, and every forwarding method below then does nothing.
        /// </summary>
        protected PropertyPanelBase ForegroundPanel
        {
            get
            {
                if (this.Controls.Count > 0)
                    return this.Controls[0] as PropertyPanelBase;
                else
                    return null;
            }
        }

        /// <summary>
        /// Drawing updates go only to the visible panel; background panels do not receive them.
        /// </summary>
        public void OnDrawingDataUpdate(DrawingData data)
        {
            IControlDrawingDataUpdateConsumer consumer = this.ForegroundPanel;
            if (consumer != null) consumer.OnDrawingDataUpdate(data);
        }

        #endregion

        #region IControlClientDataObjectChangedConsumer Members

        public void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            IControlClientDataObjectChangedConsumer consumer = this.ForegroundPanel;
            if (consumer != null) consumer.OnDataObjectChanged(e);
        }

        #endregion

        #region IControlScriptConsumer Members

        /// <summary>
        /// The script is always stored, even when no panel is in front, so showPropertyPage can
        /// hand it to the next panel shown.
        /// </summary>
        public override void ScriptFileChangedHandler(ScriptFile scriptFile)
        {
            //Update the global script file
            this.script = scriptFile;

            //pass to the foreground panel
            PropertyPanelBase ppb = this.ForegroundPanel;
            if (ppb != null) //if one exists
                ppb.ScriptFileChangedHandler(scriptFile);
        }

        public override void ScriptRun(int scriptID, int cue, bool complete)
        {
            if (this.Controls.Count == 0) return;

            // Unlike the other forwarding methods, this accepts any front control that consumes
            // scripts, not only a property panel.
            IControlScriptConsumer consumer = this.Controls[0] as IControlScriptConsumer;
            if (consumer != null) consumer.ScriptRun(scriptID, cue, complete);
        }

	    #endregion

        #region IControlInputConfigEventConsumer Members

        /// <summary>
        /// An auto-sync completion reaches the front panel as an OnInputConfigApplied call with the
        /// same layer ID.
        /// </summary>
        public void OnAutoSyncComplete(int layerID)
        {
            IControlInputConfigEventConsumer consumer = this.ForegroundPanel as IControlInputConfigEventConsumer;
            if (consumer != null) consumer.OnInputConfigApplied(layerID);
        }
        
        public void OnInputConfigApplied(int layerID)
        {
            IControlInputConfigEventConsumer consumer = this.ForegroundPanel as IControlInputConfigEventConsumer;
            if (consumer != null) consumer.OnInputConfigApplied(layerID);
        }

        #endregion

        #region IControlOutputConfigEventConsumer
        /// <summary>
        /// Forwards the output ID and config unchanged when the front panel consumes output config
        /// changes.
        /// </summary>
        public void OnOutputConfigApplied(int outputID, OutputConfig config)
        {
            IControlOutputConfigConsumer consumer = this.ForegroundPanel as IControlOutputConfigConsumer;
            if (consumer != null) consumer.OnOutputConfigApplied(outputID, config);
        }
        #endregion
    }
}

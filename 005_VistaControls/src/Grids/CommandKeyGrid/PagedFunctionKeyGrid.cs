/*
 * Shows function keys one page at a time: a vertical tab strip on the left picks the page, and the
 * grid fills the rest. Each tab's Tag holds a page id, and the id-to-name map is read from the
 * system manager client passed to Startup, which must run before any page command or paste works.
 * The add, rename and remove commands only write to that client. The tabs are rebuilt when
 * OnDataObjectChanged reports page-name changes, and _selectedPageId carries the wanted selection
 * across that rebuild. Cut, copy, paste, drag-drop and file import all funnel into
 * OnNewItemsPasted, which registers any new pages the pasted keys landed on.
 */
using Prism.Events;
using SourceGrid2;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vista.Extensions;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Tab;
using Prism.Ioc;
using FenvoRix;
using Vista.Controls.Forms;
using Vista.Controls.Generic;
using Vista.Controls.Grids.FunctionKeyGrid;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids.CommandKeyGrid
{
    public class PagedFunctionKeyGrid : UserControl, IControl, IControlPropertyInfoProvider, IControlUserOptionsChangedConsumer, IControlClientDataObjectChangedConsumer, IControlPropertyInfoConsumer
    {
        // Variables
        // =============================================================
        #region Variables
        private SystemMgrClient smc;
        /// <summary>
        /// Page id to page name, kept sorted by id; after UpdatePageNames the i-th entry belongs to
        /// the i-th tab. Null until UpdatePageNames first runs.
        /// </summary>
        private SortedList<int, string> functionKeyPages;
        /// <summary>
        /// Page id, not tab index, that SetSelectedTab tries to reselect after the tabs are
        /// rebuilt.
        /// </summary>
        private int _selectedPageId;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Clipboard private to this control; paste reads Contents and uses IsCopy to decide
        /// whether keys move or are duplicated.
        /// </summary>
        private readonly ClipboardHandler<List<FunctionKey>> _clipboardHandler;
        private UITab uiTab;
        private UICommandManager cmdMgr;
        private ImageList icons;
        private UICommand renameTabPage;
        private UIContextMenu uiContextMenu1;
        private UICommand renameTabPage1;
        private IContainer components;
        private UIRebar TopRebar1;
        private UIRebar BottomRebar1;
        private UIRebar LeftRebar1;
        private UIRebar RightRebar1;
        private UICommand addTabPage;
        private UICommand removeTabPage;
        private UICommand addTabPage1;
        private UICommand removeTabPage1;
        /// <summary>
        /// Shows only the page set in its Page property; every tab change must copy the page id
        /// into it.
        /// </summary>
        private FunctionKeyGrid.FunctionKeyGrid grid;

        // Used to prevent changing tabs from triggering a tab update
        private bool _isUpdating;
        #endregion
        #region Constructor
        /// <summary>
        /// As the designer places it: the grid keeps an aggregator of its own.
        /// </summary>
        public PagedFunctionKeyGrid()
            : this(new EventAggregator())
        {
        }

        /// <summary>
        /// The aggregator is stored before InitializeComponent because the grid is constructed
        /// there with it.
        /// </summary>
        public PagedFunctionKeyGrid(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;

            InitializeComponent();
            _clipboardHandler = new ClipboardHandler<List<FunctionKey>>();

        }
        #endregion

        // Events
        // =============================================================
        #region Events
        public event PropertyInfoHandler PropertyInfoClicked;
        #endregion

        /// <summary>
        /// Ctrl+C, Ctrl+X and Ctrl+V are handled for the whole control and return true so the key
        /// goes no further; any other key goes to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Control | Keys.C:
                    this.CopySelectedFunctionKeys();
                    return true;
                case Keys.Control | Keys.X:
                    this.CutSelectedFunctionKeys();
                    return true;
                case Keys.Control | Keys.V:
                    this.PasteSelectedFunctionKeys();
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }



        /// <summary>
        /// The second argument is true when the clipboard holds a cut, so the paste moves the keys
        /// instead of duplicating them.
        /// </summary>
        private void PasteSelectedFunctionKeys()
        {
            var newCells = this.grid.PasteMultipleItemsBasedOnSelection(this._clipboardHandler.Contents, !this._clipboardHandler.IsCopy, true);

            this.OnNewItemsPasted(newCells);
        }

        /// <summary>
        /// Returns early when nothing was pasted or the selected tab carries no int page id.
        /// </summary>
        private void OnNewItemsPasted(IEnumerable<PageCellId> newCells)
        {
            int page;
            if (newCells.IsNullOrEmpty() || !(this.uiTab.SelectedTab?.Tag is int selectedPage))
            {
                return;
            }

            page = selectedPage;

            foreach(var item in newCells)
            {
                if (!this.functionKeyPages.ContainsKey(item.Page))
                {
                    // A pasted cell on an unknown page prompts for its name, suggesting page
                    // number plus one, e.g. a cell on page 3 suggests "Page 4". If the prompt is
                    // cancelled the page is not recorded, so a later cell on the same page prompts
                    // again.
                    var pageName = GetNewPageName($"Page {item.Page + 1}");
                    if (pageName.IsNotNullOrEmpty())
                    {
                        this.functionKeyPages.Add(item.Page, pageName);
                        // Only the local map and the client change here; no tab is added until the
                        // page names are reloaded.
                        this.smc.SetFunctionKeyPage(this.smc.CurrentAccessType, item.Page,
                            pageName);
                    }
                }

                // Tracks the highest page touched, e.g. selected page 0 with cells on pages 0 and
                // 2 ends on page 2.
                if (item.Page > page)
                {
                    page = item.Page;
                }
            }

            if (page != selectedPage)
            {
                // SelectPage finds tabs by Tag, so a page that has no tab yet leaves the selection
                // where it was.
                this.SelectPage(page);
            }

            // After a cut has been pasted the clipboard is emptied, leaving nothing for a second
            // paste.
            if (!this._clipboardHandler.IsCopy)
            {
                this._clipboardHandler.Contents.Clear();
            }

            // The first pasted key is reported through PropertyInfoClicked so its properties are
            // shown.
            var firstFunctionKey = this.grid.GetFunctionKey(newCells.First());

            if (firstFunctionKey != null)
            {
                OnPropertyInfoClicked(new FunctionKeyInfo(firstFunctionKey));
            }

        }

        /// <summary>
        /// Matches on the tab's page id, not its position. Setting SelectedTab raises
        /// SelectedTabChanged, which moves the grid to the page; with no match nothing changes.
        /// </summary>
        public void SelectPage(int page)
        {
            // Select the tab
            foreach (UITabPage tabPage in this.uiTab.TabPages)
            {
                if (tabPage.Tag is int p
                    && p == page)
                {
                    this.uiTab.SelectedTab = tabPage;
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the selected keys into a fresh list, then tells the grid whether anything is on
        /// the clipboard.
        /// </summary>
        private void CopySelectedFunctionKeys()
        {
            var selectedItems = this.grid.GetSelectedFunctionKeyList();
            var fnKeyList = new List<FunctionKey>();

            foreach(var item in selectedItems)
            {
                fnKeyList.Add(item);
            }
            _clipboardHandler.CopyToBoard(fnKeyList);

            this.grid.AreFunctionKeysCopied = this._clipboardHandler.Contents.Any();
        }

        /// <summary>
        /// Same as copying but through CutToBoard; the later paste passes !IsCopy to the grid.
        /// </summary>
        private void CutSelectedFunctionKeys()
        {
            var selectedItems = this.grid.GetSelectedFunctionKeyList();

            var fnKeyList = new List<FunctionKey>();

            foreach(var item in selectedItems)
            {
                fnKeyList.Add(item);
            }

            _clipboardHandler.CutToBoard(fnKeyList);

            this.grid.AreFunctionKeysCopied = this._clipboardHandler.Contents.Any();
        }


        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container owns the command manager and image list created with it, so disposing
            // it releases them.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }




        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PagedFunctionKeyGrid));
            this.uiTab = new Janus.Windows.UI.Tab.UITab();
            this.cmdMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.uiContextMenu1 = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.addTabPage1 = new Janus.Windows.UI.CommandBars.UICommand("addTabPage");
            this.renameTabPage1 = new Janus.Windows.UI.CommandBars.UICommand("renameTabPage");
            this.removeTabPage1 = new Janus.Windows.UI.CommandBars.UICommand("removeTabPage");
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.renameTabPage = new Janus.Windows.UI.CommandBars.UICommand("renameTabPage");
            this.addTabPage = new Janus.Windows.UI.CommandBars.UICommand("addTabPage");
            this.removeTabPage = new Janus.Windows.UI.CommandBars.UICommand("removeTabPage");
            this.icons = new System.Windows.Forms.ImageList(this.components);
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.grid = new Vista.Controls.Grids.FunctionKeyGrid.FunctionKeyGrid(this._eventAggregator);
            ((System.ComponentModel.ISupportInitialize)(this.uiTab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiContextMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.SuspendLayout();
            // 
            // uiTab
            // 
            this.uiTab.AllowDrop = true;
            this.uiTab.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.uiTab.Dock = System.Windows.Forms.DockStyle.Left;
            this.uiTab.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.uiTab.FirstTabOffset = 3;
            this.uiTab.Location = new System.Drawing.Point(0, 0);
            this.uiTab.Name = "uiTab";
            this.uiTab.Size = new System.Drawing.Size(24, 600);
            this.uiTab.TabIndex = 0;
            this.uiTab.TabsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.uiTab.TabsStateStyles.SelectedFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(115)))), ((int)(((byte)(153)))));
            this.uiTab.TabsStateStyles.SelectedFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.uiTab.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Left;
            this.uiTab.UseThemes = false;
            this.uiTab.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Standard;
            this.uiTab.SelectedTabChanged += new Janus.Windows.UI.Tab.TabEventHandler(this.uiTab_SelectedTabChanged);
            this.uiTab.DragDrop += new System.Windows.Forms.DragEventHandler(this.uiTab_DragDrop);
            this.uiTab.DragOver += new System.Windows.Forms.DragEventHandler(this.uiTab_DragOver);
            // 
            // cmdMgr
            // 
            this.cmdMgr.SetContextMenu(this.uiTab, this.uiContextMenu1);
            this.cmdMgr.BottomRebar = this.BottomRebar1;
            this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.renameTabPage,
            this.addTabPage,
            this.removeTabPage});
            this.cmdMgr.ContainerControl = this;
            this.cmdMgr.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.uiContextMenu1});
            this.cmdMgr.EditContextMenu.Key = "";
            this.cmdMgr.Id = new System.Guid("c49171b6-c69a-4780-8eca-395cab695221");
            this.cmdMgr.ImageList = this.icons;
            this.cmdMgr.LeftRebar = this.LeftRebar1;
            this.cmdMgr.PopupSettings.StateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.cmdMgr.PopupSettings.StateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.cmdMgr.PopupSettings.StateStyles.HotFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(115)))), ((int)(((byte)(153)))));
            this.cmdMgr.PopupSettings.StateStyles.HotFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.cmdMgr.RightRebar = this.RightRebar1;
            this.cmdMgr.TopRebar = this.TopRebar1;
            this.cmdMgr.UseThemes = false;
            this.cmdMgr.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.cmdMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMgr_CommandClick);
            // 
            // uiContextMenu1
            // 
            this.uiContextMenu1.CommandManager = this.cmdMgr;
            this.uiContextMenu1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.addTabPage1,
            this.renameTabPage1,
            this.removeTabPage1});
            this.uiContextMenu1.Key = "contextTabs";
            // 
            // addTabPage1
            // 
            this.addTabPage1.Key = "addTabPage";
            this.addTabPage1.Name = "addTabPage1";
            // 
            // renameTabPage1
            // 
            this.renameTabPage1.Key = "renameTabPage";
            this.renameTabPage1.Name = "renameTabPage1";
            // 
            // removeTabPage1
            // 
            this.removeTabPage1.Key = "removeTabPage";
            this.removeTabPage1.Name = "removeTabPage1";
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.cmdMgr;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // renameTabPage
            // 
            this.renameTabPage.Key = "renameTabPage";
            this.renameTabPage.Name = "renameTabPage";
            this.renameTabPage.Text = "Rename Page";
            // 
            // addTabPage
            // 
            this.addTabPage.Key = "addTabPage";
            this.addTabPage.Name = "addTabPage";
            this.addTabPage.Text = "Add Page";
            // 
            // removeTabPage
            // 
            this.removeTabPage.Key = "removeTabPage";
            this.removeTabPage.Name = "removeTabPage";
            this.removeTabPage.Text = "Remove Page";
            // 
            // icons
            // 
            this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icons.ImageStream")));
            this.icons.TransparentColor = System.Drawing.Color.Transparent;
            this.icons.Images.SetKeyName(0, "note_edit.png");
            this.icons.Images.SetKeyName(1, "note_add.png");
            this.icons.Images.SetKeyName(2, "note_delete.png");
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
            this.TopRebar1.CommandManager = this.cmdMgr;
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(776, 0);
            // 
            // grid
            // 
            this.grid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point(24, 0);
            this.grid.Name = "grid";
            this.grid.Page = 0;
            this.grid.Size = new System.Drawing.Size(752, 600);
            this.grid.TabIndex = 2;
            // 
            // PagedFunctionKeyGrid
            // 
            this.Controls.Add(this.grid);
            this.Controls.Add(this.uiTab);
            this.MinimumSize = new System.Drawing.Size(40, 0);
            this.Name = "PagedFunctionKeyGrid";
            this.Size = new System.Drawing.Size(776, 600);
            ((System.ComponentModel.ISupportInitialize)(this.uiTab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiContextMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
        #region FormEvents
        /// <summary>
        /// Tab changes made while EnsureTabCount is adding or removing tabs are ignored. Otherwise
        /// the tab's page id becomes both the remembered selection and the grid page. GetPageId
        /// gives 0 for a null tab.
        /// </summary>
        private void uiTab_SelectedTabChanged(object sender, TabEventArgs e)
        {
            // If we're currently updating tabs (e.g. adding or removing a tab)
            // then don't do anything as it will cause strange behaviour
            if (this._isUpdating)
            {
                return;
            }

            this._selectedPageId = this.GetPageId(this.uiTab.SelectedTab);
            this.grid.Page = this._selectedPageId;
        }
        #endregion FormEvents
        #region Private

        /// <summary>Ensures tab pages are updated with function key page names.</summary>
        private void UpdatePageNames()
        {
            // The client returns key/value entries with int ids and string names; a null result
            // leaves the map empty.
            var pages = this.smc.GetFunctionKeyPages(this.smc.CurrentAccessType);
            this.functionKeyPages = new SortedList<int, string>();
            if (pages != null) foreach (DictionaryEntry page in pages) this.functionKeyPages.Add((int)page.Key, (string)page.Value);

            // Runs first so that a tab exists at every index the loop below reads.
            this.EnsureTabCount();

            // Tabs are relabelled by position in id order, so ids {0, 2, 5} give tabs "1 - …", "3
            // - …" and "6 - …". The label is always id plus one.
            for (var i = 0; i < this.functionKeyPages.Count; i++)
            {
                var pageTab = this.uiTab.TabPages[i];
                var id = this.functionKeyPages.Keys[i];
                var name = this.functionKeyPages[id];

                pageTab.Tag = id;
                pageTab.Text = $"{id + 1} - {name}";
            }

            // Select the tab with the selected page ID
            this.SetSelectedTab();
        }
        

        /// <summary>
        /// Prefers the tab holding _selectedPageId, falls back to the first tab, and writes the
        /// chosen tab's id back. With no tabs at all nothing changes.
        /// </summary>
        private void SetSelectedTab()
        {
            // Find the page we want to select
            var page = this.uiTab.TabPages.Cast<UITabPage>().FirstOrDefault(p => p.Tag is int i && i == this._selectedPageId);

            // If that page couldn't be found, select the first
            if (page == null && this.uiTab.TabPages.Count > 0)
            {
                page = this.uiTab.TabPages[0];
            }

            // If we have found a page, select it. Otherwise, give up
            if (page != null)
            {
                this._selectedPageId = (int)page.Tag;
                // The grid page is also set directly, so the grid follows whether or not a
                // tab-change event fires.
                this.uiTab.SelectedIndex = page.Index;
                this.grid.Page = this._selectedPageId;
            }
        }

        /// <summary>Ensures the number of tabs matches the function key pages.</summary>
        private void EnsureTabCount()
        {
            // Set this flag so that tab changes do not cause the tab to re-update
            this._isUpdating = true;

            // At least one tab always exists. An empty map gets a default page 0 named "Page 1",
            // saved both locally and to the client.
            var count = Math.Max(1, this.functionKeyPages.Count);

            if (this.functionKeyPages.Count == 0)
            {
                this.functionKeyPages.Add(0, "Page 1");
                this.smc.SetFunctionKeyPage(this.smc.CurrentAccessType, 0, "Page 1");

            }

            // New tabs get the current tab count as a temporary id and name, e.g. 1 tab and 3
            // pages adds tabs tagged 1 and 2. UpdatePageNames then overwrites their Tag and Text.
            while (this.uiTab.TabPages.Count < count)
            {
                var id = this.uiTab.TabPages.Count;
                this.AddNewPage(id, $"Page {id + 1}");
            }

            // Extra tabs are taken from the end, because UpdatePageNames relabels the rest by
            // position anyway.
            while (this.uiTab.TabPages.Count > count)
            {
                // Remove the latest tab
                this.uiTab.TabPages.RemoveAt(this.uiTab.TabPages.Count - 1);
            }

            this._isUpdating = false;
        }
        #endregion

        #region Interface Implementation
        /// <summary>
        /// Shutdown runs first and detaches the grid handlers, so calling Startup again does not
        /// subscribe twice. A null client leaves the control shut down. Page names load before the
        /// grid starts.
        /// </summary>
        public void Startup(SystemMgrClient smc)
        {
            this.Shutdown();

            this.smc = smc;

            if (this.smc != null)
            {
                this.UpdatePageNames();

                this.grid.Startup(smc);

                this.grid.PropertyInfoClicked += grid_PropertyInfoClicked;
                this.grid.ActivateClipboardEvent += this.GridOnActivateClipboardEvent;
                this.grid.GridDragDrop += this.Grid_DragDrop;
                this.grid.OnImport += this.Grid_OnImport;
            }
        }

        /// <summary>
        /// Accepts only a copy or move that carries a non-empty FunctionKeySortedList; any other
        /// drop is ignored. A Move effect tells the grid to move the keys instead of duplicating
        /// them.
        /// </summary>
        private void Grid_DragDrop(DragEventArgs e, Position pos)
        {           
            if (e.Effect != DragDropEffects.Copy && e.Effect != DragDropEffects.Move)
            {
                return;
            }

            if (e.Data.GetDataPresent(typeof(FunctionKeySortedList)) is not true)
            {
                return;
            }

            if (e.Data.GetData(typeof(FunctionKeySortedList)) is not FunctionKeySortedList fk
                || fk.Count is 0)
            {
                return;
            }

            var newCells = this.grid.PasteMultipleItems(fk.ToList(), pos, e.Effect == DragDropEffects.Move);

            this.OnNewItemsPasted(newCells);
        }

        /// <summary>
        /// A cancelled file dialog or an empty file does nothing. Imported keys are pasted at the
        /// selection as new keys, then handled like any other paste.
        /// </summary>
        private void Grid_OnImport()
        {

            var fileName = OpenSaveDialog.OpenFile(this.ParentForm, FileType.FunctionKey);

            if (fileName.IsNullOrEmpty())
            {
                return;
            }

            var fnKeyList = FileManager.LoadFunctionKeys(this.smc, fileName);

            if (!fnKeyList.IsNullOrEmpty())
            {
                var newCells = this.grid.PasteMultipleItemsBasedOnSelection(fnKeyList.ToList(), false, false);
                this.OnNewItemsPasted(newCells);
            }

        }

        /// <summary>
        /// Clipboard requests raised by the grid take the same paths as the keyboard shortcuts.
        /// </summary>
        private void GridOnActivateClipboardEvent(object sender, ClipboardHandleTypes e)
        {
            switch (e)
            {
                case ClipboardHandleTypes.Cut:
                    this.CutSelectedFunctionKeys();
                    break;
                case ClipboardHandleTypes.Copy:
                    this.CopySelectedFunctionKeys();
                    break;
                case ClipboardHandleTypes.Paste:
                    this.PasteSelectedFunctionKeys();
                    break;
            }
        }

        /// <summary>
        /// Removing a handler that was never added does nothing, so this can run before any
        /// Startup, as Startup itself does. The client is dropped, so page commands need a new
        /// Startup.
        /// </summary>
        public void Shutdown()
        {
            this.grid.Shutdown();
            this.grid.PropertyInfoClicked -= grid_PropertyInfoClicked;
            this.grid.ActivateClipboardEvent -= this.GridOnActivateClipboardEvent;
            this.grid.GridDragDrop -= this.Grid_DragDrop;
            this.grid.OnImport -= this.Grid_OnImport;
            this.smc = null;
        }

        public void OnUserOptionsChanged()
        {
            this.grid.OnUserOptionsChanged();
        }

        /// <summary>
        /// Raised with this control as sender; does nothing when there are no subscribers.
        /// </summary>
        protected void OnPropertyInfoClicked(InfoBase info)
        {
            PropertyInfoClicked?.Invoke(this, info);
        }

        private void grid_PropertyInfoClicked(object sender, InfoBase info) => this.OnPropertyInfoClicked(info);

        /// <summary>
        /// The cases match the Key strings of the commands on the tab context menu.
        /// </summary>
        private void cmdMgr_CommandClick(object sender, CommandEventArgs e)
        {
            switch (e.Command.Key)
            {
                case "renameTabPage":
                    var tabPage = this.uiTab.SelectedTab;

                    if (this.functionKeyPages == null || tabPage == null)
                    {
                        break;
                    }

                    // Tab text is "number - name", so everything up to the first "- " is cut off,
                    // e.g. "3 - Totals" becomes "Totals". Text without "- " is used whole.
                    var name = tabPage.Text;
                    var index = name.IndexOf("- ");

                    if (index >= 0)
                    {
                        index += "- ".Length;
                        name = name.Substring(index, name.Length - index);
                    }

                    using (var input = new DialogInput())
                    {
                        input.UserInput = name;

                        if (input.ShowDialog(this.ParentForm) == DialogResult.OK)
                        {
                            // Only the client is updated. The tab text changes when
                            // UpdatePageNames runs again, as OnDataObjectChanged does for
                            // page-name changes.
                            this.smc.SetFunctionKeyPage(this.smc.CurrentAccessType, this.GetPageId(tabPage),
                                input.UserInput);
                        }
                    }

                    break;

                case "addTabPage":
                    // Cancelling the name prompt ends the command.
                    var pageName = this.GetNewPageName();

                    if (pageName.IsNullOrEmpty())
                    {
                        return;
                    }

                    // Picks the lowest unused id, e.g. ids {0, 1, 3} give 2, or 0 when the map is
                    // null.
                    int newPageId = 0;
                    while (this.functionKeyPages?.ContainsKey(newPageId) ?? false)
                    {
                        ++newPageId;
                    }

                    // Remembered before the client write so that the next tab rebuild selects the
                    // new page.
                    this._selectedPageId = newPageId;

                    this.smc.SetFunctionKeyPage(this.smc.CurrentAccessType, newPageId, pageName);
                    break;


                case "removeTabPage":
                    var functionKeyList = this.smc.GetFunctionKeys(this.smc.CurrentAccessType);
                    var selectedPage = this.uiTab.SelectedTab;

                    if (selectedPage == null || functionKeyList == null)
                    {
                        break;
                    }

                    var pageId = this.GetPageId(selectedPage);
                    var pageFunctionKeys = functionKeyList.Where(k => k.Page == pageId).ToList();

                    // The last page cannot be removed. The user may clear its keys instead, and
                    // the tab stays.
                    if (this.uiTab.TabPages.Count <= 1)
                    {
                        var res = DefaultMessageBox.Show(
                            this,
                            "There must be at least one page.  Would you like to clear the contents of the existing page instead?",
                            "Unable to remove", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                        if (res == DialogResult.Yes)
                        {
                            if (pageFunctionKeys.Count <= 0)
                            {
                                // No function keys on the page
                                break;
                            }

                            // Remove all the function keys on the page
                            foreach (var key in pageFunctionKeys)
                            {
                                // Keys are removed from the list by ID, the shortened list is
                                // written back, and the function-key registers stored for this
                                // page are removed.
                                functionKeyList.Remove(key.ID);
                            }
                            this.smc.SetFunctionKeys(this.smc.CurrentAccessType, functionKeyList);
                            this.smc.RemoveRegister(smc.CurrentAccessType, RegTypes.FuncKey, this.smc
                                .GetRegisterList(this.smc.CurrentAccessType, RegTypes.FuncKey, pageId).Keys
                                .Cast<int>().ToArray());
                        }
                    }
                    else
                    {
                        // The dialog appears only when the page holds keys; an empty page goes
                        // straight to removal.
                        if (this.functionKeysOnPage(functionKeyList, pageId))
                        {
                            var dialog = new RemovePageDialog
                            {
                                MoveToPages = this.getMoveToPageList(selectedPage),
                            };

                            dialog.StartPosition = FormStartPosition.CenterParent;

                            if (dialog.ShowDialog(this.ParentForm) != DialogResult.OK)
                            {
                                // Cancelling returns, so the page is neither removed nor changed.
                                return;
                            }

                            if (dialog.Options == RemoveOptions.Remove)
                            {
                                foreach (var key in pageFunctionKeys)
                                {
                                    functionKeyList.Remove(key.ID);
                                }

                                this.smc.SetFunctionKeys(this.smc.CurrentAccessType, functionKeyList);
                                this.smc.RemoveRegister(smc.CurrentAccessType, RegTypes.FuncKey,
                                    this.smc
                                        .GetRegisterList(this.smc.CurrentAccessType, RegTypes.FuncKey, pageId).Keys
                                        .Cast<int>().ToArray());
                            }
                            else if (dialog.Options == RemoveOptions.MoveToPage)
                            {
                                // The grid moves the page's keys to the page chosen in the dialog
                                // before this page is removed.
                                this.grid.MoveItemsToPage(pageFunctionKeys, dialog.SelectedMoveToPage);
                            }
                        }

                        // Determine which tab to switch to after removing the page
                        //
                        // If the selected tab is not the final tab, then it will shift left.
                        // This means the next tab will be the selected one after removal
                        //
                        // If the selected tab is the final tab, then it will remain selected.
                        // However, as there is no more final index, instead there will be one
                        // less of a tab, therefore we need to *decrement* one to get the last tab page
                        this._selectedPageId = this.GetPageId(this.uiTab.TabPages[selectedPage.Index + 1 < this.uiTab.TabPages.Count ? selectedPage.Index + 1 : selectedPage.Index - 1]);
                        // The page is removed from the client last, after the next selection has
                        // been worked out from the tabs as they still stand.
                        this.smc.RemoveFunctionKeyPage(this.smc.CurrentAccessType, pageId);
                    }

                    break;

            }
        }
        /// <summary>
        /// Returns the entered name, or null when the dialog is cancelled.
        /// </summary>
        private string GetNewPageName(string name = "New Page")
        {
            var root = new DialogInput
            {
                Text = "New Page Name",
                UserInput = name
            };


            return root.ShowDialog(this.ParentForm) == DialogResult.OK ? root.UserInput : null;
        }


        /// <summary>
        /// Maps page id to tab text for every visible tab except the one being removed.
        /// </summary>
        private SortedList getMoveToPageList(UITabPage exclude)
        {
            var list = new SortedList();

            foreach (UITabPage page in this.uiTab.TabPages)
            {
                if (page.TabVisible && page != exclude)
                {
                    list.Add(this.GetPageId(page), page.Text);
                }
            }

            return list;
        }

        /// <summary>
        /// Uses the same "id + 1 - name" label format as UpdatePageNames.
        /// </summary>
        private UITabPage AddNewPage(int id, string name)
        {
            var tab = new UITabPage
            {
                Location = new Point(0, 0),
                Size = new Size(0, 0),
                Text = $"{id + 1} - {name}",
                Tag = id
            };
            this.uiTab.TabPages.Add(tab);

            return tab;
        }

        /// <summary>
        /// Linear scan that stops at the first key on the page; a null list counts as no keys.
        /// </summary>
        private bool functionKeysOnPage(FunctionKeySortedList functionKeys, int page)
        {
            if (functionKeys == null)
            {
                return false;
            }
            else
            {
                foreach (var i in functionKeys)
                {
                    if (i.Page == page)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        #endregion

        #region Tab Events
        /// <summary>
        /// Hovering a dragged item over a tab switches to that page so the item can then be dropped
        /// inside the grid. The effect offered is always Move.
        /// </summary>
        private void uiTab_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
            var pagePoint = this.uiTab.PointToClient(new Point(e.X, e.Y));
            var t = this.uiTab.GetTabAt(pagePoint);
            if (t is UITabPage page)
            {
                this.uiTab.SelectedTab = page;

                this.grid.Page = this.GetPageId(page);
            }
        }
        /// <summary>
        /// A drop onto the tab strip moves nothing and only explains where to drop; the message can
        /// be suppressed under its own key.
        /// </summary>
        private void uiTab_DragDrop(object sender, DragEventArgs e)
        {
            var msg = "You cannot drop an item onto a tab directly.\r\n\r\nHowever, if you drag the item over a tab without ";
            msg += "releasing the mouse button,\tthe selected tab will open after a moment, allowing you to drop the item inside the window.";   
            SmartMessageBox.Show(
                this,
                msg,
                "Invalid Drag-Drop operation",
                RememberQuestion.DontShowAgain,
                MessageBoxIcon.Asterisk,
                MessageBoxButtons.OK,
                "DropItemOnTab");

        }
        #endregion
        #region Tab Utils

        /// <summary>Gets the page ID this tab is linked to.</summary>
        /// <param name="page">The tab.</param>
        /// <returns>The page ID.</returns>
        private int GetPageId(UITabPage page) => ((int?)page?.Tag).GetValueOrDefault();
        #endregion


        /// <summary>
        /// Passed straight to the grid.
        /// </summary>
        public void UserPropertyInfoClicked(InfoBase infoBase)
        {
            grid.UserPropertyInfoClicked(infoBase);
        }

        /// <summary>
        /// Page names are reloaded only when the change flags include FunctionKeyPageNames; the
        /// grid receives every change. This is where the add, rename and remove commands become
        /// visible in the tabs.
        /// </summary>
        public void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            if ((e.ChangeTypes & DataTypes.FunctionKeyPageNames) > 0)
            {
                this.UpdatePageNames();
            }

            grid.OnDataObjectChanged(e);
        }
    }
}

/*
 * Shows command keys one page at a time: the left tab strip lists the system's command key pages,
 * and the page ID of the selected tab sets grid.Page. Startup stores the SystemMgrClient, builds
 * the tabs from its pages and hooks the grid's property, clipboard and drop events; Shutdown
 * unhooks them and drops the client. The tab menu only writes page changes to the server, and the
 * tabs are rebuilt by UpdatePageNames, as when OnDataObjectChanged reports a command key change.
 * Ctrl+C, Ctrl+X, Ctrl+V and the grid's clipboard requests share one ClipboardHandler, and both
 * pastes and drops end in OnNewItemsPasted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoRix;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Tab;
using SourceGrid2;
using Vista.Controls.Generic;
using Vista.SystemManager;
using Vista.SystemManager.Net;

namespace Vista.Controls.Grids.CommandKeyGrid
{
    /// <summary>
    /// A CommandKeyGrid with a tab per command key page on its left, as PagedFunctionKeyGrid does
    /// for function keys: the tabs follow the system's command key pages (add, rename, remove
    /// through their context menu), the grid shows the selected page, and cut, copy, paste and
    /// drops of command keys are carried out here.
    /// </summary>
    public class PagedCommandKeyGrid : UserControl, IControl, IControlPropertyInfoProvider, IControlScriptConsumer,
        IControlDrawingDataUpdateConsumer, IControlClientDataObjectChangedConsumer, IControlUserOptionsChangedConsumer
    {
        /// <summary>
        /// Null before Startup and after Shutdown; the tab menu and OnNewItemsPasted do nothing
        /// then.
        /// </summary>
        private SystemMgrClient smc;
        /// <summary>
        /// Page ID to page name, kept in ID order, so after UpdatePageNames index i matches tab i.
        /// It is replaced on each rebuild and added to locally when a paste lands on a new page.
        /// </summary>
        private SortedList commandKeyPages = new SortedList();
        /// <summary>
        /// A page ID, not a tab index; it survives tab rebuilds so SetSelectedTab can find the same
        /// page again.
        /// </summary>
        private int selectedPageId;
        // Set while tabs are added or removed, so the tab changes do not select pages.
        private bool isUpdating;
        /// <summary>
        /// Shared by the keyboard shortcuts and the grid's clipboard requests, so either can paste
        /// what the other copied.
        /// </summary>
        private readonly ClipboardHandler<List<CommandKey>> clipboardHandler = new ClipboardHandler<List<CommandKey>>();
        private readonly UITab uiTab;
        private readonly UICommandManager cmdMgr;
        private readonly UIContextMenu tabMenu;
        private readonly CommandKeyGrid grid;

        public event PropertyInfoHandler PropertyInfoClicked;

        public PagedCommandKeyGrid()
        {
            grid = new CommandKeyGrid();
            grid.Dock = DockStyle.Fill;
            grid.Name = "grid";
            // Page 0 until Startup selects a tab.
            grid.Page = 0;

            uiTab = new UITab();
            // Needed for DragOver to fire, which switches pages while keys are dragged.
            uiTab.AllowDrop = true;
            uiTab.Dock = DockStyle.Left;
            uiTab.Size = new Size(24, 600);
            uiTab.TabStripAlignment = TabStripAlignment.Left;
            uiTab.SelectedTabChanged += uiTab_SelectedTabChanged;
            uiTab.DragOver += uiTab_DragOver;

            cmdMgr = new UICommandManager();
            cmdMgr.ContainerControl = this;
            tabMenu = new UIContextMenu();
            tabMenu.Key = "contextTabs";
            tabMenu.Commands.AddRange(new UICommand[] {
                new UICommand("addTabPage", "Add Page"),
                new UICommand("renameTabPage", "Rename Page"),
                new UICommand("removeTabPage", "Remove Page") });
            cmdMgr.ContextMenus.Add(tabMenu);
            cmdMgr.SetContextMenu(uiTab, tabMenu);
            tabMenu.CommandClick += tabMenu_CommandClick;

            Controls.Add(grid);
            Controls.Add(uiTab);
            MinimumSize = new Size(40, 0);
            Name = "PagedCommandKeyGrid";
            Size = new Size(776, 600);
        }

        /// <summary>
        /// The three shortcuts are handled here and reported as handled; any other key goes to the
        /// base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Control | Keys.C:
                    CopySelectedCommandKeys();
                    return true;
                case Keys.Control | Keys.X:
                    CutSelectedCommandKeys();
                    return true;
                case Keys.Control | Keys.V:
                    PasteCommandKeys();
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Clipboard and drops

        private void CopySelectedCommandKeys()
        {
            clipboardHandler.CopyToBoard(grid.GetSelectedCommandKeyList());
            // An empty selection puts an empty list on the board and clears the grid's copied
            // flag.
            grid.AreCommandKeysCopied = clipboardHandler.Contents.Any();
        }

        private void CutSelectedCommandKeys()
        {
            clipboardHandler.CutToBoard(grid.GetSelectedCommandKeyList());
            grid.AreCommandKeysCopied = clipboardHandler.Contents.Any();
        }

        private void PasteCommandKeys()
        {
            // A cut is pasted as a move, a copy as a duplicate.
            var newCells = grid.PasteMultipleItemsBasedOnSelection(clipboardHandler.Contents, !clipboardHandler.IsCopy);
            OnNewItemsPasted(newCells);
        }

        private void grid_ActivateClipboardEvent(object sender, ClipboardHandleTypes e)
        {
            switch (e)
            {
                case ClipboardHandleTypes.Cut:
                    CutSelectedCommandKeys();
                    break;
                case ClipboardHandleTypes.Copy:
                    CopySelectedCommandKeys();
                    break;
                case ClipboardHandleTypes.Paste:
                    PasteCommandKeys();
                    break;
            }
        }

        private void grid_GridDragDrop(DragEventArgs e, Position pos)
        {
            // Drags with any other effect are ignored.
            if (e.Effect != DragDropEffects.Copy && e.Effect != DragDropEffects.Move)
                return;
            // Only a non-empty CommandKeyCollection is accepted.
            if (!(e.Data.GetData(typeof(CommandKeyCollection)) is CommandKeyCollection keys) || keys.Count == 0)
                return;

            // Keys land at the drop position, and a Move drag moves them instead of copying.
            var newCells = grid.PasteMultipleItems(keys.Cast<CommandKey>().ToList(), pos, e.Effect == DragDropEffects.Move);
            OnNewItemsPasted(newCells);
        }

        /// <summary>
        /// Pages the pasted keys landed on that do not exist yet are created, the view follows the
        /// paste to the highest page, cut contents are pasted once only, and the first pasted key
        /// is shown in the property panel.
        /// </summary>
        private void OnNewItemsPasted(IEnumerable<PageCellId> newCells)
        {
            if (smc == null || newCells == null || !newCells.Any())
                return;

            // The view follows the highest page reached, starting from the shown one. For example,
            // with page 0 shown and keys landing on pages 1 and 2, where page 2 is not known yet:
            // page 2 is added as "Page 3" here and on the server, and page 2 becomes selected.
            // Pages below the shown one never move the view back.
            int page = selectedPageId;
            foreach (var item in newCells)
            {
                if (!commandKeyPages.ContainsKey(item.Page))
                {
                    commandKeyPages.Add(item.Page, $"Page {item.Page + 1}");
                    smc.SetCommandKeyPage(smc.CurrentAccessType, item.Page, $"Page {item.Page + 1}");
                }
                if (item.Page > page)
                    page = item.Page;
            }

            if (page != selectedPageId)
            {
                selectedPageId = page;
                SetSelectedTab();
            }

            // IsCopy stays false, so a further paste passes an empty list.
            if (!clipboardHandler.IsCopy)
                clipboardHandler.Contents.Clear();

            // GetCommandKey may give null, and then the property panel is left as it is.
            var first = grid.GetCommandKey(newCells.First());
            if (first != null)
                OnPropertyInfoClicked(new CommandKeyInfo(first));
        }

        #endregion

        #region Pages

        /// <summary>Rebuilds the tabs from the system's command key pages.</summary>
        private void UpdatePageNames()
        {
            // The server's list replaces the local one, and null counts as no pages.
            commandKeyPages = smc.GetCommandKeyPages(smc.CurrentAccessType) ?? new SortedList();

            // Adding, removing or retitling tabs can change the selected tab; the flag makes
            // uiTab_SelectedTabChanged ignore that.
            isUpdating = true;
            // At least one page is always kept; an empty list is seeded with page 0 on the server.
            if (commandKeyPages.Count == 0)
            {
                commandKeyPages.Add(0, "Page 1");
                smc.SetCommandKeyPage(smc.CurrentAccessType, 0, "Page 1");
            }
            // Existing tabs are reused: tabs are only added or removed at the end until the counts
            // match, then all are retitled below.
            while (uiTab.TabPages.Count < commandKeyPages.Count)
                uiTab.TabPages.Add(new UITabPage());
            while (uiTab.TabPages.Count > commandKeyPages.Count)
                uiTab.TabPages.RemoveAt(uiTab.TabPages.Count - 1);

            // Tab i shows the i-th page in page ID order as "{id + 1} - {name}".
            for (int i = 0; i < commandKeyPages.Count; i++)
            {
                // For example, pages {0: "Main", 3: "Extras"} give tab 0 "1 - Main" tagged 0, and
                // tab 1 "4 - Extras" tagged 3.
                int id = (int)commandKeyPages.GetKey(i);
                uiTab.TabPages[i].Tag = id;
                uiTab.TabPages[i].Text = $"{id + 1} - {commandKeyPages.GetByIndex(i)}";
            }
            isUpdating = false;

            // Called after the flag is cleared; it sets the tab and grid.Page itself.
            SetSelectedTab();
        }

        /// <summary>Selects the tab of selectedPageId, or the first tab when that page is gone.</summary>
        private void SetSelectedTab()
        {
            // Tabs are matched by the page ID in their Tag, not by position.
            var page = uiTab.TabPages.Cast<UITabPage>().FirstOrDefault(p => GetPageId(p) == selectedPageId);
            if (page == null && uiTab.TabPages.Count > 0)
                page = uiTab.TabPages[0];
            if (page != null)
            {
                // When the page is gone, the first tab's ID becomes the selected page.
                selectedPageId = GetPageId(page);
                uiTab.SelectedTab = page;
                grid.Page = selectedPageId;
            }
        }

        private void uiTab_SelectedTabChanged(object sender, TabEventArgs e)
        {
            if (isUpdating)
                return;
            // A null selected tab gives page 0.
            selectedPageId = GetPageId(uiTab.SelectedTab);
            grid.Page = selectedPageId;
        }

        /// <summary>Dragging over a tab opens its page, so the keys can be dropped on it.</summary>
        private void uiTab_DragOver(object sender, DragEventArgs e)
        {
            // Move is offered without checking the data; the drop itself reaches this class
            // through the grid's GridDragDrop.
            e.Effect = DragDropEffects.Move;
            var page = uiTab.GetTabAt(uiTab.PointToClient(new Point(e.X, e.Y)));
            if (page != null)
                uiTab.SelectedTab = page;
        }

        private void tabMenu_CommandClick(object sender, CommandEventArgs e)
        {
            if (smc == null)
                return;

            // The tab the menu acts on is the selected one, not necessarily the one that was
            // right-clicked.
            var tabPage = uiTab.SelectedTab;
            switch (e.Command.Key)
            {
                case "addTabPage":
                {
                    // A cancelled dialog or an empty name adds nothing.
                    string name = GetPageName("New Page");
                    if (string.IsNullOrEmpty(name))
                        return;
                    // The lowest unused page ID is taken, so gaps left by removed pages fill first.
                    int newPageId = 0;
                    // For example, with pages 0, 1 and 3 the new page gets ID 2.
                    while (commandKeyPages.ContainsKey(newPageId))
                        ++newPageId;
                    // Set before the server call, so the next rebuild selects the new page.
                    selectedPageId = newPageId;
                    smc.SetCommandKeyPage(smc.CurrentAccessType, newPageId, name);
                    break;
                }
                case "renameTabPage":
                {
                    if (tabPage == null)
                        return;
                    // The current name is offered for editing.
                    string name = GetPageName(commandKeyPages[GetPageId(tabPage)] as string);
                    if (!string.IsNullOrEmpty(name))
                        smc.SetCommandKeyPage(smc.CurrentAccessType, GetPageId(tabPage), name);
                    break;
                }
                case "removeTabPage":
                {
                    if (tabPage == null)
                        return;
                    int pageId = GetPageId(tabPage);
                    // The page's keys are read from the server, not from the grid.
                    var commandKeys = smc.GetCommandKeys(smc.CurrentAccessType);
                    var pageKeys = commandKeys == null ? new List<CommandKey>()
                        : commandKeys.Values.Cast<CommandKey>().Where(k => k.Page == pageId).ToList();

                    // The last page cannot be removed; clearing its keys is offered instead.
                    if (uiTab.TabPages.Count <= 1)
                    {
                        // Clearing happens only when the page has keys and the user answers Yes;
                        // the page itself is never removed.
                        if (pageKeys.Count > 0 && DefaultMessageBox.Show(this,
                                "There must be at least one page.  Would you like to clear the contents of the existing page instead?",
                                "Unable to remove", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            grid.RemoveCommandKeys(pageKeys.ToDictionary(k => k, k => (ScriptFile)null));
                        return;
                    }

                    // An empty page is removed without asking; one with keys needs a Yes.
                    if (pageKeys.Count > 0 && DefaultMessageBox.Show(this,
                            string.Format("The page holds {0} command key(s), which will be removed with it.\r\n\r\nAre you sure you want to continue?", pageKeys.Count),
                            "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                    // The keys are removed through the grid before the page goes from the server.
                    grid.RemoveCommandKeys(pageKeys.ToDictionary(k => k, k => (ScriptFile)null));

                    // The next tab is selected after the removal, or the previous one for the last tab.
                    int next = tabPage.Index + 1 < uiTab.TabPages.Count ? tabPage.Index + 1 : tabPage.Index - 1;
                    // Set before the server removal, so the next rebuild selects the neighbour.
                    selectedPageId = GetPageId(uiTab.TabPages[next]);
                    smc.RemoveCommandKeyPage(smc.CurrentAccessType, pageId);
                    break;
                }
            }
        }

        /// <summary>
        /// Gives null on Cancel; OK with an empty box gives an empty string. Both callers treat
        /// either as no change.
        /// </summary>
        private string GetPageName(string name)
        {
            using (var input = new DialogInput { Text = "Page Name", UserInput = name })
                return input.ShowDialog(ParentForm) == DialogResult.OK ? input.UserInput : null;
        }

        /// <summary>
        /// The Tag holds the page ID set in UpdatePageNames; a null page or a Tag that is not an
        /// int gives 0.
        /// </summary>
        private static int GetPageId(UITabPage page) => page?.Tag is int id ? id : 0;

        #endregion

        #region Interface implementation

        public void Startup(SystemMgrClient smc)
        {
            // Unhooking first keeps a repeated Startup from hooking the grid's events twice; with
            // a null client the control stays shut down.
            Shutdown();
            this.smc = smc;
            if (smc == null)
                return;

            // The tabs are built, and grid.Page is set, before the grid starts up.
            UpdatePageNames();
            grid.Startup(smc);
            grid.PropertyInfoClicked += grid_PropertyInfoClicked;
            grid.ActivateClipboardEvent += grid_ActivateClipboardEvent;
            grid.GridDragDrop += grid_GridDragDrop;
        }

        public void Shutdown()
        {
            grid.Shutdown();
            // Removing a handler that was never added has no effect, so this runs even before any
            // Startup, as Startup itself does.
            grid.PropertyInfoClicked -= grid_PropertyInfoClicked;
            grid.ActivateClipboardEvent -= grid_ActivateClipboardEvent;
            grid.GridDragDrop -= grid_GridDragDrop;
            smc = null;
        }

        protected void OnPropertyInfoClicked(InfoBase info)
        {
            PropertyInfoClicked?.Invoke(this, info);
        }

        private void grid_PropertyInfoClicked(object sender, InfoBase info) => OnPropertyInfoClicked(info);

        public void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // Page names change under the command key change type.
            if (smc != null && (e.ChangeTypes & DataTypes.CommandKeys) > 0)
            {
                if (InvokeRequired)
                    Invoke(new MethodInvoker(UpdatePageNames));
                else
                    UpdatePageNames();
            }
            grid.OnDataObjectChanged(e);
        }

        /// <summary>
        /// These notices go straight to the grid; the tabs do not use them.
        /// </summary>
        public void OnDrawingDataUpdate(DrawingData data) => grid.OnDrawingDataUpdate(data);

        public void ScriptFileChangedHandler(ScriptFile scriptFile) => grid.ScriptFileChangedHandler(scriptFile);

        public void ScriptRun(int scriptID, int cue, bool complete) => grid.ScriptRun(scriptID, cue, complete);

        public void OnUserOptionsChanged() => grid.OnUserOptionsChanged();

        #endregion
    }
}

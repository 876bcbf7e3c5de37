/*
 * Hosts a six-page wizard for parallel frame configuration. Its pages are created in a fixed
 * order, stacked in pnlMain and switched by the bottom scroll panel. Startup tears down any
 * previous pages, wires the system manager client and server list, then builds the pages and shows
 * the first. Server-list changes are merged into an accumulated IP list that is pushed to
 * subscribing pages. Page events such as jumps, info clicks and option changes are forwarded out
 * through this control's own events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Vista.Controls.ParallelConfiguration.MainPanels.Common;

namespace Vista.Controls.ParallelConfiguration.MainPanels
{
	public partial class PageMaster : UserControl, IControlPropertyInfoProvider, IControlUserOptionsChangedProvider, IControl
	{
        /// <summary>
        /// The order of this list defines the scroll panel page indexes used by navigation.
        /// </summary>
        protected List<PageBase> panels = new List<PageBase>();
        /// <summary>
        /// Grows only: IPs are added on each server-list change and never removed.
        /// </summary>
        private List<string> currentServerIPs = new List<string>();

        private FrameConfigurationUtility frameUtil;
        private SystemMgrClient smc;
        private ServerListManager serverList;

		public PageMaster()
		{
			this.InitializeComponent();
		}

        #region Public interface
        public void Startup(ServerListManager listManager, SystemMgrClient smc)
        {
            // Clears pages from a prior Startup so repeated calls do not stack duplicate pages.
            Shutdown();

            this.smc = smc;
            if (smc != null)
            {
                frameUtil = new FrameConfigurationUtility(smc);
                smc.ServerListChanged += new EventHandler(smc_ServerListChanged);
            }
            serverList = listManager;
            if (serverList != null)
            {
                serverList.ServerListChanged += new EventHandler(serverList_ServerListChanged);
                // When both a client and a list manager are given, this utility built from the
                // list manager replaces the one built from smc.
                frameUtil = new FrameConfigurationUtility(serverList);
            }

            createPanels();
            setVisiblePanel(0);
        }

        private void smc_ServerListChanged(object sender, EventArgs e)
        {
            setServerList();
        }
        private void serverList_ServerListChanged(object sender, EventArgs e)
        {
            setServerList();
        }
        /// <summary>
        /// Merges the master and slave frame list into currentServerIPs without duplicates, then
        /// hands the whole list to every page implementing IServerListSubscriber.
        /// </summary>
        private void setServerList()
        {
            if (frameUtil != null)
            {
                IEnumerable<string> frameIPs = frameUtil.GetMasterAndSlaveFrameList();
                foreach (string frame in frameIPs)
                {
                    if (!currentServerIPs.Contains(frame))
                    {
                        currentServerIPs.Add(frame);
                    }
                }
            }

            foreach (var panel in panels)
            {
                if (panel is IServerListSubscriber)
                {
                    ((IServerListSubscriber)panel).SetServerList(currentServerIPs);
                }
            }
        }

        public void Shutdown()
        {
            destroyPanels();
        }

        public delegate void TitleBarChangedHandler(object sender, string titleText);
        public event TitleBarChangedHandler TitleBarTextChanged;
        protected void OnTitleBarChanged(string titleText)
        {
            if (TitleBarTextChanged != null)
            {
                TitleBarTextChanged(this, titleText);
            }
        }
#endregion

        #region Private stuff
        protected void createPanels()
        {
            // Six pages match the designer default of six scroll pages, and Pages is reset from
            // panels.Count below anyway.
            panels.Add(new WelcomePage());
            panels.Add(new FrameSelectionPage());
            panels.Add(new TemplatePage());
            panels.Add(new VirtualPartitionPage());
            panels.Add(new DataInitializationPage());
            panels.Add(new ApplyConfigurationPage());

            for (int i = 0; i < panels.Count; ++i)
            {
                PageBase panel = panels[i];

                if (panel is IServerListSubscriber)
                {
                    ((IServerListSubscriber)panel).ServerList = serverList;
                }
                if (panel is IControlUserOptionsChangedProvider)
                {
                    ((IControlUserOptionsChangedProvider)panel).UserOptionsChanged += new EventHandler(PageMaster_UserOptionsChanged);
                }

                // Each page fills pnlMain; only the one brought to front in
                // scrollPanel_PageChanged is seen.
                pnlMain.Controls.Add(panels[i]);
                panel.Dock = DockStyle.Fill;
                panel.SystemMgrClient = smc;
                panel.JumpToPanelRequested += new PanelJumpHandler(PageMaster_JumpToPanelRequested);
                panel.PropertyInfoClicked += new PropertyInfoHandler(PageMaster_PropertyInfoClicked);
                // Init is called after the page is wired with its client, server list and
                // handlers.
                panels[i].Init();
            }
            // Subscribers get the current IP list right after creation instead of waiting for a
            // change event.
            setServerList();
            scrollPanel.Pages = panels.Count;
            scrollPanel.Page = 0;
            setVisiblePanel(0);
        }

        private void PageMaster_UserOptionsChanged(object sender, EventArgs e)
        {
            OnUserOptionsChanged(e);
        }

        private void PageMaster_PropertyInfoClicked(Object sender, InfoBase info)
        {
            OnPropertyInfoClicked(info);
        }

        private void PageMaster_JumpToPanelRequested(object sender, PageJumpType jumpType, Type targetPanelType)
        {
            // Back and Next move relative to the current page; setVisiblePanel ignores moves past
            // either end, so Next on the last page does nothing.
            if (jumpType == PageJumpType.Back)
            {
                setVisiblePanel(scrollPanel.Page - 1);
                return;
            }
            if (jumpType == PageJumpType.Next)
            {
                setVisiblePanel(scrollPanel.Page + 1);
                return;
            }

            // determine page index of panel type
            for (int i = 0; i < panels.Count; ++i)
            {
                // For other jump types, the first page whose exact runtime type equals
                // targetPanelType is shown; no match leaves the page as it is.
                if (panels[i].GetType().Equals(targetPanelType))
                {
                    setVisiblePanel(i);
                    return;
                }
            }
        }

        protected void destroyPanels()
        {
            // Removes controls from pnlMain one at a time from index 0 until it is empty.
            while (pnlMain.Controls.Count > 0)
            {
                Control panel = pnlMain.Controls[0];
                pnlMain.Controls.Remove(panel);
                panel = null;
            }
            foreach (var panel in panels)
            {
                // A new delegate over the same method and target compares equal, so this removes
                // the handler added in createPanels.
                panel.JumpToPanelRequested -= new PanelJumpHandler(PageMaster_JumpToPanelRequested);
            }
            panels.Clear();
        }

        protected void setVisiblePanel(int page)
        {
            // Out-of-range indexes are ignored, and when no pages exist every index is.
            if (page >= 0 && page < panels.Count)
            {
                scrollPanel.Page = page;
            }
        }

        private void scrollPanel_PageChanged(object sender, EventArgs e)
        {
            // Showing a page reports its load info, calls PanelLoad, then raises it above the
            // other stacked pages.
            int page = scrollPanel.Page;
            OnPropertyInfoClicked(panels[page].LoadInfoObject);
            panels[page].PanelLoad();
            panels[page].BringToFront();

            // Page index 2 of 6 gives a title such as "Name (3 / 6)", using the page's PanelName.
            string title = string.Format("{0} ({1} / {2})", panels[page].PanelName, scrollPanel.Page + 1, scrollPanel.Pages);
            OnTitleBarChanged(title);
        }
        private void scrollPanel_CancelClicked(object sender, EventArgs e)
        {
            OnCancelClicked(e);
        }

        public event PropertyInfoHandler PropertyInfoClicked;
        protected void OnPropertyInfoClicked(InfoBase info)
        {
            if (PropertyInfoClicked != null)
            {
                PropertyInfoClicked(this, info);
            }
        }

        public event EventHandler CancelClicked;
        protected void OnCancelClicked(EventArgs e)
        {
            if (CancelClicked != null)
            {
                // The sender passed on is the scroll panel, not this control.
                CancelClicked(scrollPanel, e);
            }
        }

        public event EventHandler FinishClicked;
        protected void OnFinishClicked(EventArgs e)
        {
            if (FinishClicked != null)
            {
                FinishClicked(this, e);
            }
        }
        private void scrollPanel_FinishClicked(object sender, EventArgs e)
        {
            this.OnFinishClicked(EventArgs.Empty);
        }


        /// <summary>
        /// Raises the <see cref="IControlUserOptionsChangedProvider.UserOptionsChanged"/> event.
        /// </summary>
        /// <param name="e">The event data reported to the event handler.</param>
        protected void OnUserOptionsChanged(EventArgs e)
        {
            // Copied to a local so the null check and the call use the same delegate.
            EventHandler handler = this.UserOptionsChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Occurs when something in the hierarchy changes that will alter the startup data this provider returns.
        /// </summary>
        public event EventHandler UserOptionsChanged;

        #endregion

        #region IControl implementation
        public void Startup(SystemMgrClient smc)
        {
        }
        #endregion
    }
}

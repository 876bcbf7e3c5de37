using System;
using System.Windows.Forms;
using Vista.SystemManager.Net;

namespace Vista.Controls.ParallelConfiguration.MainPanels
{
    /// <summary>
    /// A page of the parallel configuration tool. PageMaster hands each page the client, calls
    /// Init once and PanelLoad each time the page is shown, and shows LoadInfoObject in the
    /// property panel. A page shows the shared SpyderConfiguration with pushToControls and writes
    /// its controls back with setFromControls; while Editing is set (during a push), writes back
    /// are ignored so that filling the controls does not change the configuration.
    /// </summary>
    public class PageBase : UserControl
    {
        protected SystemMgrClient smc;

        public event PanelJumpHandler JumpToPanelRequested;
        public event PropertyInfoHandler PropertyInfoClicked;

        public SystemMgrClient SystemMgrClient
        {
            get { return smc; }
            set { smc = value; }
        }

        public bool Editing { get; set; }

        public virtual string PanelName
        {
            get { return Name; }
        }

        /// <summary>The info the property panel shows while this page is shown; none by default.</summary>
        public virtual InfoBase LoadInfoObject
        {
            get { return null; }
        }

        public virtual void Init()
        {
        }

        /// <summary>IControl of the pages that take part in the client's messages.</summary>
        public virtual void Startup(SystemMgrClient smc)
        {
            this.smc = smc;
        }

        public virtual void Shutdown()
        {
            smc = null;
        }

        public virtual void PanelLoad()
        {
        }

        protected void OnJumpToPanelRequested(PageJumpType jumpType, Type targetPanelType)
        {
            JumpToPanelRequested?.Invoke(this, jumpType, targetPanelType);
        }

        protected void OnPropertyInfoClicked(InfoBase info)
        {
            PropertyInfoClicked?.Invoke(this, info);
        }

        protected void pushToControls()
        {
            bool wasEditing = Editing;
            Editing = true;
            try
            {
                performPushToControls(Configuration.GetSpyderConfig());
            }
            finally
            {
                Editing = wasEditing;
            }
        }

        protected void setFromControls()
        {
            if (Editing)
                return;
            SpyderConfiguration config = Configuration.GetSpyderConfig();
            performSetFromControls(config);
            Configuration.SetSpyderConfig(config);
        }

        protected virtual void performPushToControls(SpyderConfiguration config)
        {
        }

        protected virtual void performSetFromControls(SpyderConfiguration config)
        {
        }
    }
}

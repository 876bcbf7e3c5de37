using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Janus.Windows.UI.Dock;
using Vista.Controls;
using Vista.Controls.InfoObjects;
using Vista.SystemManager.Net;

namespace Advanced
{
    /// <summary>
    /// Keeps track of all controls in a Vista.Controls application that implement IControl,
    /// including dock panels as they are opened/closed
    /// </summary>
    public class MessageRouter : UIMessageRouter
    {
        /// <summary>
        /// Used by collectControls to find the controls when the router starts up.
        /// </summary>
        private Form mainForm;
        private IContainer mainFormContainer;

        public MessageRouter(SystemMgrClient smc, Form mainForm, UIPanelManager panelMgr, IContainer mainFormContainer)
            : base(smc)
        {
            this.mainForm = mainForm;
            this.mainFormContainer = mainFormContainer;

            // The router starts after a layout has loaded, and after that it follows panels as
            // they open and close.
            panelMgr.PanelClosedChanging += panelMgr_PanelClosedChanging;
            panelMgr.PanelClosedChanged += panelMgr_PanelClosedChanged;
            panelMgr.LayoutLoad += panelMgr_LayoutLoad;
        }

        private void panelMgr_LayoutLoad(object sender, EventArgs e)
        {
            base.Startup();
        }

        /// <summary>
        /// Groups are skipped because the child panels raise their own events.
        /// </summary>
        private void panelMgr_PanelClosedChanging(object sender, PanelActionCancelEventArgs e)
        {
            if (e.Panel is UIPanelGroup)
            {
                return;
            }

            // The event fires before the change, so a panel that is closed now is about to open.
            // Its controls are gathered with closed panels included, because it still reports
            // Closed.
            if (e.Panel.Closed)
            {
                List<IControl> controls = new List<IControl>();
                getVistaControls(e.Panel, ref controls, false);
                base.addControls(controls);
            }
        }

        private void panelMgr_PanelClosedChanged(object sender, PanelActionEventArgs e)
        {
            if (e.Panel is UIPanelGroup)
            {
                return;
            }

            // This fires after the change, so Closed means the panel has just closed and its
            // controls are taken out of the router.
            if (e.Panel.Closed)
            {
                List<IControl> controls = new List<IControl>();
                getVistaControls(e.Panel, ref controls, false);
                base.removeControls(controls);
            }
        }

        /// <summary>
        /// Collects from the main form and from the form's component container, where the panel
        /// managers live. Closed panels are skipped.
        /// </summary>
        protected override List<IControl> collectControls()
        {
            List<IControl> controls = new List<IControl>();

            //Let's look at the forms controls
            getVistaControls(mainForm, ref controls, true);

            //Next look at any component controls
            foreach (Component comp in mainFormContainer.Components)
            {
                getVistaControls(comp, ref controls, true);
            }

            return controls;
        }

        /// <summary>
        /// Recursively extract IControl from windows controls contained in UIPanelManager,
        /// UIPanelGroup, and UIPanel.
        /// </summary>
        /// <param name="root">Object from which to start extraction</param>
        /// <param name="controls">List of IControl to return</param>
        /// <param name="ignoreClosedPanels">Skip a closed UIPanel given as root</param>
        private void getVistaControls(Object root, ref List<IControl> controls, bool ignoreClosedPanels = true)
        {
            //Iterate through all the control objects within the Panel manager
            if (root is UIPanelManager)
            {
                UIPanelManager pm = (UIPanelManager)root;
                foreach (UIPanelBase panelBase in pm.Panels)
                {
                    if (panelBase is UIPanelGroup)
                    {
                        getVistaControls(panelBase, ref controls);
                    }
                    else if (panelBase is UIPanel)
                    {
                        getVistaControls(panelBase, ref controls);
                    }
                }
            }
            else if (root is UIPanelGroup)
            {
                UIPanelGroup pg = (UIPanelGroup)root;
                foreach (UIPanelBase child in pg.Panels)
                {
                    getVistaControls(child, ref controls);
                }
            }
            else if (root is UIPanel)
            {
                UIPanel p = (UIPanel)root;
                if (ignoreClosedPanels && p.Closed)
                {
                    return;
                }

                // Only direct children of the inner container are checked. Controls nested inside
                // them are not found.
                foreach (Control c in p.InnerContainer.Controls)
                {
                    if (c is IControl)
                    {
                        controls.Add((IControl)c);
                    }
                    else if (c is ElementHost)
                    {
                        UIElement child = ((ElementHost)c).Child;
                        if (child is IControl)
                        {
                            IControl x = (IControl)child;
                            controls.Add(x);
                        }
                        //One Level Only, if the child is a WPF collection, we don't look at its children
                        FrameworkElement wCollectionElement = child as FrameworkElement;
                        // A hosted WPF element can add both itself and its DataContext, so one
                        // panel may give two entries.
                        if (wCollectionElement != null && wCollectionElement.DataContext is IControl)
                        {
                            controls.Add((IControl)wCollectionElement.DataContext);
                        }
                    }
                }
            } //Hit a Ctrl Attempt to register it
            else if (root is IControl)
            {
                controls.Add((IControl)root);
            }
        }
    }
}

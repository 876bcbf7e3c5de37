/*
 * Collects every control in a docked panel layout that implements IControl and links them as a
 * simple event hub. RegisterControls walks the panel tree, stores the controls it finds in a
 * shared list, and subscribes to the events each one provides. When any control raises one of
 * those events, the matching handler forwards it to every listed control that implements the
 * corresponding consumer interface. One lock guards both the list and the forwarding loops, so
 * re-registration on one thread and dispatch on another cannot interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Janus.Windows.UI.Dock;
using Vista.Diagnostics;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using Vista.SystemManager;

namespace Vista.Controls.ParallelConfiguration
{
    public class InfoObjectSubscriptionManager
    {
        /// <summary>
        /// Leaves the list empty, so nothing is forwarded until RegisterControls is called.
        /// </summary>
        public InfoObjectSubscriptionManager()
        {

        }

        /// <summary>
        /// Equivalent to default construction followed by an immediate RegisterControls call.
        /// </summary>
        public InfoObjectSubscriptionManager(UIPanelManager mainPanelMgr)
        {
            this.RegisterControls(mainPanelMgr);
        }

        /// <summary>
        /// The whole swap runs under the lock, so a dispatch on another thread sees either the old
        /// list or the new one and never a half-built list.
        /// </summary>
        public void RegisterControls(UIPanelManager mainPanelMgr)
        {
            lock (lockObject)
            {
                // Detaching first stops a control that is found again from being subscribed twice,
                // which would make it forward each event twice. The nested lock in
                // UnRegisterControls is fine because a C# lock is reentrant for the thread that
                // holds it.
                UnRegisterControls();

                // getControls only appends to the list it is given, which is why the list has to
                // be cleared just above.
                getControls(mainPanelMgr, ref controls);
                subscribeControls();
            }
        }

        public void UnRegisterControls()
        {
            lock (lockObject)
            {
                // Handlers must be removed while the list still holds the controls. Clearing first
                // would leave them attached and still calling into this manager.
                unSubscribeControls();
                controls.Clear();
            }
        }

        private void subscribeControls()
        {
            if (controls == null)
            {
                return;
            }

            // A control can implement several provider interfaces, and it is then subscribed to
            // each event it offers.
            foreach (IControl control in controls)
            {
                if (control is IControlPropertyInfoProvider)
                {
                    ((IControlPropertyInfoProvider)control).PropertyInfoClicked += new PropertyInfoHandler(InfoObjectSubscriptionManager_PropertyInfoClicked);
                }

                if (control is IControlUserOptionsChangedProvider)
                {
                    ((IControlUserOptionsChangedProvider)control).UserOptionsChanged += new EventHandler(InfoObjectSubscriptionManager_UserOptionsChanged);
                }

                if (control is IControlScriptEditedProvider)
                {
                    ((IControlScriptEditedProvider)control).ScriptEdited += new ScriptEditedHandler(InfoObjectSubscriptionManager_ScriptEdited);
                }
            }
        }

        private void unSubscribeControls()
        {
            if (controls == null)
            {
                return;
            }

            foreach (IControl control in controls)
            {
                // Removal works with a freshly created delegate because two delegates compare
                // equal when they point to the same method on the same target.
                if (control is IControlPropertyInfoProvider)
                {
                    ((IControlPropertyInfoProvider)control).PropertyInfoClicked -= new PropertyInfoHandler(InfoObjectSubscriptionManager_PropertyInfoClicked);
                }

                if (control is IControlUserOptionsChangedProvider)
                {
                    ((IControlUserOptionsChangedProvider)control).UserOptionsChanged -= new EventHandler(InfoObjectSubscriptionManager_UserOptionsChanged);
                }

                if (control is IControlScriptEditedProvider)
                {
                    ((IControlScriptEditedProvider)control).ScriptEdited -= new ScriptEditedHandler(InfoObjectSubscriptionManager_ScriptEdited);
                }
            }
        }

        /// <summary>
        /// Recursive descent: a manager yields its top-level groups and panels, a group yields all
        /// its children, and a panel yields only the controls sitting directly in its inner
        /// container. Controls nested deeper than that are not visited, and other panel types add
        /// nothing.
        /// </summary>
        private void getControls(object root, ref List<IControl> controls)
        {
            if (root is UIPanelManager)
            {
                UIPanelManager mgr = (UIPanelManager)root;
                foreach (UIPanelBase item in mgr.Panels)
                {
                    if (item is UIPanelGroup ||
                        item is UIPanel)
                    {
                        getControls(item, ref controls);
                    }
                }
            }
            else if (root is UIPanelGroup)
            {
                UIPanelGroup ug = (UIPanelGroup)root;
                foreach (UIPanelBase item in ug.Panels)
                {
                    getControls(item, ref controls);
                }
            }
            else if (root is UIPanel)
            {
                UIPanel u = (UIPanel)root;
                foreach (Control control in u.InnerContainer.Controls)
                {
                    // A WPF element hosted in an ElementHost is tested through its Child, so
                    // hosted WPF controls and plain WinForms controls are collected alike.
                    if (control is ElementHost)
                    {
                        ElementHost eh = control as ElementHost;
                        if (eh.Child is IControl)
                        {
                            controls.Add((IControl)eh.Child);
                        }
                    }
                    else if (control is IControl)
                    {
                        controls.Add((IControl)control);
                    }
                }
            }
        }

        private void InfoObjectSubscriptionManager_ScriptEdited(object sender, ScriptFile scriptFile)
        {
            string trace = string.Format("UserOptions Changed Provided by {0}", sender.ToString());
            TraceQueue.Trace(trace, TracingLevel.Information, this);
            int controlsCount; int i;

            lock (lockObject)
            {
                for (controlsCount = controls.Count, i = 0; i < controlsCount; i++)
                {
                    try
                    {
                        if (controls[i] is IControlUserOptionsChangedConsumer)
                        {
                            ((IControlUserOptionsChangedConsumer)controls[i]).OnUserOptionsChanged();
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceQueue.Trace("Exception in UserOptions Changed Handler: " + ex.Message, TracingLevel.Error, this);
                    }
                }
            }
        }

        private void InfoObjectSubscriptionManager_UserOptionsChanged(object sender, EventArgs e)
        {
            string trace = string.Format("UserOptions Changed Provided by {0}", sender.ToString());
            TraceQueue.Trace(trace, TracingLevel.Information, this);
            int controlsCount; int i;

            lock (lockObject)
            {
                // The count is read once, and because the lock is held, no other thread can change
                // the list during the loop. Each consumer gets its own try, so one failing control
                // does not stop the rest. The sender also receives the event if it is a consumer
                // too.
                for (controlsCount = controls.Count, i = 0; i < controlsCount; i++)
                {
                    try
                    {
                        if (controls[i] is IControlUserOptionsChangedConsumer)
                        {
                            ((IControlUserOptionsChangedConsumer)controls[i]).OnUserOptionsChanged();
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceQueue.Trace("Exception in UserOptions Changed Handler: " + ex.Message, TracingLevel.Error, this);
                    }
                }
            }
        }

        private void InfoObjectSubscriptionManager_PropertyInfoClicked(object sender, InfoBase info)
        {
            string trace = string.Format("Property Info Provided by {0}", sender.ToString());
            TraceQueue.Trace(trace, TracingLevel.Information, this);
            int controlsCount; int i;

            lock (lockObject)
            {
                // Same pattern as the handler above: the clicked info object is passed unchanged
                // to every IControlPropertyInfoConsumer, in list order.
                for (controlsCount = controls.Count, i = 0; i < controlsCount; i++)
                {
                    try
                    {
                        if (controls[i] is IControlPropertyInfoConsumer)
                        {
                            ((IControlPropertyInfoConsumer)controls[i]).UserPropertyInfoClicked(info);
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceQueue.Trace("Exception in Property Info Handler: " + ex.Message, TracingLevel.Error, this);
                    }
                }
            }
        }

        /// <summary>
        /// Held during registration and every dispatch loop. Consumers run while it is held, so a
        /// slow consumer delays re-registration from other threads.
        /// </summary>
        protected object lockObject = new object();
        protected List<IControl> controls = new List<IControl>();
    }
}

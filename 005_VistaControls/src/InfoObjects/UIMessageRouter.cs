/*
 * Connects a SystemMgrClient to a set of UI controls. The constructor subscribes to the client's
 * Local and Remote events, and each event is handed to IterateControls. IterateControls runs the
 * handler only on controls that implement the matching consumer interface. Startup and Shutdown
 * manage the shared Controls list and the IsRunning flag, and events are dropped while IsRunning
 * is false. Calls from other threads are marshalled onto the object's own Dispatcher. The router
 * also relays PropertyInfoClicked and ScriptEdited raised by one control to the consuming
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using FenvoRix;
using Vista.Net;
using Vista.Drawing;
using Vista.Diagnostics;
using Vista.QFT;
using System.Timers;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.InfoObjects
{
    /// <summary>
    /// This is the heart of the Statler elements.  The purpose of this class is to connect the client SystemManager
    /// to the user interface ISystemElements.  Specifically, the client SystemManager emits custom events that this
    /// thing picks up on and redisseminates via an extensible interface.
    /// </summary>
    public abstract class UIMessageRouter : DispatcherObject
    {
        /// <summary>
        /// The client whose events are routed here; it is also passed to each control's Startup and
        /// used to save scripts.
        /// </summary>
        private SystemMgrClient smc;
        /// <summary>
        /// Matches the IterateControls signature so that IterateControls can hand itself to
        /// Dispatcher.Invoke along with its argument.
        /// </summary>
        protected delegate void IterateControlsHandler<T>(IControlHandler<T> controlHandler) where T : class, IControl;
        protected delegate void SystemEventIteratorHandler<T>(AccessType t, IControlHandler<T> controlHandler) where T : class, IControl;

        private SortedList<string, IEnumerable<IControl>> controlsInSpecificType = new SortedList<string, IEnumerable<IControl>>();

        /// <summary>
        /// Supplied by the subclass and called on every Startup. The returned list becomes
        /// Controls, which addControls and removeControls then change in place.
        /// </summary>
        protected abstract List<IControl> collectControls();
        public List<IControl> Controls { get; private set; }
        public bool IsRunning { get; private set; }

        public UIMessageRouter(SystemMgrClient smc)
        {
            this.smc = smc;

            // Each Local/Remote pair sends the same consumer call tagged with its side, and
            // SystemEventIterator decides whether it is delivered. File changes and user-option
            // changes go through IterateControls directly, so they reach consumers whatever the
            // access type.
            smc.LocalDrawingUpdate += (sender, e) => SystemEventIterator((AccessType.Local), (IControlDrawingDataUpdateConsumer control) => control.OnDrawingDataUpdate(e));
            smc.RemoteDrawingUpdate += (sender, e) => SystemEventIterator((AccessType.Remote), (IControlDrawingDataUpdateConsumer control) => control.OnDrawingDataUpdate(e));
            smc.LocalDataObjectChanged += (sender, e) => SystemEventIterator((AccessType.Local), (IControlClientDataObjectChangedConsumer control) => control.OnDataObjectChanged(e));
            smc.RemoteDataObjectChanged += (sender, e) => SystemEventIterator((AccessType.Remote), (IControlClientDataObjectChangedConsumer control) => control.OnDataObjectChanged(e));
            smc.LocalFrontPanelUpdate += (sender, e) => SystemEventIterator((AccessType.Local), (IControlFrontPanelUpdateConsumer control) => control.OnFrontPanelUpdate(e));
            smc.RemoteFrontPanelUpdate += (sender, e) => SystemEventIterator((AccessType.Remote), (IControlFrontPanelUpdateConsumer control) => control.OnFrontPanelUpdate(e));
            smc.LocalUserDiagnosticsRefreshed += (sender, e) => SystemEventIterator((AccessType.Local), (IControlUserDiagnosticUpdateConsumer control) => control.OnUserDiagnosticRefreshComplete(e));
            smc.RemoteUserDiagnosticsRefreshed += (sender, e) => SystemEventIterator((AccessType.Remote), (IControlUserDiagnosticUpdateConsumer control) => control.OnUserDiagnosticRefreshComplete(e));
            smc.LocalFileChanged += (sender, e) => IterateControls((IControlFileChangedConsumer control) => control.OnFileChanged(e));
            smc.LocalScriptModified += (sender, scriptID) =>
            {
                // The script is looked up by the current access type, not by the side that raised
                // the event. If no script is found, the event is dropped without notifying anyone.
                ScriptFile script = smc.GetScript(smc.CurrentAccessType, scriptID);
                if (script != null)
                {
                    SystemEventIterator(AccessType.Local, (IControlScriptConsumer control) => control.ScriptFileChangedHandler(script));
                }
            };
            smc.RemoteScriptModified += (sender, scriptID) =>
            {
                ScriptFile script = smc.GetScript(smc.CurrentAccessType, scriptID);
                if (script != null)
                {
                    SystemEventIterator(AccessType.Remote, (IControlScriptConsumer control) =>
                        control.ScriptFileChangedHandler(script));
                }
            };
            smc.LocalScriptRun += (sender, scriptID, cue, complete) =>
            {
                // Script runs are checked here against Local or Both instead of going through
                // SystemEventIterator alone. The branches below then deliver through
                // SystemEventIterator, which also passes events on when the type is Both.
                if (smc.CurrentAccessType == AccessType.Local || smc.CurrentAccessType == AccessType.Both)
                {
                    // With ScriptViewFollows on, a run of a script or cue other than the one in
                    // view moves the view instead and is not delivered here. For example, if cue 3
                    // of the viewed script runs while cue 2 is shown, SetScriptView is called and
                    // no ScriptRun is delivered.
                    if (GlobalSettings.User.ScriptViewFollows)
                    {
                        if (smc.ViewCue != cue || smc.ViewScriptID != scriptID)
                            smc.SetScriptView(scriptID, cue);
                        else
                            SystemEventIterator(AccessType.Local, (IControlScriptConsumer control) => control.ScriptRun(scriptID, cue, complete));
                    }
                    else
                        SystemEventIterator(AccessType.Local, (IControlScriptConsumer control) => control.ScriptRun(scriptID, cue, complete));
                }
            };
            smc.RemoteScriptRun += (sender, scriptID, cue, complete) =>
            {
                if (smc.CurrentAccessType == AccessType.Remote || smc.CurrentAccessType == AccessType.Both)
                {
                    if (GlobalSettings.User.ScriptViewFollows)
                    {
                        if (smc.ViewCue != cue || smc.ViewScriptID != scriptID)
                            smc.SetScriptView(scriptID, cue);
                        else
                            SystemEventIterator(AccessType.Remote, (IControlScriptConsumer control) => control.ScriptRun(scriptID, cue, complete));
                    }
                    else
                        SystemEventIterator(AccessType.Remote, (IControlScriptConsumer control) => control.ScriptRun(scriptID, cue, complete));
                }
            };
            // The layer id is taken from the sender when it is a LayerBase; otherwise -1 is
            // passed. The remote form reads it from UDPEventArgs.Data instead, also defaulting to
            // -1.
            smc.InputConfigLoaded += (sender, e) => SystemEventIterator(AccessType.Local, (IControlInputConfigEventConsumer control) => control.OnInputConfigApplied((sender as LayerBase)?.LayerID ?? -1));
            smc.RemoteInputConfigLoaded += (sender, e) => SystemEventIterator(AccessType.Remote, (IControlInputConfigEventConsumer control) => control.OnInputConfigApplied((e as UDPEventArgs)?.Data ?? -1));
            // A server change rebuilds everything through Startup. This runs synchronously on the
            // Dispatcher thread, because the event may come from another thread.
            smc.CurrentServerChanged += (sender, e) => Dispatcher.Invoke(() => Startup());
            GlobalSettings.User.PropertyChanged += (sender, e) => IterateControls((IControlUserOptionsChangedConsumer control) => control.OnUserOptionsChanged());
        }

        public void Startup()
        {
            // Shutdown runs first so that a restart detaches the handlers from the old controls
            // and empties Controls before the list is collected again.
            Shutdown();
            Controls = collectControls();
            controlsInSpecificType.Clear();
            // The license is fetched before any control starts, so control Startup code can read
            // GlobalSettings.License.
            GlobalSettings.License = smc.GetLicense(smc.CurrentAccessType);
            foreach (IControl c in Controls)
                startup(c);

            // This is set only after every control has started, so events raised during startup
            // are dropped by IterateControls.
            IsRunning = true;
        }

        protected void startup(IControl control)
        {
            // A control that throws is logged and skipped so the rest still start. If
            // control.Startup itself throws, that control's event handlers are not attached.
            try
            {
                control.Startup(smc);
                if (control is IControlPropertyInfoProvider)
                    ((IControlPropertyInfoProvider)control).PropertyInfoClicked += control_PropertyInfoClicked;
                if (control is IControlScriptEditedProvider)
                    ((IControlScriptEditedProvider)control).ScriptEdited += control_ScriptEdited;
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, ex, string.Format("Error while starting up {0}: {1}", control, ex.Message));
            }
        }

        public void Shutdown()
        {
            // Cleared before the controls are shut down, so IterateControls stops delivering
            // events while the controls are shutting down.
            IsRunning = false;

            if (Controls != null)
            {
                foreach (IControl c in Controls)
                    shutdown(c);
            }

            controlsInSpecificType.Clear();
            Controls = null;
        }

        protected void shutdown(IControl control)
        {
            try
            {
                // Handlers are detached before control.Shutdown, so they are already removed even
                // if Shutdown throws.
                if (control is IControlPropertyInfoProvider)
                    ((IControlPropertyInfoProvider)control).PropertyInfoClicked -= control_PropertyInfoClicked;
                if (control is IControlScriptEditedProvider)
                    ((IControlScriptEditedProvider)control).ScriptEdited -= control_ScriptEdited;
                control.Shutdown();
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, ex, string.Format("Error while shutting down {0}: {1}", control, ex.Message));
            }
        }

        protected void removeControls(IEnumerable<IControl> controls)
        {
            if (controls == null)
                return;

            // Each given control is shut down whether or not it is in Controls; only those in the
            // list are removed from it.
            foreach (IControl c in controls)
            {
                shutdown(c);
                if (Controls.Contains(c))
                    Controls.Remove(c);
            }

            controlsInSpecificType.Clear();
        }

        protected void addControls(IEnumerable<IControl> controls)
        {
            if (controls == null)
                return;

            foreach (IControl c in controls)
            {
                // When Controls is null the comparison is null == false, which is false, so
                // nothing is added. A control already in the list is not added a second time.
                if (Controls?.Contains(c) == false)
                    Controls.Add(c);

                // Controls added while the router is running are started at once; otherwise they
                // wait for the next Startup.
                if (IsRunning)
                    startup(c);
            }

            controlsInSpecificType.Clear();
        }

        protected bool InvokeRequired()
        {
            // True when the calling thread's dispatcher is not the one that owns this router,
            // which means the call has to be marshalled.
            return (Dispatcher != Dispatcher.CurrentDispatcher);
        }

        // This is a way to iterate only over controls that will consume messages of the specified type
        protected void SystemEventIterator<T>(AccessType t, IControlHandler<T> controlHandler) where T : class, IControl
        {
            // An event is delivered when its side matches the current access type. When the access
            // type is Both, both the Local and the Remote form of these events reach the
            // controls.
            if (t == smc.CurrentAccessType || smc.CurrentAccessType == AccessType.Both)
                IterateControls(controlHandler);
        }

        // This will iterate over all controls and invoke the specfied method of each
        protected void IterateControls<T>(IControlHandler<T> controlHandler) where T : class, IControl
        {
            // Without this check Controls could be null between Shutdown and Startup.
            if (!IsRunning)
                return;

            if (InvokeRequired())
            {
                // The calling thread blocks until the handler has run on the owner thread, and
                // then pauses 16 ms before returning.
                Dispatcher.Invoke(new IterateControlsHandler<T>(IterateControls), controlHandler);
                System.Threading.Thread.Sleep(16);
            }
            else
            {
                // The type filter picks only consumers of T. An exception in one control is logged
                // and the loop continues with the rest.
                foreach (T t in Controls.Where(control => control is T))
                {
                    try
                    {
                        controlHandler(t);
                    }
                    catch (Exception ex)
                    {
                        TraceQueue.Warn(this, ex, string.Format("Error in {0} for {1}: {2}", nameof(IControlHandler<T>), t, ex.Message));
                    }
                }
            }
        }

        void control_PropertyInfoClicked(object sender, InfoBase info)
        {
            string controlName = sender == null ? "<Null>" : sender.ToString();
            string infoType = info == null ? "<Null>" : info.GetType().ToString();
            TraceQueue.Trace(this, "Property Info Provided by {0}, Type: {1}", controlName, infoType);

            // The info goes to every IControlPropertyInfoConsumer, including the sender if it is
            // one.
            IterateControls((IControlPropertyInfoConsumer control) => control.UserPropertyInfoClicked(info));
        }

        void control_ScriptEdited(object sender, ScriptFile scriptFile)
        {
            // The script is saved through the client, and the returned revision is stored on the
            // object before broadcasting, so consumers see the new revision.
            scriptFile.Revision = smc.SetScript(smc.CurrentAccessType, scriptFile);
            IterateControls((IControlScriptConsumer control) => control.ScriptFileChangedHandler(scriptFile));
        }

        protected virtual string getComponentName(IControl component)
        {
            // WinForms controls are identified by their Name; any other control falls back to its
            // type name.
            if (component is System.Windows.Forms.Control)
            {
                System.Windows.Forms.Control c = (System.Windows.Forms.Control)component;
                return c.Name;
            }
            else
                return component.GetType().Name;
        }
    }
}

/*
 * Publishes one SystemMgr to its clients in two ways: as a .NET remoting object on a TCP channel,
 * and as a stream of UDP events, alerts and command replies. Startup first calls Shutdown and then
 * builds everything in order: the channel, the marshalled object, the command processor, the UDP
 * interface, and last the event subscriptions. Shutdown takes these down in roughly the reverse
 * order. Each event handler reads the UDP interface once and drops the event if it is null, so
 * events raised before Startup or after Shutdown go nowhere.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using FenvoRix;
using Vista.Diagnostics;
using Vista.QFT;
using Vista.SystemManager.FrontPanel;

namespace Vista.SystemManager
{
    /// <summary>
    /// Makes a system manager reachable by its clients: it publishes the SystemMgr object for
    /// .NET remoting on the marshalling port as "SystemMgr.tcp" (see RemotedSystemManager), and
    /// through its UDP interface it pings the clients, passes the manager's events and alerts on
    /// to them and answers string commands on the UDP control port.
    /// </summary>
    public class ServerRemotingInterface
    {
        public const string ObjectUri = "SystemMgr.tcp";

        /// <summary>
        /// The manager being published. It is the source of every event handled here and is fixed
        /// for this object's life.
        /// </summary>
        private readonly SystemMgr sys;
        /// <summary>
        /// Set by Startup and cleared by Shutdown. While it is non-null, the channel is registered
        /// with ChannelServices.
        /// </summary>
        private TcpChannel channel;
        /// <summary>
        /// Non-null only while sys is marshalled; Shutdown reads it to decide whether to
        /// disconnect.
        /// </summary>
        private ObjRef published;
        private StringCommandProcessor commandProcessor;

        public ServerRemotingInterface(SystemMgr sys)
        {
            this.sys = sys;
        }

        public ServerUDPInterface UDPInterface { get; private set; }

        public void Startup()
        {
            // Clears any earlier channel, publication and subscriptions, so Startup can be called
            // again without registering twice or doubling handlers.
            Shutdown();
            SystemConfigFile config = sys.ConfigFile;

            IDictionary properties = new Hashtable();
            properties["name"] = "SystemMgr";
            properties["port"] = config.MarshallingPort;
            // Address is this machine's network address (Post sets it); unset, every address listens.
            if (!string.IsNullOrEmpty(config.Address))
                properties["bindTo"] = config.Address;
            // Low is the stricter remoting filter level: the server will not deserialize delegates
            // or object references sent by a client. A client therefore cannot subscribe to sys's
            // events over remoting and gets them through UDP instead.
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
            // A single channel serves both roles: the client provider handles outgoing calls and
            // the server provider handles incoming ones.
            channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
            ChannelServices.RegisterChannel(channel, false);
            // The object is published under ObjectUri as the SystemMgr type, so a client's proxy
            // casts to SystemMgr.
            published = RemotingServices.Marshal(sys, ObjectUri, typeof(SystemMgr));

            commandProcessor = new StringCommandProcessor();
            commandProcessor.Startup(sys);
            // The delegate captures this local, not the field. It keeps the processor made by this
            // Startup, even after Shutdown nulls the field or a later Startup replaces it.
            StringCommandProcessor processor = commandProcessor;
            // Each UDP control command is handed to the processor, and the response string it
            // fills in is returned to the sender.
            UDPInterface = new ServerUDPInterface(delegate(string command)
            {
                string response;
                processor.ProcessCommand(command, out response);
                return response;
            });
            UDPInterface.Startup(0, sys.HardwareType, config.UdpEventPort, config.UdpControlPort, config.AllowEventMulticast);

            // Handlers are attached only after the UDP interface exists. Until this point, each
            // handler would just see a null interface and drop the event.
            TraceQueue.TracePosted += traceQueue_TracePosted;
            sys.DataObjectChanged += sys_DataObjectChanged;
            sys.DrawingDataChanged += sys_DrawingDataChanged;
            sys.FrontPanelChanged += sys_FrontPanelChanged;
            sys.ScriptRun += sys_ScriptRun;
            sys.ScriptModified += sys_ScriptModified;
            sys.FileChanged += sys_FileChanged;
            sys.EffectComplete += sys_EffectComplete;
            sys.AutoSyncComplete += sys_AutoSyncComplete;
            sys.InputConfigLoaded += sys_InputConfigLoaded;
            sys.OutputConfigLoaded += sys_OutputConfigLoaded;
            sys.StillLoaded += sys_StillLoaded;
            sys.PixelSpacesChanged += sys_PixelSpacesChanged;
            sys.SourceSelected += sys_SourceSelected;
            sys.UserDiagnosticDataRefreshed += sys_UserDiagnosticDataRefreshed;
        }

        public void Shutdown()
        {
            // Removing a handler that was never added does nothing, so Shutdown is safe before any
            // Startup and can be called twice.
            TraceQueue.TracePosted -= traceQueue_TracePosted;
            sys.DataObjectChanged -= sys_DataObjectChanged;
            sys.DrawingDataChanged -= sys_DrawingDataChanged;
            sys.FrontPanelChanged -= sys_FrontPanelChanged;
            sys.ScriptRun -= sys_ScriptRun;
            sys.ScriptModified -= sys_ScriptModified;
            sys.FileChanged -= sys_FileChanged;
            sys.EffectComplete -= sys_EffectComplete;
            sys.AutoSyncComplete -= sys_AutoSyncComplete;
            sys.InputConfigLoaded -= sys_InputConfigLoaded;
            sys.OutputConfigLoaded -= sys_OutputConfigLoaded;
            sys.StillLoaded -= sys_StillLoaded;
            sys.PixelSpacesChanged -= sys_PixelSpacesChanged;
            sys.SourceSelected -= sys_SourceSelected;
            sys.UserDiagnosticDataRefreshed -= sys_UserDiagnosticDataRefreshed;

            // The UDP interface is shut down and nulled before the remoting parts. Any handler
            // that still fires then finds null and sends nothing.
            if (UDPInterface != null)
            {
                UDPInterface.Shutdown();
                UDPInterface = null;
            }
            if (commandProcessor != null)
            {
                commandProcessor.Shutdown();
                commandProcessor = null;
            }
            if (published != null)
            {
                // Disconnect comes before the channel is unregistered, so the object's URI stops
                // resolving while the channel still exists.
                RemotingServices.Disconnect(sys);
                published = null;
            }
            if (channel != null)
            {
                ChannelServices.UnregisterChannel(channel);
                channel = null;
            }
        }

        /// <summary>
        /// Handlers copy this property into a local once. The null check and the send then use the
        /// same instance even if Shutdown nulls the property in between.
        /// </summary>
        private ServerUDPInterface udp
        {
            get { return UDPInterface; }
        }

        private void traceQueue_TracePosted(object sender, TracingEvent e)
        {
            ServerUDPInterface u = udp;
            if (u != null)
            {
                u.SendAlert(e);
            }
        }

        private void sys_DataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            ServerUDPInterface u = udp;
            // A null event argument is dropped instead of being sent.
            if (u != null && e != null)
            {
                u.SendDataObjectChanged(e.ChangeTypes, e.Version);
            }
        }

        private void sys_DrawingDataChanged(object sender, DrawingData e)
        {
            ServerUDPInterface u = udp;
            if (u != null)
            {
                // CompressNetworkData is read on every event, so a change to that setting applies
                // from the next drawing onward.
                u.SendDrawingData(e, sys.ConfigFile.CompressNetworkData);
            }
        }

        private void sys_FrontPanelChanged(object sender, FrontPanelPresentation display)
        {
            ServerUDPInterface u = udp;
            if (u != null)
            {
                u.SendFrontPanel(display);
            }
        }

        private void sys_ScriptRun(object sender, int scriptID, int cue, bool complete)
        {
            ServerUDPInterface u = udp;
            if (u != null)
            {
                u.SendScriptEvent(scriptID, cue, complete);
            }
        }

        private void sys_ScriptModified(object sender, int scriptID)
        {
            sendEvent(ServerEventTypes.ScriptModified, scriptID);
        }

        private void sys_FileChanged(object sender, FileChangedArgs e)
        {
            ServerUDPInterface u = udp;
            if (u != null)
            {
                u.SendFileChanged(e);
            }
        }

        private void sys_EffectComplete(object sender, EventArgs e)
        {
            sendEvent(ServerEventTypes.EffectComplete, layerOf(sender));
        }

        private void sys_AutoSyncComplete(object sender, EventArgs e)
        {
            sendEvent(ServerEventTypes.AutoSyncComplete, layerOf(sender));
        }

        private void sys_InputConfigLoaded(object sender, EventArgs e)
        {
            sendEvent(ServerEventTypes.InputConfigLoaded, layerOf(sender));
        }

        private void sys_OutputConfigLoaded(object sender, EventArgs e)
        {
            OutputBase output = sender as OutputBase;
            // Output events carry the output's ID. Any sender that is not an OutputBase sends 0.
            sendEvent(ServerEventTypes.OutputConfigLoaded, output == null ? 0 : output.ID);
        }

        private void sys_StillLoaded(object sender, EventArgs e)
        {
            sendEvent(ServerEventTypes.StillLoaded, layerOf(sender));
        }

        private void sys_PixelSpacesChanged(object sender, EventArgs e)
        {
            // Pixel space changes name no layer, so the data is always 0.
            sendEvent(ServerEventTypes.PixelSpacesChanged, 0);
        }

        private void sys_SourceSelected(object sender, EventArgs e)
        {
            sendEvent(ServerEventTypes.SourceSelected, layerOf(sender));
        }

        private void sys_UserDiagnosticDataRefreshed(object sender, EventArgs e)
        {
            sendEvent(ServerEventTypes.UserDiagnosticsRefreshed, 0);
        }

        /// <summary>
        /// Gives the LayerID of a LayerBase sender, or 0 for any other or null sender.
        /// </summary>
        private static int layerOf(object sender)
        {
            LayerBase layer = sender as LayerBase;
            return layer == null ? 0 : layer.LayerID;
        }

        private void sendEvent(ServerEventTypes type, int data)
        {
            ServerUDPInterface u = udp;
            if (u != null)
            {
                // The data is narrowed to 16 bits, so only IDs from 0 to 65535 arrive as sent;
                // 65537, for example, is sent as 1.
                u.SendEvent(type, (ushort)data);
            }
        }
    }
}

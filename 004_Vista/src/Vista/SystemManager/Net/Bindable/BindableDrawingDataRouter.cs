using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using FenvoRix;
using FenvoRix.Bindable;
using Vista.Extensions;
using Vista.Peripherals.Routers;
using Vista.Peripherals.Routers.Bindable;

namespace Vista.SystemManager.Net.Bindable
{
   /// <summary>
   /// Wraps a DrawingDataRouter so the user interface can bind to it. Every property setter writes
   /// through to BaseObject and raises PropertyChanged only when the value actually differs, so
   /// assigning an unchanged value produces no notification.
   /// </summary>
   public class BindableDrawingDataRouter : BindingWrapper <DrawingDataRouter>
    {
        /// <summary>
        /// Unlike the other properties, this collection is held by the wrapper rather than read
        /// from BaseObject, so replacing it does not change the router's own patch data.
        /// </summary>
        public ObservableCollection<BindableRouterPatch> Patch
        {
            get
            {
                return patch;
            }
            set
            {
                // This is a reference comparison, so assigning a different collection with the
                // same contents still raises a notification.
                if (patch != value)
                {
                    patch = value;
                    OnPropertyChanged("Patch");
                }
            }
        }
        /// <summary>
        /// Static, so a single value is shared by every instance of this wrapper.
        /// </summary>
        static ListItemIDHandler<RouterPatch> gs;
        /// <summary>
        /// Patch information.
        /// </summary>
        ObservableCollection<BindableRouterPatch> patch =
            new ObservableCollection<BindableRouterPatch>();
        /// <summary>
        /// Crosspoints represent limitations within a routing matrix, any connection containing
        /// a values contained within the crosspoints list is permissable, routers that do not keep crosspoints
        /// may return null from this property.
        /// </summary>
        public List<int> Crosspoints
        {
            get
            {
                return BaseObject.Crosspoints;
            }
            set
            {
                // Lists are compared by reference, so changing items inside the current list does
                // not raise a notification here.
                if (BaseObject.Crosspoints != value)
                {
                    BaseObject.Crosspoints = value;
                    OnPropertyChanged("Crosspoints");
                }
            }
        }

        /// <summary>
        /// Gets/Sets the video output style used in routing.
        /// </summary>
        [Category("General")]
        [DataMemberAttribute()]
        public InputConnector ConnectorType
        {
            get
            {
                return BaseObject.ConnectorType;
            }
            set
            {
                if (BaseObject.ConnectorType != value)
                {
                    BaseObject.ConnectorType = value;
                    OnPropertyChanged("ConnectorType");
                }
            }
        }

        /// <summary>
        /// The Level that can be routed.
        /// </summary>
        [DataMemberAttribute()]
        [Category("General")]
        public int ControlLevel
        {
            get
            {
                return BaseObject.ControlLevel;
            }
            set
            {
                if (BaseObject.ControlLevel != value)
                {
                    BaseObject.ControlLevel = value;
                    OnPropertyChanged("ControlLevel");
                }
            }
        }

        /// <summary>
        /// Unique ID of the router.
        /// </summary>
        [Category("General")]
        [DataMemberAttribute()]
        public int ID
        {
            get
            {
                return BaseObject.ID;
            }
            set
            {
                if (BaseObject.ID != value)
                {
                    BaseObject.ID = value;
                    OnPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// Name of the router.
        /// </summary>
        [Category("General")]
        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return BaseObject.Name;
            }
            set
            {
                if (BaseObject.Name != value)
                {
                    BaseObject.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Total number of inputs to the Router.
        /// </summary>
        [Category("General")]
        [DataMemberAttribute()]
        public int Inputs
        {
            get
            {
                return BaseObject.Inputs;
            }
            set
            {
                if (BaseObject.Inputs != value)
                {
                    BaseObject.Inputs = value;
                    OnPropertyChanged("Inputs");
                }
            }
        }

        /// <summary>
        /// Total number of outputs of the Router.
        /// </summary>
        [Category("General")]
        [DataMemberAttribute()]
        public int Outputs
        {
            get
            {
                return BaseObject.Outputs;
            }
            set
            {
                if (BaseObject.Outputs != value)
                {
                    BaseObject.Outputs = value;
                    OnPropertyChanged("Outputs");
                }
            }
        }

        /// <summary>
        /// TCP/IP port for IP routers.
        /// </summary>
        [DataMemberAttribute()]
        [Category("General")]
        public int Port
        {
            get
            {
                return BaseObject.Port;
            }
            set
            {
                if (BaseObject.Port != value)
                {
                    BaseObject.Port = value;
                    OnPropertyChanged("Port");
                }
            }
        }

        /// <summary>
        /// Type string identifier for this router.
        /// </summary>
        [DataMemberAttribute()]
        [Category("General")]
        public string RouterType
        {
            get
            {
                return BaseObject.RouterType;
            }
            set
            {
                if (BaseObject.RouterType != value)
                {
                    BaseObject.RouterType = value;
                    OnPropertyChanged("RouterType");
                }
            }
        }

        /// <summary>
        /// True if this router is connected by serial means.
        /// </summary>
        [DataMemberAttribute()]
        [Category("General")]
        public bool SerialRouter
        {
            get
            {
                return BaseObject.SerialRouter;
            }
            set
            {
                if (BaseObject.SerialRouter != value)
                {
                    BaseObject.SerialRouter = value;
                    OnPropertyChanged("SerialRouter");
                }
            }
        }

        /// <summary>
        /// Transport layer string used by this router.
        /// </summary>
        [DataMemberAttribute()]
        [Category("General")]
        public string TransportType
        {
            get
            {
                return BaseObject.TransportType;
            }
            set
            {
                if (BaseObject.TransportType != value)
                {
                    BaseObject.TransportType = value;
                    OnPropertyChanged("TransportType");
                }
            }
        }

        /// <summary>
        /// True if the router supports levels.
        /// </summary>
        [DataMemberAttribute()]
        [Category("General")]
        public bool LevelControlledRouter
        {
            get
            {
                return BaseObject.LevelControlledRouter;
            }
            set
            {
                if (BaseObject.LevelControlledRouter != value)
                {
                    BaseObject.LevelControlledRouter = value;
                    OnPropertyChanged("LevelControlledRouter");
                }
            }
        }

        /// <summary>
        /// If the router supports levels, this field represents the number of levels that is supports.
        /// </summary>
        [DataMemberAttribute()]
        [Category("General")]
        public int LevelCount
        {
            get
            {
                return BaseObject.LevelCount;
            }
            set
            {
                if (BaseObject.LevelCount != value)
                {
                    BaseObject.LevelCount = value;
                    OnPropertyChanged("LevelCount");
                }
            }
        }

        /// <summary>
        /// True if the router is stackable.
        /// </summary>
        [DataMemberAttribute()]
        [Category("General")]
        public bool Stackable
        {
            get
            {
                return BaseObject.Stackable;
            }
            set
            {
                if (BaseObject.Stackable != value)
                {
                    BaseObject.Stackable = value;
                    OnPropertyChanged("Stackable");
                }
            }
        }

        /// <summary>
        /// IP Address of the router.
        /// </summary>
        [DataMemberAttribute()]
        [Category("General")]
        public string IPAddress
        {
            get
            {
                return BaseObject.IPAddress;
            }
            set
            {
                if (BaseObject.IPAddress != value)
                {
                    BaseObject.IPAddress = value;
                    OnPropertyChanged("IPAddress");
                }
            }
        }
       
        /// <summary>
        /// True if this is an IP router.
        /// </summary>
        [DataMemberAttribute()]
        [Category("General")]
        public bool IPRouter
        {
            get
            {
                return BaseObject.IPRouter;
            }
            set
            {
                if (BaseObject.IPRouter != value)
                {
                    BaseObject.IPRouter = value;
                    OnPropertyChanged("IPRouter");
                }
            }
        }

        /// <summary>
        /// Each assignment below goes through its property setter, so only the fields that actually
        /// change raise PropertyChanged. Fields whose value is already the same stay silent.
        /// </summary>
        public override void CopyFrom(DrawingDataRouter copyFrom)
        {
            // Copy over all the proper fields.
            ConnectorType = copyFrom.ConnectorType;      
            // The copy order follows the property declarations. No setter reads another property,
            // so reordering these lines does not change the result.
            ControlLevel = copyFrom.ControlLevel;
            ID = copyFrom.ID;
            Name = copyFrom.Name;
            Inputs = copyFrom.Inputs;
            Outputs = copyFrom.Outputs;
            Port = copyFrom.Port;
            RouterType = copyFrom.RouterType;
            SerialRouter = copyFrom.SerialRouter;
            TransportType = copyFrom.TransportType;
            LevelControlledRouter = copyFrom.LevelControlledRouter;
            LevelCount = copyFrom.LevelCount;
            Stackable = copyFrom.Stackable;
            IPAddress = copyFrom.IPAddress;
            // Patch and Crosspoints are not assigned here. They are merged into the existing lists
            // below, so that bound views keep the same collection instances.
            IPRouter = copyFrom.IPRouter;


            // Update the patch list use our handler that indexs via the GetKey.
            this.updateList(copyFrom.Patch.Values,patch, patchItem=>patchItem.RouterOutput);
            // Update crosspoints.
            Crosspoints.UpdateList(copyFrom.Crosspoints);
        }

        /// <summary>
        /// Brings the bound patch list in line with the router's patches, matching entries by the
        /// ID the finder gives: existing wrappers are updated in place, new patches get a wrapper
        /// and wrappers of patches that are gone are removed.
        /// </summary>
        private void updateList(IList<RouterPatch> source, ObservableCollection<BindableRouterPatch> target,
            ListItemIDHandler<RouterPatch> idFinder)
        {
            target.UpdateList<BindableRouterPatch, RouterPatch>(source,
                item => idFinder(item.BaseObject), idFinder,
                (sourceItem, targetItem) => targetItem.CopyFrom(sourceItem));
        }

    }
}

/*
 * Wraps a server entry for data binding. Each property reads and writes straight through to the
 * wrapped BaseObject and raises a change notification only when the new value differs, so bound
 * views refresh without redundant events. The DataMember and General category attributes mark the
 * properties for serialization and for grouping in a property grid. ToString renders the address
 * and three of the version numbers for display.
 */
using Vista.SystemManager.Net;

using System.Runtime.Serialization;
using System.ComponentModel;

namespace FenvoRix.Bindable {
    /// <summary>
    /// Bindable wrapper for a server
    /// </summary>
    public class BindableServerEntry : BindingWrapper<ServerEntry> {

        #region Constructors

        /// <summary>
        /// Copy constructor
        /// </summary>
        public BindableServerEntry(BindableServerEntry copyFrom) :
            base(copyFrom) { }

        /// <summary>
        /// Base constructor
        /// </summary>
        public BindableServerEntry() { }

        /// <summary>
        /// Constructs a Bindable Server entry
        /// </summary>
        /// <param name="copyFrom"></param>
        public BindableServerEntry(ServerEntry copyFrom) {
            // Takes its values from the given plain entry through the base wrapper's CopyFrom.
            CopyFrom(copyFrom);
        }
        #endregion

        #region Methods

        public override string ToString() {
            return string.Format("{0} - {1}.{2}.{3}", 
                Address, MajorVersion, MinorVersion, BuildVersion);
        }

        #endregion

        #region Properties

        [DataMember, Category("General")]
        public int MajorVersion {
            get {
                return BaseObject.MajorVersion;
            }
            set {
                // The equality check keeps OnPropertyChanged from firing when a binding writes
                // back the same value; every property below follows the same pattern.
                if (BaseObject.MajorVersion != value) {
                    BaseObject.MajorVersion = value;
                    OnPropertyChanged("MajorVersion");
                }
            }
        }

        [DataMember, Category("General")]
        public int MinorVersion {
            get {
                return BaseObject.MinorVersion;
            }
            set {
                if (BaseObject.MinorVersion != value) {
                    BaseObject.MinorVersion = value;
                    OnPropertyChanged("MinorVersion");
                }
            }
        }

        [DataMember, Category("General")]
        public int BuildVersion {
            get {
                return BaseObject.BuildVersion;
            }
            set {
                if (BaseObject.BuildVersion != value) {
                    BaseObject.BuildVersion = value;
                    OnPropertyChanged("BuildVersion");
                }
            }
        }

        [DataMember, Category("General")]
        public int FrameID {
            get {
                return BaseObject.FrameID;
            }
            set {
                if (BaseObject.FrameID != value) {
                    BaseObject.FrameID = value;
                    OnPropertyChanged("FrameID");
                }
            }
        }

        [DataMember, Category("General")]
        public string Address {
            get {
                return BaseObject.Address;
            }
            set {
                // String != compares content, so assigning an equal string raises no event, while
                // a change to or from null does.
                if (BaseObject.Address != value) {
                    BaseObject.Address = value;
                    OnPropertyChanged("Address");
                }
            }
        }
        #endregion
    }
}

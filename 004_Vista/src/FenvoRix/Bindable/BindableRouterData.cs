/*
 * Wraps a RouterData instance as BaseObject so its fields can be bound and edited, for example in
 * a property grid where the Category attributes group them under General or Advanced. Each
 * property reads straight from the wrapped router, and each setter writes through to it and then
 * raises a change notification named after the property. Every accessor dereferences BaseObject,
 * so a router must be in place before any property is used.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using Vista.Peripherals.Routers;

namespace FenvoRix.Bindable
{
    public class BindableRouterData : BindingWrapper<RouterData>
    {
        #region Properties
        /// <summary>
        /// DataMember marks the property for data-contract serialization; the value itself lives in
        /// the wrapped RouterData, not in this wrapper.
        /// </summary>
        [DataMember]
        [Category("Advanced")]
        public string TransportType
        {
            get { return this.BaseObject.TransportType; }
            set
            {
                // The comparison keeps repeated assignments of the same value silent: setting
                // TransportType to its current string writes nothing and raises no notification,
                // so bound views refresh only on real changes. The other setters follow the same
                // compare, write, notify order.
                if (this.BaseObject.TransportType != value)
                {
                    this.BaseObject.TransportType = value;
                    this.OnPropertyChanged("TransportType");
                }
            }
        }

        [DataMember]
        [Category("General")]
        public string Name
        {
            get { return this.BaseObject.Name; }
            set
            {
                if (this.BaseObject.Name != value)
                {
                    this.BaseObject.Name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        [DataMember]
        [Category("General")]
        public int Outputs
        {
            get { return this.BaseObject.Outputs; }
            set
            {
                if (this.BaseObject.Outputs != value)
                {
                    this.BaseObject.Outputs = value;
                    this.OnPropertyChanged("Outputs");
                }
            }
        }

        [DataMember]
        [Category("General")]
        public int Inputs
        {
            get { return this.BaseObject.Inputs; }
            set
            {
                if (this.BaseObject.Inputs != value)
                {
                    this.BaseObject.Inputs = value;
                    this.OnPropertyChanged("Inputs");
                }
            }
        }

        [DataMember]
        [Category("General")]
        public int ID
        {
            get { return this.BaseObject.ID; }
            set
            {
                if (this.BaseObject.ID != value)
                {
                    this.BaseObject.ID = value;
                    this.OnPropertyChanged("ID");
                }
            }
        }

        [DataMember]
        [Category("General")]
        public string RouterType
        {
            get { return this.BaseObject.RouterType; }
            set
            {
                if (this.BaseObject.RouterType != value)
                {
                    this.BaseObject.RouterType = value;
                    this.OnPropertyChanged("RouterType");
                }
            }
        }

        [DataMember]
        [Category("General")]
        public InputConnector ConnectorType
        {
            get { return this.BaseObject.ConnectorType; }
            set
            {
                if (this.BaseObject.ConnectorType != value)
                {
                    this.BaseObject.ConnectorType = value;
                    this.OnPropertyChanged("ConnectorType");
                }
            }
        }

        [DataMember]
        [Category("General")]
        public int Port
        {
            get { return this.BaseObject.Port; }
            set
            {
                if (this.BaseObject.Port != value)
                {
                    this.BaseObject.Port = value;
                    this.OnPropertyChanged("Port");
                }
            }
        }
        #endregion

        #region CTOR
        public BindableRouterData() : base() { }

        public BindableRouterData(RouterData router)
            : base()
        {
            // Stores the given router as the object that every property reads and writes.
            this.BaseObject = router;
        }

        /// <summary>
        /// Copying is left entirely to the base class constructor.
        /// </summary>
        public BindableRouterData(BindableRouterData copyFrom)
            : base(copyFrom)
        {
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            // A null or empty name shows as "Untitled", so ID 3 with no name gives "3: Untitled"
            // and ID 3 named Main gives "3: Main".
            string itemName = string.IsNullOrEmpty(this.Name) ? "Untitled" : this.Name;

            return string.Format("{0}: {1}", this.ID, itemName);
        }
        #endregion
    }
}

/*
 * Wraps a router patch for data binding. The downstream router ID, downstream router input and
 * router output read and write through the wrapped BaseObject and raise a change notification only
 * when a value differs. CopyFrom pulls all three values from a plain patch through these same
 * setters.
 */
using FenvoRix.Bindable;
using Vista.Runtime.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Vista.Peripherals.Routers.Bindable
{
    public class BindableRouterPatch : BindingWrapper<RouterPatch>
    {
        #region Properties

        [Category("General"), DataMember]
        public int DownstreamRouterID
        {
            get
            {
                return BaseObject.DownstreamRouterID;
            }
            set
            {
                // Skipping equal values keeps bound views from receiving redundant change events.
                if (BaseObject.DownstreamRouterID != value)
                {
                    BaseObject.DownstreamRouterID = value;
                    OnPropertyChanged("DownstreamRouterID");
                }
            }
        }

        [Category("General"), DataMember]
        public int DownstreamRouterInput
        {
            get
            {
                return BaseObject.DownstreamRouterInput;
            }
            set
            {
                if (BaseObject.DownstreamRouterInput != value)
                {
                    BaseObject.DownstreamRouterInput = value;
                    OnPropertyChanged("DownstreamRouterInput");
                }
            }
        }


        [Category("General"), DataMember]
        public int RouterOutput
        {
            get
            {
                return BaseObject.RouterOutput;
            }
            set
            {
                if (BaseObject.RouterOutput != value)
                {
                    BaseObject.RouterOutput = value;
                    OnPropertyChanged("RouterOutput");
                }
            }
        }

        #endregion

        #region BindingWrapper<RouterPatch> members

        public override void CopyFrom(RouterPatch copyFrom)
        {
            // Assigning through the properties rather than directly to BaseObject makes each
            // changed value raise its own notification; a null argument throws here.
            this.DownstreamRouterID = copyFrom.DownstreamRouterID;
            this.DownstreamRouterInput = copyFrom.DownstreamRouterInput;
            this.RouterOutput = copyFrom.RouterOutput;
        }

        #endregion
    }
}

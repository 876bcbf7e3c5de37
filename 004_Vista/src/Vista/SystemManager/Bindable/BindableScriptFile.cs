/*
 * Wraps a ScriptFile for data binding, mirroring its scalar properties and keeping a parallel
 * observable list of element wrappers. CopyFrom takes new values from a ScriptFile and resizes the
 * wrapper list to match its element count. It then copies each element by index, so existing
 * wrapper instances stay in place for bound views. Each property setter writes through to the
 * wrapped object and raises PropertyChanged only when the value differs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using FenvoRix.Bindable;

namespace Vista.SystemManager.Bindable
{
    public class BindableScriptFile : BindingWrapper<ScriptFile>
    {
        /// <summary>
        /// Kept in step with BaseObject's Elements by CopyFrom; the wrapper at index i wraps the
        /// element at index i there.
        /// </summary>
        private ObservableCollection<BindableElement> elements = new ObservableCollection<BindableElement>();

        public BindableScriptFile() { }
        public BindableScriptFile(ScriptFile copyFrom) { CopyFrom(copyFrom); }
        public BindableScriptFile(BindableScriptFile copyFrom) { CopyFrom(copyFrom); }
        public override void CopyFrom(ScriptFile copyFrom)
        {
            // Evaluated before the copy overwrites BaseObject's values. BaseObject must already be
            // non-null, because its Equals and CopyFrom are called directly.
            bool isDifferent = !this.BaseObject.Equals(copyFrom);
            this.BaseObject.CopyFrom(copyFrom);
            // Trims from the end or appends fresh wrappers. With 5 wrappers against 3 elements,
            // the last two are removed and the loop then refreshes indexes 0 to 2.
            if (elements.Count != copyFrom.Elements.Count)
            {
                while (elements.Count > copyFrom.Elements.Count)
                    elements.RemoveAt(elements.Count - 1);
                while (elements.Count < copyFrom.Elements.Count)
                    elements.Add(new BindableElement());
            }
            for (int i = 0; i < elements.Count; i++)
                elements[i].CopyFrom((ElementBase)copyFrom.Elements.GetByIndex(i));
            // An empty property name tells listeners that every property may have changed.
            if (isDifferent)
                OnPropertyChanged(string.Empty);
        }
        public int ID
        {
            get { return this.BaseObject.ID; }
            set {
                if (this.BaseObject.ID != value)
                {
                    this.BaseObject.ID = value;
                    OnPropertyChanged("ID");
                }
            }
        }
        public int ClockSourceID
        {
            get { return this.BaseObject.ClockSourceID; }
            set {
                if (BaseObject.ClockSourceID != value)
                {
                    BaseObject.ClockSourceID = value;
                    OnPropertyChanged("ClockSourceID");
                }
            }
        }
        public bool Absolute
        {
            get { return BaseObject.Absolute; }
            set {
                if (BaseObject.Absolute != value)
                {
                    BaseObject.Absolute = value;
                    OnPropertyChanged("Absolute");
                }
            }
        }
        public long FrameCountDown
        {
            get { return BaseObject.FrameCountDown; }
            set {
                if (BaseObject.FrameCountDown != value)
                {
                    BaseObject.FrameCountDown = value;
                    OnPropertyChanged("FrameCountDown");
                }
            }
        }
        public string Name
        {
            get { return BaseObject.Name; }
            set {
                if (BaseObject.Name != value)
                {
                    BaseObject.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        public int Revision
        {
            get { return BaseObject.Revision; }
            set {
                if (BaseObject.Revision != value)
                {
                    BaseObject.Revision = value;
                    OnPropertyChanged("Revision");
                }
            }
        }
        public ObservableCollection<BindableElement> Elements
        {
            get { return elements; }
            set {
                // Compared by reference. Assigning another collection replaces the list without
                // copying it, and later CopyFrom calls resize that new collection.
                if (elements != value)
                {
                    elements = value;
                    OnPropertyChanged("Elements");
                }
            }
        }
    }
}

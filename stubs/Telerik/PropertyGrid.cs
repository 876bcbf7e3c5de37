// Stand-in for the Telerik controls, written from this project's calls.
// RadPropertyGrid: a Windows Forms PropertyGrid that shows only the items left visible, and
// RadPropertyStore, a list of named values the grid edits as if they were properties.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class PropertyGridItem
    {
        internal PropertyGridItem(PropertyDescriptor descriptor, object owner)
        {
            Descriptor = descriptor;
            Owner = owner;
            var value = descriptor.GetValue(owner);
            if (value != null && descriptor.Converter.GetPropertiesSupported())
                foreach (PropertyDescriptor sub in descriptor.Converter.GetProperties(value) ?? new PropertyDescriptorCollection(null))
                    GridItems.Add(new PropertyGridItem(sub, value));
        }
        internal PropertyDescriptor Descriptor { get; }
        internal IValueEditor Editor { get; set; }
        internal object Owner { get; }
        public string Name => Descriptor.Name;
        /// <summary>
        /// In this stub Visible is read only when the base grid asks for its properties, so a
        /// change shows only when the grid next reads them; Telerik's grid hides or shows the item
        /// at once.
        /// </summary>
        public bool Visible { get; set; } = true;
        public List<PropertyGridItem> GridItems { get; } = new List<PropertyGridItem>();
    }

    public class PropertyGridItemValueChangedEventArgs : EventArgs
    {
        internal PropertyGridItemValueChangedEventArgs() { }
    }
    public delegate void PropertyGridItemValueChangedEventHandler(object sender, PropertyGridItemValueChangedEventArgs e);

    public class CreatePropertyGridItemElementEventArgs : EventArgs
    {
        internal CreatePropertyGridItemElementEventArgs(PropertyGridItem item) { Item = item; }
        public PropertyGridItem Item { get; }
    }
    public delegate void CreatePropertyGridItemElementEventHandler(object sender, CreatePropertyGridItemElementEventArgs e);

    public class PropertyGridValueButtonElement : LightVisualElement { }
    public class PropertyGridTextElement : LightVisualElement
    {
        public PropertyGridValueButtonElement PropertyValueButton { get; } = new PropertyGridValueButtonElement();
    }
    public class PropertyGridItemElement : LightVisualElement
    {
        public PropertyGridTextElement TextElement { get; } = new PropertyGridTextElement();
        public bool IsModified { get; set; }
        public PropertyGridItem Data { get; internal set; }
    }

    public class PropertyGridItemFormattingEventArgs : EventArgs
    {
        internal PropertyGridItemFormattingEventArgs(PropertyGridItemElement element) { VisualElement = element; }
        public PropertyGridItemElement VisualElement { get; }
    }
    public delegate void PropertyGridItemFormattingEventHandler(object sender, PropertyGridItemFormattingEventArgs e);

    public class PropertyGridEditorRequiredEventArgs : EventArgs
    {
        internal PropertyGridEditorRequiredEventArgs(PropertyGridItem item) { Item = item; }
        public PropertyGridItem Item { get; }
        /// <summary>An editor set here replaces the default one; a drop-down list offers its items as the values.</summary>
        public IValueEditor Editor { get; set; }
    }

    /// <summary>A drop-down list of the values an item may take.</summary>
    public class PropertyGridDropDownListEditor : IValueEditor
    {
        public List<object> Items { get; } = new List<object>();
        public object Value { get; set; }
    }
    public delegate void PropertyGridEditorRequiredEventHandler(object sender, PropertyGridEditorRequiredEventArgs e);

    public class RadPropertyGrid : PropertyGrid, ISupportInitialize
    {
        private object selected;

        public RadPropertyGrid() { RootElement = new RootRadElement(this); }
        public RootRadElement RootElement { get; }
        public virtual string ThemeName { get; set; }
        /// <summary>
        /// Stored but never read in this stub, so items keep the base grid's own order; Telerik's
        /// grid sorts its items by this value.
        /// </summary>
        public SortOrder SortOrder { get; set; }

        public new event PropertyGridItemValueChangedEventHandler PropertyValueChanged;
        public event CreatePropertyGridItemElementEventHandler CreateItemElement;
        public event PropertyGridItemFormattingEventHandler ItemFormatting;
        /// <summary>Raised when an item is selected, before the user can edit it.</summary>
        public event PropertyGridEditorRequiredEventHandler EditorRequired;

        protected override void OnSelectedGridItemChanged(SelectedGridItemChangedEventArgs e)
        {
            base.OnSelectedGridItemChanged(e);
            if (e.NewSelection?.PropertyDescriptor is Filtered f)
            {
                var args = new PropertyGridEditorRequiredEventArgs(f.Item);
                EditorRequired?.Invoke(this, args);
                f.Item.Editor = args.Editor;
            }
        }

        /// <summary>
        /// The object edited. Each of its properties becomes an item that the CreateItemElement and
        /// ItemFormatting handlers see; items they hide are left out of the grid.
        /// </summary>
        public new object SelectedObject
        {
            get => selected;
            set
            {
                selected = value;
                if (value == null) { base.SelectedObject = null; return; }
                var items = TypeDescriptor.GetProperties(value).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable)
                                          .Select(p => new PropertyGridItem(p, value)).ToList();
                // In this stub CreateItemElement and ItemFormatting fire once for each top-level
                // item, only when SelectedObject is set, and the element built is then dropped, so
                // anything a handler sets on it is never drawn; Telerik raises them for the
                // elements it shows, again as they refresh, and draws what handlers set.
                foreach (var item in items)
                {
                    CreateItemElement?.Invoke(this, new CreatePropertyGridItemElementEventArgs(item));
                    var element = new PropertyGridItemElement { Data = item, IsModified = item.Descriptor.ShouldSerializeValue(value) };
                    ItemFormatting?.Invoke(this, new PropertyGridItemFormattingEventArgs(element));
                }
                base.SelectedObject = new Shown(value, items);
            }
        }

        protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
        {
            base.OnPropertyValueChanged(e);
            // In this stub the arguments carry no item, unlike Telerik's, which name the item
            // whose value changed.
            PropertyValueChanged?.Invoke(this, new PropertyGridItemValueChangedEventArgs());
        }

        /// <summary>What the base grid shows: the object's visible properties, sub-properties filtered alike.</summary>
        private sealed class Shown : CustomTypeDescriptor
        {
            private readonly object target;
            private readonly List<PropertyGridItem> items;
            public Shown(object target, List<PropertyGridItem> items) : base(TypeDescriptor.GetProvider(target).GetTypeDescriptor(target)) { this.target = target; this.items = items; }
            public override PropertyDescriptorCollection GetProperties() => GetProperties(null);
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) =>
                new PropertyDescriptorCollection(items.Where(i => i.Visible).Select(i => (PropertyDescriptor)new Filtered(i)).ToArray());
            /// <summary>The grid writes through this wrapper, whose properties write to the target.</summary>
            public override object GetPropertyOwner(PropertyDescriptor pd) => this;
            public override string ToString() => target.ToString();
        }

        private sealed class Filtered : PropertyDescriptor
        {
            private readonly PropertyGridItem item;
            public Filtered(PropertyGridItem item) : base(item.Descriptor) { this.item = item; }
            internal PropertyGridItem Item => item;
            public override Type ComponentType => item.Descriptor.ComponentType;
            public override bool IsReadOnly => item.Descriptor.IsReadOnly;
            public override Type PropertyType => item.Descriptor.PropertyType;
            public override bool CanResetValue(object component) => item.Descriptor.CanResetValue(item.Owner);
            public override object GetValue(object component) => item.Descriptor.GetValue(item.Owner);
            public override void ResetValue(object component) => item.Descriptor.ResetValue(item.Owner);
            public override void SetValue(object component, object value) => item.Descriptor.SetValue(item.Owner, value);
            public override bool ShouldSerializeValue(object component) => item.Descriptor.ShouldSerializeValue(item.Owner);
            public override TypeConverter Converter => item.GridItems.Count > 0 ? new SubConverter(item) : (TypeConverter)new ListConverter(item);
        }

        private sealed class SubConverter : ExpandableObjectConverter
        {
            private readonly PropertyGridItem item;
            public SubConverter(PropertyGridItem item) { this.item = item; }
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) =>
                new PropertyDescriptorCollection(item.GridItems.Where(i => i.Visible).Select(i => (PropertyDescriptor)new Filtered(i)).ToArray());
            public override bool CanConvertTo(ITypeDescriptorContext c, Type t) => item.Descriptor.Converter.CanConvertTo(c, t);
            public override object ConvertTo(ITypeDescriptorContext c, System.Globalization.CultureInfo culture, object v, Type t) => item.Descriptor.Converter.ConvertTo(c, culture, v, t);
            public override bool CanConvertFrom(ITypeDescriptorContext c, Type t) => item.Descriptor.Converter.CanConvertFrom(c, t);
            public override object ConvertFrom(ITypeDescriptorContext c, System.Globalization.CultureInfo culture, object v) => item.Descriptor.Converter.ConvertFrom(c, culture, v);
        }

        /// <summary>
        /// The item's own converter; once EditorRequired has given the item a drop-down list, its
        /// items are offered as the standard values. The grid may keep a converter, so the editor
        /// is looked up on each call.
        /// </summary>
        private sealed class ListConverter : TypeConverter
        {
            private readonly PropertyGridItem item;
            public ListConverter(PropertyGridItem item) { this.item = item; }
            private TypeConverter inner => item.Descriptor.Converter;
            private PropertyGridDropDownListEditor list => item.Editor as PropertyGridDropDownListEditor;
            public override bool GetStandardValuesSupported(ITypeDescriptorContext c) => list != null || inner.GetStandardValuesSupported(c);
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext c) => list == null && inner.GetStandardValuesExclusive(c);
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext c) => list != null ? new StandardValuesCollection(list.Items) : inner.GetStandardValues(c);
            public override bool CanConvertFrom(ITypeDescriptorContext c, Type t) => inner.CanConvertFrom(c, t);
            public override object ConvertFrom(ITypeDescriptorContext c, System.Globalization.CultureInfo culture, object v) => inner.ConvertFrom(c, culture, v);
            public override bool CanConvertTo(ITypeDescriptorContext c, Type t) => inner.CanConvertTo(c, t);
            public override object ConvertTo(ITypeDescriptorContext c, System.Globalization.CultureInfo culture, object v, Type t) => inner.ConvertTo(c, culture, v, t);
            public override bool GetPropertiesSupported(ITypeDescriptorContext c) => inner.GetPropertiesSupported(c);
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext c, object value, Attribute[] attributes) => inner.GetProperties(c, value, attributes);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PropertyStoreItem : INotifyPropertyChanged
    {
        private object value;
        public PropertyStoreItem(Type propertyType, string propertyName, object value) { PropertyType = propertyType; PropertyName = propertyName; this.value = value; }
        internal Type PropertyType { get; }
        public string PropertyName { get; }
        public object Value
        {
            get => value;
            set { this.value = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value))); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>A set of named values shown by the property grid as properties.</summary>
    [TypeDescriptionProvider(typeof(StoreDescriptionProvider))]
    public class RadPropertyStore : Collection<PropertyStoreItem>
    {
        public void AddRange(IEnumerable<PropertyStoreItem> items) { foreach (var i in items) Add(i); }

        private sealed class StoreDescriptionProvider : TypeDescriptionProvider
        {
            public StoreDescriptionProvider() : base(TypeDescriptor.GetProvider(typeof(object))) { }
            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance) =>
                instance is RadPropertyStore store ? new StoreDescriptor(store) : base.GetTypeDescriptor(objectType, instance);
        }

        private sealed class StoreDescriptor : CustomTypeDescriptor
        {
            private readonly RadPropertyStore store;
            public StoreDescriptor(RadPropertyStore store) { this.store = store; }
            public override PropertyDescriptorCollection GetProperties() => GetProperties(null);
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) =>
                new PropertyDescriptorCollection(store.Select(i => (PropertyDescriptor)new ItemDescriptor(i)).ToArray());
            public override object GetPropertyOwner(PropertyDescriptor pd) => store;
        }

        private sealed class ItemDescriptor : PropertyDescriptor
        {
            private readonly PropertyStoreItem item;
            public ItemDescriptor(PropertyStoreItem item) : base(item.PropertyName, null) { this.item = item; }
            public override Type ComponentType => typeof(RadPropertyStore);
            public override bool IsReadOnly => false;
            public override Type PropertyType => item.PropertyType;
            public override bool CanResetValue(object component) => false;
            public override object GetValue(object component) => item.Value;
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { item.Value = value; OnValueChanged(component, EventArgs.Empty); }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }
}

using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace FenvoRix.Bindable
{
    /// <summary>
    /// Base of the bindable wrappers: holds the wrapped object (BaseObject) and raises
    /// PropertyChanged for the properties a derived wrapper exposes over it.
    /// </summary>
    [DataContract]
    public abstract class BindingWrapper<T> : INotifyPropertyChanged
    {
        private T baseObject;

        /// <summary>
        /// Starts with a new T made by its parameterless constructor.
        /// </summary>
        protected BindingWrapper()
        {
            baseObject = Activator.CreateInstance<T>();
        }

        /// <summary>
        /// Starts with a new T and copies the other wrapper's object into it.
        /// </summary>
        protected BindingWrapper(BindingWrapper<T> copyFrom)
            : this()
        {
            if (copyFrom != null)
                CopyFrom(copyFrom);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The wrapped object.
        /// </summary>
        public T BaseObject
        {
            get { return baseObject; }
            protected set { baseObject = value; }
        }

        /// <summary>
        /// The wrapped object, for callers that hand it on.
        /// </summary>
        public T SourceObject
        {
            get { return baseObject; }
        }

        /// <summary>
        /// Copies the other wrapper's object into this one.
        /// </summary>
        public virtual void CopyFrom(BindingWrapper<T> original)
        {
            CopyFrom(original.SourceObject);
        }

        /// <summary>
        /// Copies every public field and settable property of copyFrom into BaseObject, then
        /// tells bindings that all properties may have changed. Wrappers that know their type
        /// override this to raise only the changes.
        /// </summary>
        public virtual void CopyFrom(T copyFrom)
        {
            if (copyFrom == null)
                return;

            object target = baseObject;
            Type type = typeof(T);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!field.IsInitOnly)
                    field.SetValue(target, field.GetValue(copyFrom));
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                    && property.GetSetMethod() != null)
                    property.SetValue(target, property.GetValue(copyFrom, null), null);
            }
            baseObject = (T)target;
            OnPropertyChanged(string.Empty);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

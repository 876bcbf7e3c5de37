/*
 * Event data for a property change on an item inside a collection, carrying the changed item and
 * its index along with the property name.
 */
using System.ComponentModel;

namespace Vista.Collections
{
    public class NotifyCollectionItemEventArgs<T> : PropertyChangedEventArgs
    {
        public T ObjectChanged { get; set; }
        public int CollectionIndex { get; set; }

        public NotifyCollectionItemEventArgs(T objectChanged, string propertyName, int collectionIndex)
            : base(propertyName)
        {
            this.ObjectChanged = objectChanged;
            this.CollectionIndex = collectionIndex;
        }
    }
}

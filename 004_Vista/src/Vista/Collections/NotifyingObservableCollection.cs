using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Vista.Collections
{
    /// <summary>
    /// Observable collection that also reports changes inside its items: when an item that
    /// implements INotifyPropertyChanged raises PropertyChanged, CollectionItemChanged is raised
    /// with the item, the property name and the item's index.
    /// </summary>
    public class NotifyingObservableCollection<T> : ObservableCollection<T>
    {
        public NotifyingObservableCollection()
        {
        }

        public NotifyingObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
            foreach (T item in this)
                attach(item);
        }

        /// <summary>
        /// Raised when a property of an item in the collection changes.
        /// </summary>
        public event EventHandler<NotifyCollectionItemEventArgs<T>> CollectionItemChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                    detach(item);
            }
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                    attach(item);
            }
            base.OnCollectionChanged(e);
        }

        protected override void ClearItems()
        {
            // A reset carries no old items, so the items are let go here.
            foreach (T item in this)
                detach(item);
            base.ClearItems();
        }

        protected virtual void OnCollectionItemChanged(NotifyCollectionItemEventArgs<T> e)
        {
            EventHandler<NotifyCollectionItemEventArgs<T>> handler = CollectionItemChanged;
            if (handler != null)
                handler(this, e);
        }

        private void attach(T item)
        {
            INotifyPropertyChanged notifying = item as INotifyPropertyChanged;
            if (notifying != null)
                notifying.PropertyChanged += item_PropertyChanged;
        }

        private void detach(T item)
        {
            INotifyPropertyChanged notifying = item as INotifyPropertyChanged;
            if (notifying != null)
                notifying.PropertyChanged -= item_PropertyChanged;
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            T item = (T)sender;
            OnCollectionItemChanged(new NotifyCollectionItemEventArgs<T>(item, e.PropertyName, IndexOf(item)));
        }
    }
}

using System;
using System.Linq;
using System.Data.Linq;

namespace Vista.Collections
{
    /// <summary>
    /// Observable collection that queues LINQ to SQL inserts and deletes for every add or remove;
    /// changes reach the database only when the DataContext submits.
    /// </summary>
    public class LinqTableObservableCollection<T> : NotifyingObservableCollection<T> where T : class, new()
    {
        #region Local Variables

        /// <summary>
        /// Reference to the table - not thread safe...
        /// </summary>
        protected Table<T> linqTable;

        #endregion

        /// <summary>
        /// Table rows are loaded once at construction; later database changes are not reflected
        /// here.
        /// </summary>
        public LinqTableObservableCollection(Table<T> linqTable) :
            base(linqTable.ToList())
        {
            this.linqTable = linqTable;
        }

        /// <summary>
        /// The current item of the collection's default view, which the controls bound to this
        /// collection share, so it is the item selected in them; null when none is.
        /// </summary>
        public T CurrentItem
        {
            get { return System.Windows.Data.CollectionViewSource.GetDefaultView(this).CurrentItem as T; }
        }

        #region Collection Methods

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (linqTable != null)
            {
                if (e.OldItems != null)
                {
                    // A replace produces both old and new items, so it becomes a delete plus an
                    // insert.
                    foreach (T item in e.OldItems)
                        linqTable.DeleteOnSubmit(item);
                }

                if (e.NewItems != null)
                {
                    foreach (T item in e.NewItems)
                        linqTable.InsertOnSubmit(item);
                }
            }
            base.OnCollectionChanged(e);
            OnTableUpdated(EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            if (linqTable != null)
            {
                foreach (T item in this)
                    linqTable.DeleteOnSubmit(item);
            }
            base.ClearItems();
        }

        protected override void OnCollectionItemChanged(NotifyCollectionItemEventArgs<T> e)
        {
            base.OnCollectionItemChanged(e);
            OnTableUpdated(EventArgs.Empty);
        }
        #endregion
        #region Events


        /// <summary>
        /// Indicates that a collection item has changed
        /// </summary>
        public event EventHandler TableUpdated;
        protected void OnTableUpdated(EventArgs e) {
            // Without a table, item changes still notify collection listeners but TableUpdated is
            // not raised.
            if (TableUpdated != null && linqTable != null)
                TableUpdated(this, e);
        }

        #endregion
    }
}

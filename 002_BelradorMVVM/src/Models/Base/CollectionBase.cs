using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// An ObservableCollection abstract class that supports multi-threaded activity
    /// and automatically detects when a property of an item has changed.
    /// </summary>
    /// <typeparam name="T">The type of the observable collection</typeparam>
    [Serializable]
    public abstract class CollectionBase<T> : ObservableCollection<T> where T : new()
    {
        #region Fields

        // To detect redundant calls
        bool _Disposed = false;
        /// <summary>
        /// Shared with WPF through EnableCollectionSynchronization. Bound views take this lock when
        /// reading, and Add and Clear take it when changing the collection.
        /// </summary>
        object _Lock = new object();

        #endregion

        #region Constructor

        public CollectionBase() : base()
        {
            CollectionChanged += CollectionBase_CollectionChanged;
            // Lets WPF bindings read the collection while it changes on other threads.
            BindingOperations.EnableCollectionSynchronization(this, _Lock);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a registered item in this collection fires the PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler CollectionItemPropertyChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Hides ObservableCollection.Add rather than overriding it, so calls through
        /// Collection&lt;T&gt; or IList bypass the null and duplicate checks.
        /// </summary>
        public void Add(T item)
        {
            if (item == null) return;

            try
            {
                // Contains uses Equals, so an item equal to an existing one is silently ignored.
                lock (_Lock) if (!this.Contains(item)) base.Add(item);
            }
            catch(System.NotSupportedException)
            {
                // Retries on the UI dispatcher when the change is refused off-thread.
                // Application.Current is null outside a WPF app, so this path then throws.
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    lock (_Lock) if (!this.Contains(item)) base.Add(item);
                }));                
            }
        }

        public new void Clear()
        {
            // Must run before base.Clear: Reset events carry no OldItems, so handlers would
            // otherwise never be detached.
            try
            {
                lock (_Lock)
                {
                    UnsubscribeItemEvents();
                    base.Clear();
                }
            }
            catch (System.NotSupportedException)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    lock (_Lock) base.Clear();
                }));
            }
        }

        private void CollectionBase_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // Items that do not implement INotifyPropertyChanged have no handler to detach.
                foreach (INotifyPropertyChanged item in e.OldItems.OfType<INotifyPropertyChanged>())
                    item.PropertyChanged -= Item_PropertyChanged;
            }
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged item in e.NewItems.OfType<INotifyPropertyChanged>())
                    item.PropertyChanged += Item_PropertyChanged;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyCollectionItemPropertyChanged(sender, e);
        }

        private void NotifyCollectionItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (CollectionItemPropertyChanged != null)
                CollectionItemPropertyChanged(sender, e);
        }

        private void UnsubscribeItemEvents()
        {
            using (IEnumerator<T> iterator = this.GetEnumerator())
            {
                while(iterator.MoveNext())
                {
                    // Skips items when T does not implement INotifyPropertyChanged.
                    INotifyPropertyChanged item = iterator.Current as INotifyPropertyChanged;
                    if (item != null) item.PropertyChanged -= Item_PropertyChanged;
                }
            }
        }

        #region IDisposable
        
        // This code added to correctly implement the disposable pattern.
        ~CollectionBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed)
                return;

            if (disposing)
            {
                // The finalizer path skips this, since the handlers only reference this object.
                CollectionChanged -= CollectionBase_CollectionChanged;
                UnsubscribeItemEvents();
            }

            _Disposed = true;
        }

        #endregion

        #endregion
    }
}

/*
 * Pairs a CollectionBase collection with the WPF default view over it and gives derived models
 * shallow-clone and deep-clone helpers. The constructor creates the collection first and then asks
 * for the view, so the view always wraps the instance that was just assigned. Disposing the model
 * disposes and clears the collection and drops the reference to it.
 */
using System;
using System.ComponentModel;
using System.Windows.Data;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// A model used for CollectionBase.
    /// </summary>
    /// <remarks>
    /// The collection type must derive from CollectionBase. See <see cref="CollectionBase{T}"/>
    /// </remarks>
    [Serializable]
    public abstract class CollectionModelBase<TCollection, TItem> : Prism.Mvvm.BindableBase
        where TCollection : CollectionBase<TItem>, new()
        where TItem : CollectionItemBase, new()
    {

        #region Fields

        // To detect redundant calls
        private bool _Disposed = false;

        #endregion

        #region Constructor

        public CollectionModelBase()
            : base()
        {
            // This goes through SetProperty, which raises PropertyChanged and assigns _Collection;
            // the next line reads _Collection, so it must come after this one.
            Collection = new TCollection();
            // GetDefaultView returns the view WPF shares for this collection instance, so bindings
            // to Collection and to CollectionView see the same sorting, filtering and current
            // item.
            _CollectionView = CollectionViewSource.GetDefaultView(_Collection);
        }

        #endregion

        #region Properties

        public TCollection Collection
        {
            get { return _Collection; }
            private set { SetProperty(ref _Collection, value); }
        }
        private TCollection _Collection;

        public ICollectionView CollectionView { get { return _CollectionView; } }
        private ICollectionView _CollectionView;

        #endregion

        #region Methods

        protected CollectionModelBase<TCollection, TItem> InternalShallowClone()
        {
            // MemberwiseClone copies references, so the clone shares both Collection and
            // CollectionView with the original.
            return (CollectionModelBase<TCollection, TItem>)this.MemberwiseClone();
        }

        protected CollectionModelBase<TCollection, TItem> InternalDeepClone()
        {
            // Requires the runtime type to have a parameterless constructor; that constructor
            // already builds an empty collection and its view.
            dynamic clone = Activator.CreateInstance(this.GetType());
            var readOnlyCollection = new System.Collections.ObjectModel.ReadOnlyObservableCollection<TItem>(this.Collection);
            foreach (var item in readOnlyCollection)
            {
                // Each item is a MemberwiseClone, so the copy keeps the source item's Guid but is
                // a separate object in a separate collection.
                clone.Collection.Add((TItem)item.ShallowClone());
            }
            return (CollectionModelBase<TCollection, TItem>)clone;
        }

        #region IDisposable

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // This code added to correctly implement the disposable pattern.
        ~CollectionModelBase()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed)
                return;

            if (disposing)
            {
                if (_Collection != null)
                {
                    // Dispose detaches the item handlers before Clear runs; the finalizer path
                    // skips this block and leaves the collection untouched.
                    _Collection.Dispose();
                    _Collection.Clear();
                    _Collection = default(TCollection);
                }
            }

            _Disposed = true;
        }


        #endregion

        #endregion
    }
}

/*
 * Base view model that creates its collection model with new TModel() and disposes it with itself.
 * At design time the model is never created. Model therefore stays null there, and Dispose skips
 * it.
 */
using System;
using Belrador.MVVM.Models.Base;

namespace Belrador.MVVM.ViewModels.Base
{
    /// <summary>
    /// A view model that owns a collection model (made outside design time) and disposes it.
    /// </summary>
    public abstract class CollectionViewModelBase<TModel, TCollection, TItem> : BelradorViewModelBase, IDisposable
        where TModel : CollectionModelBase<TCollection, TItem>, new()
        where TCollection : CollectionBase<TItem>, new()
        where TItem : CollectionItemBase, new()
    {
        #region Fields
        private bool _Disposed = false;
        #endregion

        #region Ctor
        public CollectionViewModelBase()
            : base()
        {
            // Skipping creation at design time keeps the designer from building the model;
            // bindings then see a null Model.
            if (!IsDesignTime)
                Model = new TModel();
        }
        #endregion

        #region Properties
        public TModel Model { get; private set; }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed)
                return;

            // The Model is disposed only on an explicit Dispose, and only when it was created.
            if (disposing && Model != null)
                Model.Dispose();

            _Disposed = true;
        }
        #endregion
    }
}

/*
 * Holds the observable list of StepItems shown for step status, starting with a single "Idle"
 * item. When StepItemsAddedEvent arrives, the list is cleared and refilled with clones of the
 * published items. The internal constructor asks SubViewModelBase for UI-thread delivery, so these
 * collection changes happen on the UI thread.
 */
using Belrador.MVVM.Models.Base;
using Belrador.MVVM.Modules.StepStatus.Events;
using Belrador.MVVM.Modules.StepStatus.Models;
using Belrador.MVVM.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Belrador.MVVM.Modules.StepStatus.ViewModels
{
    public class StepCollectionViewModel : SubViewModelBase<StepItemsAddedEvent, StepItemsAddedEventArgs>, IDisposable
    {
        #region Fields

        ObservableCollection<StepItem> _Collection;

        // To detect redundant calls
        private bool _Disposed = false;

        #endregion

        #region Ctors

        /// <summary>
        /// Passes a null aggregator to the base.
        /// </summary>
        public StepCollectionViewModel() : base(null, true)
        {
            _Collection = new ObservableCollection<StepItem>();
            Initialize();
        }

        internal StepCollectionViewModel(Prism.Events.EventAggregator eventAggregator) : 
            base(eventAggregator, Prism.Events.ThreadOption.UIThread, true)
        {
            // In design mode the constructor returns here, so _Collection and Collection stay
            // null.
            if (IsDesignTime) return;

            _Collection = new ObservableCollection<StepItem>();
            Initialize();
        }

        #endregion

        #region Properties

        public ObservableCollection<StepItem> Collection { get { return _Collection; } }

        #endregion

        #region Methods

        private void Initialize()
        {
            _Collection.Add(new StepItem(0, "Idle"));
        }

        #region SubViewModelBase

        /// <summary>
        /// Copies are added so that later SetForeGround or SetStatus calls on these items leave the
        /// publisher's items unchanged.
        /// </summary>
        protected override void OnChangeCallBack(StepItemsAddedEventArgs e)
        {
            try
            {
                _Collection.Clear();

                foreach (StepItem item in e.Collection)
                    _Collection.Add(item.Clone());

            }
            catch(Exception ex)
            {
                // Any exception, such as a null e.Collection, is only written to debug output, and
                // the list keeps whatever was added before the exception.
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(ex.StackTrace);
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // _Disposed guards only the clearing done here; base.Dispose is called on every call.
            if (!_Disposed)
            {
                if (disposing)
                {
                    if(_Collection != null)
                        _Collection.Clear();
                }

                _Disposed = true;
            }
            // Call base class implementation
            base.Dispose(disposing);
        }

        #endregion

        #endregion
    }
}

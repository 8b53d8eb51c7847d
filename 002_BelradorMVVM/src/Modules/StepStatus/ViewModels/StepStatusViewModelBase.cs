/*
 * Subscribes to StepChangedEvent and owns a StepCollectionViewModel, exposing that inner model's
 * list as Collection. The inner model subscribes to StepItemsAddedEvent on the same aggregator, so
 * one event fills the list and the other recolours it. Disposing this model also disposes the
 * inner one.
 */
using Belrador.MVVM.Modules.StepStatus.Events;
using Belrador.MVVM.Modules.StepStatus.Models;
using Belrador.MVVM.ViewModels.Base;
using Prism.Events;
using System;
using System.Collections.ObjectModel;

namespace Belrador.MVVM.Modules.StepStatus.ViewModels
{
    public abstract class StepStatusViewModelBase : SubViewModelBase<StepChangedEvent, StepChangedEventArgs>, IDisposable
    {
        #region Fields

        StepCollectionViewModel _Vm;

        // To detect redundant calls
        private bool _Disposed = false;

        #endregion

        #region Ctors

        /// <summary>
        /// Uses the public StepCollectionViewModel constructor, which passes a null aggregator to
        /// its own base.
        /// </summary>
        public StepStatusViewModelBase() : base(null, true)
        {
            _Vm = new StepCollectionViewModel();
        }

        /// <summary>
        /// Only this constructor lets the caller choose the thread option, and it applies to this
        /// object's own subscription alone; the inner model still requests the UI thread.
        /// </summary>
        public StepStatusViewModelBase(EventAggregator eventAggregator, ThreadOption threadOption) : 
            base(eventAggregator, threadOption, true)
        {
            _Vm = new StepCollectionViewModel(eventAggregator);
        }

        public StepStatusViewModelBase(EventAggregator eventAggregator) :
            base(eventAggregator, ThreadOption.UIThread, true)
        {
            // In design mode _Vm is never created.
            if (IsDesignTime) return;

            _Vm = new StepCollectionViewModel(eventAggregator);
        }

        #endregion

        #region Properties

        public ObservableCollection<StepItem> Collection { get { return _Vm.Collection; } }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    // The null check covers design-mode construction, where _Vm stays unset.
                    if (_Vm != null)
                        _Vm.Dispose();
                }

                _Disposed = true;
            }
            // Call base class implementation
            base.Dispose(disposing);
        }

        #endregion
    }
}

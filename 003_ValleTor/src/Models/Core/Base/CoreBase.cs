/*
 * Timer-driven base for instrument cores built on TimerBase with a ProcessStatusPublisher. A root
 * core is built from an event aggregator and instrument and forwards the instrument's
 * PropertyChanged events as its own. Step cores are built from another core, share its instrument
 * and aggregator, and by default skip that forwarding. Disposing removes the subscription before
 * handing off to TimerBase.
 */
using Belrador.MVVM.Modules.ApplicationStatus.Publishers;
using Belrador.MVVM.Timers;
using ValleTor.Models.Instruments;
using Prism.Events;
using System;
using System.ComponentModel;

namespace ValleTor.Models.Core.Base
{
    internal abstract class CoreBase : TimerBase, IDisposable
    {
        #region Fields
        /// <summary>
        /// Parent core given to the step constructor; null on cores built from the event
        /// aggregator.
        /// </summary>
        private CoreBase _Core;
        private EventAggregator _EventAggregator;
        private InstrumentInternalModel _Instrument;
        private bool _IsStep;
        private bool _Disposed;
        #endregion

        #region Constructors
        /// <summary>
        /// Passes interval 500 to TimerBase; _IsStep stays false, so this core subscribes to
        /// instrument changes.
        /// </summary>
        internal CoreBase(EventAggregator eventAggregator, InstrumentInternalModel instrument)
            : base(
                new ProcessStatusPublisher(eventAggregator), 500)
        {
            // do this first
            _Instrument = instrument;
            _EventAggregator = eventAggregator;
            Initialize();
        }

        /// <summary>
        /// core must not be null, since core.EventAggregator is read in the base call before the
        /// body runs.
        /// </summary>
        internal CoreBase(CoreBase core, bool isStep = true, int interval = 500)
            : base(
                new ProcessStatusPublisher(core.EventAggregator), interval)
        {
            // do this first
            _Instrument = core._Instrument;
            _EventAggregator = core._EventAggregator;
            _Core = core;
            _IsStep = isStep;
            // Runs after the fields are set because SubscribeToEvents reads _IsStep and
            // _Instrument.
            Initialize();
        }
        #endregion

        #region Properties

        #region Protected
        /// <summary>
        /// Reads the instrument directly, so it throws if the core was built with a null
        /// instrument.
        /// </summary>
        protected bool IsCommunicating
        {
            get { return _Instrument.IsCommunicating; }
        }
        protected EventAggregator EventAggregator
        {
            get { return _EventAggregator; }
        }
        #endregion
        #endregion

        #region Methods

        #region Protected
        protected void SaveCalibrationData()
        {}

        protected virtual void SendLinkActive()
        {
            _Instrument.SendLinkActive();
        }
        #endregion
        #endregion
        #region Properties
        public Belrador.Common.Models.SL2.UnicardMFCModel Channel6
        {
            get { return _Instrument.Channel6; }
        }
        #endregion
        #region Methods

        #region Private
        private void Initialize()
        {
            SubscribeToEvents();
        }

        /// <summary>
        /// Re-raises the instrument's property name so bindings on the core refresh along with the
        /// instrument.
        /// </summary>
        private void Instrument_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #region Event Subscription Methods
        private void SubscribeToEvents()
        {
            // Only non-step cores forward, so a parent and its steps do not all re-raise the same
            // instrument change.
            if (!_IsStep)
            {
                if (_Instrument != null)
                    _Instrument.PropertyChanged += new PropertyChangedEventHandler(Instrument_PropertyChanged);
            }
        }
        #endregion

        #region Event Un-Subscription Methods
        private void UnsubscribeFromEvents()
        {
            // Removal is attempted even on step cores; a new delegate for the same target and
            // method removes the earlier one, and removing one never added does nothing.
            if (_Instrument != null)
                _Instrument.PropertyChanged -= new PropertyChangedEventHandler(Instrument_PropertyChanged);
        }
        #endregion
        #endregion

        #region Protected
        /// <summary>
        /// The flag stops a second unsubscribe, but base.Dispose is still called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }


                _Disposed = true;
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion
    }
}

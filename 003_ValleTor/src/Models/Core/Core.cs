/*
 * The concrete root core: after CoreBase has stored the instrument and subscribed to its changes,
 * it turns off the timer's timeout and starts the timer right away.
 */
using Belrador.MVVM.Timers;
using ValleTor.Models.Instruments;
using Prism.Events;

namespace ValleTor.Models.Core
{
    internal sealed class Core: Base.CoreBase
    {
        #region Constructors
        internal Core(EventAggregator eventAggregator, InstrumentInternalModel instrument)
            :base(eventAggregator, instrument)
        {
            // Runs after the base constructor, so the instrument subscription already exists when
            // the timer starts.
            Initialize();
        }
        #endregion

        #region Methods

        #region Protected
        protected override void Tick()
        { }
        #endregion

        #region Private
        private void ConfigureTimer()
        {
            IsTimeOutEnabled = false;
        }

        private void Initialize()
        {
            // Timeout is disabled before StartTimer so the first run already uses that setting.
            ConfigureTimer();

            StartTimer();
        }
        #endregion
        #endregion

    }
}

using System;
using Belrador.Common.Dictionaries;
using Prism.Mvvm;

namespace ValleTor.Models.Instruments
{
    /// <summary>
    /// Allows for prioritized management of errors.
    /// </summary>
    internal class InstrumentErrorHandler : BindableBase
    {
        /// <summary>
        /// Errors are reported in a fixed priority order.
        /// </summary>
        private bool _IsMaxPsiaExceededError;
        private bool _IsNotCommunicatingError;

        internal InstrumentErrorHandler()
        {
            Initialize();
        }

        /// <summary>
        /// Gets a value indicating whether the instrument has at least one error state.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has at least one error state; otherwise, <c>false</c>.
        /// </value>
        internal bool IsInstrumentError
        {
            get { return GetIsAnyInstrumentError(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this Instrument is in an error state because the instrument has MaxPSIA configuration errors.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has max psia configuration errors; otherwise, <c>false</c>.
        /// </value>
        internal bool IsMaxPsiaExceededError
        {
            get { return _IsMaxPsiaExceededError; }
            // IsInstrumentError is only re-raised when the flag really changes.
            set { if (SetProperty(ref _IsMaxPsiaExceededError, value)) OnPropertyChanged(() => IsInstrumentError); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has lost communications with the instrument.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is not communicating; otherwise, <c>false</c>.
        /// </value>
        internal bool IsNotCommunicatingError
        {
            get { return _IsNotCommunicatingError; }
            set { if (SetProperty(ref _IsNotCommunicatingError, value)) OnPropertyChanged(() => IsInstrumentError); }
        }

        /// <summary>
        /// Gets the the highest priority error message of the instrument.
        /// </summary>
        /// <returns>String error message or empty string if no error.</returns>
        internal string GetHighestPriorityErrorMessage()
        {
            // Lost communication outranks the pressure error. When both are set, only the
            // communication message is returned.
            if (IsInstrumentError == false) return string.Empty;
            if (IsNotCommunicatingError) return ErrorDictionary.GetErrorMessage(BelradorErrorTypes.Communication);
            if (IsMaxPsiaExceededError) return ErrorDictionary.GetErrorMessage(E4700ErrorTypes.MethodMaxPsiaExceeded);
            return string.Empty;
        }

        /// <summary>
        /// Clears all of the error states on this instance. 
        /// </summary>
        internal void ResetAllErrorMessages()
        {
            // Clearing through the setters raises change notices only for flags that were set.
            Initialize();
        }

        /// <summary>
        /// Returns whether any of the instrument errors are true.
        /// </summary>
        /// <returns></returns>
        private bool GetIsAnyInstrumentError()
        {
            // New error flags must be added here and in GetHighestPriorityErrorMessage.
            if (IsNotCommunicatingError) return true;
            if (IsMaxPsiaExceededError) return true;
            return false;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            IsMaxPsiaExceededError = false;
            IsNotCommunicatingError = false;
        }
    }
}

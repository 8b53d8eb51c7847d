/*
 * Tracks errors for manual operation. A single flag, "no channel selected", drives both the
 * aggregate IsManualError and the message returned by GetHighestPriorityErrorMessage.
 * ResetAllErrors clears the flag.
 */
using Belrador.Common.Dictionaries;
using Prism.Mvvm;

namespace ValleTor.Models
{
    //ValleTor.Models.ManualErrorHandler
    internal class ManualErrorHandler : BindableBase
    {
        private bool _IsNoChannelSelectedError;   


        #region construction / destruction
        internal ManualErrorHandler()
        {
            Initialize();
        }
        #endregion


        internal bool IsManualError
        { 
            get { return IsAnyManualError(); } 
        }
        internal bool IsNoChannelSelectedError
        {
            get { return _IsNoChannelSelectedError; }
            set { 
                // IsManualError is computed, so its change is raised here, and only when the flag
                // really changes.
                if ( SetProperty<bool>(ref _IsNoChannelSelectedError, value, "IsNoChannelSelectedError"))
                    OnPropertyChanged(() => IsManualError);
            }
        }
        internal string GetHighestPriorityErrorMessage()
        {
            if (!IsManualError)
            {
                return string.Empty;
            }
            else if (IsNoChannelSelectedError)
            {
                // The message text comes from the shared error dictionary under code 440.
                return ErrorDictionary.GetErrorMessage(440);
            }
            return string.Empty;
        }
        internal void ResetAllErrors()
        {
            Initialize();
        }
        private void Initialize()
        {
            IsNoChannelSelectedError = false;
        }

        private bool IsAnyManualError()
        {
            if (IsNoChannelSelectedError)
            {
                return true;
            }
            return false;
        }

    }
}

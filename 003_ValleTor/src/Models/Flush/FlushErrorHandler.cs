/*
 * Tracks two flush setting errors, no channel selected and zero duration, as bindable flags whose
 * combined state is exposed as IsFlushError. The constructor and ResetAllErrors both clear the
 * flags through Initialize, and GetHighestPriorityErrorMessage turns the current flags into one
 * message.
 */
using Belrador.Common.Dictionaries;
using Prism.Mvvm;

namespace ValleTor.Models.Flush
{
	internal class FlushErrorHandler : BindableBase
	{
		internal FlushErrorHandler()
		{
			Initialize();
        }

		#region Fields

		bool _IsNoChannelSelectedError;
		bool _IsZeroDurationError;
		
		#endregion Fields

		#region Properties

		/// <summary>
		/// IsFlushError has no field of its own, so its change notice is raised here only when
		/// SetProperty reports that the flag actually changed value.
		/// </summary>
		public bool IsNoChannelSelectedError { get { return _IsNoChannelSelectedError; } set { if (SetProperty(ref _IsNoChannelSelectedError, value)) OnPropertyChanged(() => IsFlushError); } }
		public bool IsZeroDurationError { get { return _IsZeroDurationError; } set { if (SetProperty(ref _IsZeroDurationError, value)) OnPropertyChanged(() => IsFlushError); } }

		internal bool IsFlushError { get { return GetIsAnyFlushError(); } }

		#endregion Properties

		#region Methods

		bool GetIsAnyFlushError()
		{
			if (IsNoChannelSelectedError)
				return true;

			if (IsZeroDurationError)
				return true;

			return false;
		}

		void Initialize()
		{
			IsNoChannelSelectedError = false;
			IsZeroDurationError = false;
		}

		#endregion Methods

		#region Internal Methods

		/// <summary>
		/// Returns an empty string when no flag is set; when both are set, the no-channel message
		/// wins over the zero-duration one.
		/// </summary>
		public string GetHighestPriorityErrorMessage()
		{
			string lErrorMessage = string.Empty;

			if (!IsFlushError)
				return lErrorMessage;

			if (IsNoChannelSelectedError)
			{
				lErrorMessage = ErrorDictionary.GetErrorMessage(410);
			}
			else if (IsZeroDurationError)
			{
				lErrorMessage = ErrorDictionary.GetErrorMessage(411);
			}


			return lErrorMessage;

		}

		internal void ResetAllErrors()
		{
			Initialize();
		} 

		#endregion Internal Methods
	}
}

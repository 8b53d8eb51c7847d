/*
 * Holds three flush durations in seconds as bindable, serializable settings, filled with defaults
 * on construction.
 */
using System;

using Prism.Mvvm;

namespace ValleTor.Models.Flush
{
	[Serializable]
    public class FlushModel : BindableBase
	{
        public FlushModel()
        {
            LoadDefaults();
        }

        #region Fields
		/// <summary>
		/// No range is enforced on these durations; a zero or negative value is stored as given.
		/// </summary>
		int _DiluentFlushBetweenStandardsDurationInSeconds;
        int _DiluentFlushDurationInSeconds;
		int _StandardsFlushDurationInSeconds;
	    #endregion Fields

        #region Properties
		public int DiluentFlushBetweenStandardsDurationInSeconds { get { return _DiluentFlushBetweenStandardsDurationInSeconds; } set { SetProperty(ref _DiluentFlushBetweenStandardsDurationInSeconds, value); } }
        public int DiluentFlushDurationInSeconds { get { return _DiluentFlushDurationInSeconds; } set { SetProperty(ref _DiluentFlushDurationInSeconds, value); } }
        public int StandardsFlushDurationInSeconds { get { return _StandardsFlushDurationInSeconds; } set { SetProperty(ref _StandardsFlushDurationInSeconds, value); } }

        #endregion Properties

        #region Public Methods
	    /// <summary>
	    /// Sets all three durations to 10 seconds; the constructor calls it, and calling it again
	    /// restores the defaults, raising change notices only for values that differ.
	    /// </summary>
	    public void LoadDefaults()
	    {
            DiluentFlushBetweenStandardsDurationInSeconds = 10;
            StandardsFlushDurationInSeconds = 10;
            DiluentFlushDurationInSeconds = 10;
	    }
	    #endregion Public Methods
	}
}

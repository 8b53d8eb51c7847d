namespace Belrador.Common.Infrastructure.Enums
{
    /// <summary>
    /// Members carry explicit numbers. Reordering keeps their values, but changing a number alters
    /// any stored or compared value.
    /// </summary>
    [System.Obsolete("Use Belrador.MVVM.Modules.Sequence.Enums.SequenceStatus")]
    public enum SequenceStatus
    {
        /// <summary>
        /// Standard state
        /// </summary>
        Completed = 0,

        /// <summary>
        /// User cancelation
        /// </summary>
        Canceled = 25,

        /// <summary>
        /// Sequence is running
        /// </summary>
        Running = 50,

        /// <summary>
        /// PreHeating and Repeat sit just above Running (50), inside the range of running-like
        /// states.
        /// </summary>
        PreHeating = 51,
        Repeat = 52,

        /// <summary>
        /// Other sequence is running, sequence in queue
        /// </summary>
        Queue = 75,

        /// <summary>
        /// Equlibration step is running
        /// </summary>
        Equlibrating = 80,

        /// <summary>
        /// Cycling step is running
        /// </summary>
        Cycling = 85,

        /// <summary>
        /// An error occurred while running
        /// </summary>
        Error = 100,

        /// <summary>
        /// Sequence is not used, blank entry on report
        /// </summary>
        Blank = 125,

        /// <summary>
        /// Sequence has been skipped for mass monitoring
        /// </summary>
        Skipped = 150
    }
}

using ValleTor.Enums;

namespace ValleTor.Models.SystemLog
{
    /// <summary>
    /// Log readers get DilutionId read-only, with the same long type as IReportModel.DilutionId.
    /// </summary>
    public interface ISystemLog
    {
        #region Properties

        /// <summary>
        ///     Dilution ID for log messages belonging to a dilution
        /// </summary>
        /// <remarks>
        ///     This is being put on the "ISystemLog" interface instead of the log message because this is the only
        ///     class that speicifies if a new dilution run is starting.
        /// </remarks>
        long DilutionId { get; }
        #endregion
    }
}

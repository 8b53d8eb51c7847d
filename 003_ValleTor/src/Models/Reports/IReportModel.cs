using System;
using ValleTor.Models.Configuration;
using ValleTor.Models.Methods;

namespace ValleTor.Models.Reports
{
    /// <summary>
    /// Only visible inside its assembly. ConfigurationModel, MethodModel and DilutionId are
    /// get-only, and everything else stays writable. Consumers must handle a null StartTime.
    /// Nothing here ties the hour, minute and second strings to TotalDuration, so an implementer
    /// keeps them in step, e.g. 1:05:30 gives 1, 5 and 30.
    /// </summary>
    interface IReportModel
    {
        /// <summary>
        ///     Gets the model that contains an immutable snapshot of the configuration at the
        ///     time this dilution was performed.
        /// </summary>
        ConfigurationModel ConfigurationModel { get; }

        /// <summary>
        ///     Gets the model that contains an immutable snapshot of the method used for this
        ///     dilution.
        /// </summary>
        MethodModel MethodModel { get; }

        /// <summary>
        ///     Gets or sets the time the dilution run was started 
        /// </summary>
        DateTime? StartTime { get; set; }

        /// <summary>
        ///     Gets or sets the total amount of time the unity has been in Start, Refill, or Dilution
        ///     when the dilution run completes
        /// </summary>
        TimeSpan TotalDuration { get; set; }

        /// <summary>
        ///     Gets the Dilution id for this report
        /// </summary>
        long DilutionId { get; }

        /// <summary>
        ///     Gets or sets the Canister id for the dilution
        /// </summary>
        string CanisterId { get; set; }

        ///<summary>
        /// Gets or sets the report identifier.
        /// </summary>
        string ReportId { get; set; }

        /// <summary>
        ///     Gets or sets the name of the person who prepared this report
        /// </summary>
        string PreparedBy { get; set; }

        /// <summary>
        ///     Gets or sets the comment assocaited with the run report
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        ///     Gets or sets the size of the canister being diluted in cc
        /// </summary>
        double CanisterSizeCC { get; set; }

        /// <summary>
        /// Gets or sets the total duration hours string.
        /// </summary>
        /// <value>
        /// The total duration hours.
        /// </value>
        string TotalDurationHours { get; set; }

        /// <summary>
        /// Gets or sets the total duration minutes string.
        /// </summary>
        /// <value>
        /// The total duration minutes.
        /// </value>
        string TotalDurationMinutes { get; set; }

        /// <summary>
        /// Gets or sets the total duration seconds string.
        /// </summary>
        /// <value>
        /// The total duration seconds.
        /// </value>
        string TotalDurationSeconds { get; set; }
    }
}

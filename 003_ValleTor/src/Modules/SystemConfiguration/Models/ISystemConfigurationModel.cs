using ValleTor.Converters;

namespace ValleTor.Modules.SystemConfiguration.Models
{
    /// <summary>
    /// Carries only the switch that turns the Sampler QA features on or off application-wide.
    /// </summary>
    public interface ISystemConfigurationModel
    {        
        #region Properties
        
        /// <summary>
        ///     Gets or sets a value indicating whether or not the Sampler QA features are enabled in the application.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is sampler qa enabled]; otherwise, <c>false</c>.
        /// </value>
        bool IsSamplerQAEnabled { get; set; }

        #endregion
    }
}

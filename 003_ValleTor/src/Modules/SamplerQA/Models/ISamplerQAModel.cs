using Belrador.Common.Infrastructure.Enums;

namespace ValleTor.Modules.SamplerQA.Models
{
    /// <summary>
    /// Defines the expected properties on the Sampler QA model.
    /// </summary>
    public interface ISamplerQAModel
    {
        #region Properties

        /// <summary>
        /// Gets or sets the canisters value.
        /// </summary>
        int Canisters { get; set; }

        /// <summary>
        /// Gets or sets the canister size.
        /// </summary>
        /// <value>
        /// The canister size.
        /// </value>
        double CanisterSize { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        double Duration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is duration hours.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is duration hours; otherwise, <c>false</c>.
        /// </value>
        bool IsDurationHours { get; set; }

        /// <summary>
        /// Gets or sets the type of the canister volume.
        /// </summary>
        /// <value>
        /// The type of the canister volume.
        /// </value>
        VolumeTypes CanisterVolumeType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom volume.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is custom volume; otherwise, <c>false</c>.
        /// </value>
        bool IsCustomVolume { get; set; }

        /// <summary>
        /// Gets or sets the custom volume.
        /// </summary>
        /// <value>
        /// The custom volume.
        /// </value>
        double CustomVolume { get; set; }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>
        /// The flow rate.
        /// </value>
        double FlowRate { get; set; }

        /// <summary>
        /// Gets or sets the total flow rate.
        /// </summary>
        /// <value>
        /// The total flow rate.
        /// </value>
        double TotalFlowRate { get; set; }

        /// <summary>
        /// Gets or sets the MFC maximum flow rate.
        /// </summary>
        /// <value>
        /// The MFC maximum flow rate.
        /// </value>
        double MFCMaxFlowRate { get; set; }

        #endregion
    }
}

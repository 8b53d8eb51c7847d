/*
 * Carries the inputs for a sampler QA run: the configuration passed to the base parameters, plus
 * the SamplerQAModel loaded from the selected file.
 */
using ValleTor.Modules.SamplerQA.Models;
using ValleTor.Infrastructure.Models;
using ValleTor.Models.Configuration;
using ValleTor.ViewModels.Configuration;
using Belrador.MVVM.Models;

namespace ValleTor.Modules.SamplerQA.Process.Parameters
{
    internal sealed class SamplerQAParameters : ProcessParametersBase
    {
        #region Construction and Destruction

        public SamplerQAParameters(ConfigurationModel configuration)
            : base(configuration)
        {
        }

        #endregion

        #region Public Properties

        public SamplerQAModel SamplerQAModel { get; set; }
        #endregion
    }
}

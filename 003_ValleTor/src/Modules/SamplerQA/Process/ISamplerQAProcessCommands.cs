using Belrador.MVVM.Commands;
using Belrador.MVVM.Process;
using Belrador.MVVM.Process.Commands;

namespace ValleTor.Modules.SamplerQA.Process
{
    /// <summary>
    ///     Interface for Sampler QA Process Commands
    /// </summary>
    public interface ISamplerQAProcessCommands : IFileSelectProcess
    {
        /// <summary>
        /// Gets the decrease flow rate command.
        /// </summary>
        /// <value>
        /// The decrease flow rate command.
        /// </value>
        BelradorCommand DecreaseFlowRateCommand { get; }

        /// <summary>
        /// Gets the increase flow rate command.
        /// </summary>
        /// <value>
        /// The increase flow rate command.
        /// </value>
        BelradorCommand IncreaseFlowRateCommand { get; }
    }
}

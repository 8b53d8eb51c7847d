/*
 * Settings shared by every valve parameter model: retry and cycle limits as bytes, plus two
 * instrument models.
 */
using Belrador.Common.Instruments;
using Belrador.IMS.Models;

namespace Belrador.Common.Support.Valves.ValveParametersBase
{
    public abstract class ValveParametersModelBase
    {
        public byte MaxAttemptsCount { get; set; }
        public MForceModel MForceModel { get; set; }
        public IMSModel IMSModel { get; set; }
        public byte MaxCyclesCount { get; set; }
    }
}

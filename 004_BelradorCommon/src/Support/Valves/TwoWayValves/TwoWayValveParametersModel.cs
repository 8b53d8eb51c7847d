/*
 * Holds two-way valve settings: the strings LowerVoltageName and UpperVoltageName, on top of the
 * shared valve parameters.
 */
namespace Belrador.Common.Support.Valves.TwoWayValves
{
    using Belrador.Common.Support.Valves.ValveParametersBase;

    public class TwoWayValveParametersModel : ValveParametersModelBase
    {
        public TwoWayValveParametersModel()
        {
            Initialize();
        }

        public string LowerVoltageName { get; set; }

        public string UpperVoltageName { get; set; }

        private void Initialize()
        {
            // TwoWaySixPortValveController keeps waiting while its cycle count is between 1 and
            // this value, so 10 gives nine waiting calls after a failed move.
            MaxCyclesCount = 10;
        }
    }
}

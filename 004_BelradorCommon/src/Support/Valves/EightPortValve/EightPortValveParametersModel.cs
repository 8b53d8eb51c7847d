/*
 * Holds eight-port valve settings: eight name strings, one per numbered position, which start out
 * null, on top of the shared valve parameters.
 */
namespace Belrador.Common.Support.Valves.EightPortValve
{
    using Belrador.Common.Support.Valves.ValveParametersBase;

    public class EightPortValveParametersModel : ValveParametersModelBase
    {
        public EightPortValveParametersModel()
        {
            Initialize();
        }

        public string Position1Name { get; set; }

        public string Position2Name { get; set; }

        public string Position3Name { get; set; }

        public string Position4Name { get; set; }

        public string Position5Name { get; set; }

        public string Position6Name { get; set; }

        public string Position7Name { get; set; }

        public string Position8Name { get; set; }

        private void Initialize()
        {
            // The constructor sets this base value to 10; callers can change it afterwards.
            MaxCyclesCount = 10;
        }
    }
}

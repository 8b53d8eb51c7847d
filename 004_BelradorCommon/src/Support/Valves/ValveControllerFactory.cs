/*
 * Picks a valve controller by the runtime type of the parameters object; the eight-port and
 * sixteen-port models get matching controllers, and any other type, or null, yields null.
 */
using Belrador.Common.Support.Valves.Base;
using Belrador.Common.Support.Valves.EightPortValve;
using Belrador.Common.Support.Valves.SixteenPortValve;
using Belrador.Common.Support.Valves.ValveParametersBase;

namespace Belrador.Common.Support.Valves
{
    public static class ValveControllerFactory
    {
        public static ValveControllerBase Create(ValveParametersModelBase parameters)
        {
            if(parameters is EightPortValveParametersModel)
                return new EightPortValveController(parameters);
            if(parameters is SixteenPortValveParametersModel)
                return new SixteenPortValveController(parameters);
            return null;
        }
    }
}

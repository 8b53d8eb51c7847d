/*
 * Builds a parameter model for a valve controller kind; the result can go to
 * ValveControllerFactory.Create, which chooses the controller by the model's concrete type. Only
 * the eight-port and sixteen-port kinds produce a model, each with a new IMSModel, the given
 * MForceModel and the attempt and cycle limits, which default to 4 and 10.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using Belrador.Common.Instruments;
using Belrador.Common.Support.Valves.EightPortValve;
using Belrador.Common.Support.Valves.SixteenPortValve;
using Belrador.Common.Support.Valves.ValveParametersBase;
using Belrador.IMS.Models;

namespace Belrador.Common.Support.Valves
{
   /// <summary>
   /// Marked obsolete, so each call site compiles with a warning carrying this message.
   /// </summary>
   [System.Obsolete("Use the Belrador.IMS assembly instead")]
   public static class ValveParametersFactory
    {
        public static ValveParametersModelBase Create(ValveControllerType valveControllerType, 
                                                      MForceModel mforce,
                                                      byte maxAttempts = 4, 
                                                      byte maxCycles = 10)
        {
            // Both two-way kinds return null just like an unrecognised value, so a null result
            // does not tell the caller which case it hit.
            switch (valveControllerType)
            {
                case ValveControllerType.EightPort:
                    return CreateEightPortValveParameters(mforce, maxAttempts, maxCycles);
                case ValveControllerType.SixteenPort:
                    return CreateSixteenPortValveParameters(mforce, maxAttempts, maxCycles);
                case ValveControllerType.TwoWayEightPort:
                    return null;
                case ValveControllerType.TwoWaySixteenPort:
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// mforce is assigned without a null check, so passing null gives a model whose MForceModel
        /// is null.
        /// </summary>
        private static ValveParametersModelBase CreateEightPortValveParameters(MForceModel mforce, byte maxAttempts = 4, byte maxCycles = 10)
        {
            return new EightPortValveParametersModel
                {
                    IMSModel = new IMSModel(),
                    MaxAttemptsCount = maxAttempts,
                    MaxCyclesCount = maxCycles,
                    MForceModel = mforce
                };
        }
        /// <summary>
        /// Sets the same fields as the eight-port builder; only the concrete model type differs,
        /// and that type alone decides which controller ValveControllerFactory returns.
        /// </summary>
        private static ValveParametersModelBase CreateSixteenPortValveParameters(MForceModel mforce, byte maxAttempts = 4, byte maxCycles = 10)
        {
            return new SixteenPortValveParametersModel
            {
                IMSModel = new IMSModel(),
                MaxAttemptsCount = maxAttempts,
                MaxCyclesCount = maxCycles,
                MForceModel = mforce

            };
        }

        
    }

}

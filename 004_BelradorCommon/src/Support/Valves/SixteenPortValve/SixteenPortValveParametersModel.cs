/*
 * Parameters for the sixteen-port valve; sets MaxCyclesCount to 10, the number of waiting polls
 * the base retry loop allows between moves.
 */
using Belrador.Common.Support.Valves.ValveParametersBase;

namespace Belrador.Common.Support.Valves.SixteenPortValve
{
  public class SixteenPortValveParametersModel : ValveParametersModelBase
  {
    #region Constructors

    public SixteenPortValveParametersModel()
    {
      Initialize();
    }

    #endregion

    #region Initialization

    private void Initialize()
    {
      MaxCyclesCount = 10;
    }

    #endregion
  }
}

using System;

namespace Belrador.Common.Models.SL2
{
    [Serializable]
    public enum ThermoCoupleTypes
    {
        /// <summary>
        /// Starts at 1, so a 0 value is not a thermocouple.
        /// </summary>
        One = 1,
        Two,
        Three, //On Regulators and Stuff
        Four //On Regulators and Stuff
    }
}

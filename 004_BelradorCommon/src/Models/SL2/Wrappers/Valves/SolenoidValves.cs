/*
 * Valves One to Four are values 1 to 4; the default 0 is unnamed.
 */
using System;

namespace Belrador.Common.Models.SL2.Wrappers.Valves
{
    [Serializable]
    public enum SolenoidValves
    {
        One = 1,
        Two,
        Three,
        Four
    }
}

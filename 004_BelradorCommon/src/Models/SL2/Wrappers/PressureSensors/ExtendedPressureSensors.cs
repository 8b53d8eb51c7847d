/*
 * Explicit values 1 to 8 match sensor numbers; casting an int outside that range still succeeds
 * without error.
 */
using System;

namespace Belrador.Common.Models.SL2.Wrappers.PressureSensors
{
    [Serializable]
    public enum ExtendedPressureSensors
    {
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8
    }
}

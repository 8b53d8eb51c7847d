/*
 * Heater channel kinds; Nothing, value 0, is the default of an unset field.
 */
using System;

namespace Belrador.Common.Models.SL2
{
    [Serializable]
    public enum HeaterTypes
    {
        Nothing,
        Heater,
        Cryo,
        Valve
    }
}

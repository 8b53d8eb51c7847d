/*
 * Starts at One = 1, so the default value 0 names no sensor.
 */
using System;

namespace Belrador.Common.Models.SL2
{
    [Serializable]
    public enum PressureSensorTypes
    {
        One = 1,
        Two
    }
}

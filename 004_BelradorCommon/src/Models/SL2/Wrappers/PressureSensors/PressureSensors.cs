/*
 * Starts at One = 1, so the default value 0 names no member.
 */
using System;

namespace Belrador.Common.Models.SL2.Wrappers.PressureSensors
{
    [Serializable]
    public enum PressureSensors
    {
        One = 1,
        Two
    }
}

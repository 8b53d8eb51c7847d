/*
 * Numbered from One = 1 so each value equals its channel number; default(MFCs) is 0, which names
 * no member.
 */
using System;

namespace Belrador.Common.Models.SL2
{
    [Serializable]
    public enum MFCs
    {
        One = 1,
        Two,
        Three,
        Four,
        Five,
        Six
    }
}

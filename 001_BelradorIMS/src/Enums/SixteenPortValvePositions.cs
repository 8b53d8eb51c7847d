namespace Belrador.IMS.Enums
{
    /// <summary>
    /// Ports of a sixteen-port valve, from 1 to 16. The names match CommonValvePosition, which
    /// ConvertToCommonValvePosition relies on.
    /// </summary>
    public enum SixteenPortValvePositions
    {
        Unknown,
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Eleven,
        Twelve,
        Thirteen,
        Fourteen,
        Fifteen,
        Sixteen
    }
}

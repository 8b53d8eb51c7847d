namespace Belrador.IMS.Enums
{
    /// <summary>
    /// Positions of an eight-port valve, from 0 to 8 in half steps. The names match
    /// CommonValvePosition, which ConvertToCommonValvePosition relies on.
    /// </summary>
    public enum EightPortValvePositions
    {
        Unknown,
        Zero,
        One,
        OneDotFive,
        Two,
        TwoDotFive,
        Three,
        ThreeDotFive,
        Four,
        FourDotFive,
        Five,
        FiveDotFive,
        Six,
        SixDotFive,
        Seven,
        SevenDotFive,
        Eight
    }
}

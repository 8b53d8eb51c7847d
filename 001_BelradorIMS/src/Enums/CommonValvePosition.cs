namespace Belrador.IMS.Enums
{
    /// <summary>
    /// Valve position shared by the eight-port (0 to 8 in half steps) and sixteen-port (1 to 16)
    /// valves. Unknown is the default and the fallback. The eight-port and sixteen-port members
    /// convert to these by member name, so shared names must be spelled alike.
    /// </summary>
    public enum CommonValvePosition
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

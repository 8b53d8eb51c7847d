namespace Belrador.Common.Support.Valves.EightPortValve
{
    /// <summary>
    /// Positions of the eight-port valve as this part's valve code names them: Off, whole ports
    /// and the half positions between them, in valve order. Belrador.IMS.Enums has an enum of the
    /// same name whose members follow CommonValvePosition's names (Zero, OneDotFive, ...); the
    /// files of this namespace find this one first.
    /// </summary>
    public enum EightPortValvePositions
    {
        Off,
        One,
        OneHalf,
        Two,
        TwoHalf,
        Three,
        ThreeHalf,
        Four,
        FourHalf,
        Five,
        FiveHalf,
        Six,
        SixHalf,
        Seven,
        SevenHalf,
        Eight,
        Unknown
    }
}

namespace Belrador.IMS.Enums
{
    /// <summary>
    /// Positions of a two-way valve. TwoWayValveController uses the lower-case names and
    /// TwoWaySixPortValveController the capitalised ones; each capitalised name is the same value.
    /// Unknown is -1, so an unreadable valve never equals a position's number.
    /// </summary>
    public enum TwoWayValvePositions
    {
        unknown = -1,
        upper,
        none,
        lower,
        Unknown = unknown,
        Upper = upper,
        Off = none,
        Lower = lower
    }
}

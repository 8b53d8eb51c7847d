namespace ValleTor.Enums
{
    /// <summary>
    ///     Contains all the channels of the 4700
    /// </summary>
    public enum E4700Channels
    {
        /// <summary>
        /// Values equal the channel numbers the icon converters switch on.
        /// </summary>
        Error = 0,
        Channel1 = 1,
        Channel2 = 2,
        Channel3 = 3,
        Channel4 = 4,
        Channel5 = 5,
        Channel6 = 6,
        Channel7 = 7
    }
}

namespace ValleTor.Models.Channels
{
    /// <summary>
    /// Member names are lowercase unit labels, so renaming one changes its ToString text.
    /// </summary>
    public enum ConcentrationLevels
    {
        /// <summary>
        ///     The perecent
        /// </summary>
        percent,

        /// <summary>
        ///     The parts per billion
        /// </summary>
        ppb
    }
}

namespace ValleTor.Enums
{
    /// <summary>
    ///     Contains all the values of flow speeds that can be used
    /// </summary>
    public enum FlowSpeeds
    {
        /// <summary>
        ///     No flow speed
        /// </summary>
        None,

        /// <summary>
        ///     Trickle flow speed
        /// </summary>
        Trickle,

        /// <summary>
        ///     Slow flow speed
        /// </summary>
        Slow,

        /// <summary>
        ///     Medium flow speed
        /// </summary>
        Medium,

        /// <summary>
        ///     High flow speed
        /// </summary>
        High
    }
}

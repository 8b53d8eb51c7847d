namespace Belrador.Common.EndianConvert
{
    /// <summary>
    /// The first member is 0, so an unset value means LittleEndian.
    /// </summary>
    public enum Endianness
    {
        /// <summary>
        ///Little endian convention is that the least significant byte is stored in the smallest address
        /// </summary>
        LittleEndian,
        /// <summary>
        /// Big endian convention is that the most significant byte is stored in the smallest address
        /// </summary>
        BigEndian
    }
}

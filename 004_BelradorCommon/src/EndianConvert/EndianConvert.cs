using System.Runtime.InteropServices;

namespace Belrador.Common.EndianConvert
{
    public class EndianConvert
    {
        /// <summary>
        /// One 4-byte value seen as a float or as two 16-bit words: Word1 holds the float's low
        /// two bytes, Word2 its high two bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct ByteArray
        {
            [FieldOffset(0)]
            public float Float1;

            [FieldOffset(0)]
            public short Word1;

            [FieldOffset(2)]
            public short Word2;
        }
    }
}

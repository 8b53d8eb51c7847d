/*
 * Static helpers that map E4700Channels values to channel numbers and MFCs values, and channel
 * numbers back to E4700Channels. Channel7 is treated as Channel1 on every path, and out-of-range
 * numbers fall back to Channel1.
 */
using System;
using ValleTor.Enums;
using Belrador.Common.Models.SL2;

namespace ValleTor.EnumConverters
{
    public static class E4700ChannelsConverter
    {
        #region Methods

        #region Public

        /// <summary>
        /// Maps each channel to its number 1 to 6; any value outside the enum's listed members
        /// yields 0.
        /// </summary>
        public static byte ToByte(E4700Channels channel)
        {
            switch (channel)
            {
                case E4700Channels.Channel1:
                    return 1;
                case E4700Channels.Channel2:
                    return 2;
                case E4700Channels.Channel3:
                    return 3;
                case E4700Channels.Channel4:
                    return 4;
                case E4700Channels.Channel5:
                    return 5;
                case E4700Channels.Channel6:
                    return 6;
                // Channel7 shares number 1 with Channel1, so
                // E4700ChannelFromInt32(ToInt32(Channel7)) gives Channel1.
                case E4700Channels.Channel7:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Input 7 is the only way to get Channel7 back from a number.
        /// </summary>
        public static E4700Channels E4700ChannelFromInt32(int channelNumber)
        {
            switch (channelNumber)
            {
                case 1:
                    return E4700Channels.Channel1;
                case 2:
                    return E4700Channels.Channel2;
                case 3:
                    return E4700Channels.Channel3;
                case 4:
                    return E4700Channels.Channel4;
                case 5:
                    return E4700Channels.Channel5;
                case 6:
                    return E4700Channels.Channel6;
                case 7:
                    return E4700Channels.Channel7;
                // Any other number, such as 0 or 8, silently becomes Channel1 rather than failing.
                default:
                    return E4700Channels.Channel1;
            }
        }

        /// <summary>
        /// Channel7 maps to MFCs.One like Channel1; unlike ToByte, a value outside the listed
        /// members throws instead of returning a default.
        /// </summary>
        public static MFCs ToMFCs(E4700Channels channel)
        {
            switch (channel)
            {
                case E4700Channels.Channel1:
                    return MFCs.One;
                case E4700Channels.Channel2:
                    return MFCs.Two;
                case E4700Channels.Channel3:
                    return MFCs.Three;
                case E4700Channels.Channel4:
                    return MFCs.Four;
                case E4700Channels.Channel5:
                    return MFCs.Five;
                case E4700Channels.Channel6:
                    return MFCs.Six;
                case E4700Channels.Channel7:
                    return MFCs.One;
                default:
                    throw new Exception("A valid channel value must be provided");
            }
        }
        #endregion

        /// <summary>
        /// Widens the ToByte result, so unknown values give 0 here too.
        /// </summary>
        public static int ToInt32(E4700Channels channel)
        {
            return ToByte(channel);
        }

        #endregion
    }
}

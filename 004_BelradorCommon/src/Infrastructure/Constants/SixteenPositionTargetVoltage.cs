/*
 * Gives the target voltage for each position of a sixteen-position valve. The voltage falls by
 * 0.312 V per position, from 4.840 V at position one to 0.160 V at position sixteen.
 * ACCEPTABLE_DIFFERENTIAL (0.100 V) is less than half that spacing, so the tolerance windows never
 * overlap. For example, a reading of 3.300 V is 0.020 V from position six and 0.292 V from
 * position five.
 */
namespace Belrador.Common.Infrastructure.Constants
{
    public static class SixteenPositionTargetVoltage
    {
        public const double POSITION_ONE_VOLTAGE = 4.840;
        public const double POSITION_TWO_VOLTAGE = 4.528;
        public const double POSITION_THREE_VOLTAGE = 4.216;
        public const double POSITION_FOUR_VOLTAGE = 3.904;
        public const double POSITION_FIVE_VOLTAGE = 3.592;
        public const double POSITION_SIX_VOLTAGE = 3.280;
        public const double POSITION_SEVEN_VOLTAGE = 2.968;
        public const double POSITION_EIGHT_VOLTAGE = 2.656;
        public const double POSITION_NINE_VOLTAGE = 2.344;
        public const double POSITION_TEN_VOLTAGE = 2.032;
        public const double POSITION_ELEVEN_VOLTAGE = 1.720;
        public const double POSITION_TWELVE_VOLTAGE = 1.408;
        public const double POSITION_THIRTEEN_VOLTAGE = 1.096;
        public const double POSITION_FOURTEEN_VOLTAGE = 0.784;
        public const double POSITION_FIFTEEN_VOLTAGE = 0.472;
        public const double POSITION_SIXTEEN_VOLTAGE = 0.160;

        /// <summary>
        /// The amount the volatage can be off before registers as not matching
        /// </summary>
        public const double ACCEPTABLE_DIFFERENTIAL = 0.100;
    }
}

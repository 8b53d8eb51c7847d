namespace ValleTor.Constants
{
    /// <summary>
    /// Constants relating to the 4700 Pressures
    /// </summary>
    internal static class E4700PressureConstants
    {
        internal const double ATMOSPHERE_SEA_LEVEL = 14.7; // The general atmosphere pressure level, this will be measured on startup.

        /// <summary>
        /// At 12 PSIA, which is below the 14.7 sea-level figure, this stage stays under ambient
        /// pressure.
        /// </summary>
        internal const double PRE_PRESSURIZE_PSIA_TARGET = 12.00; // The PSIA to pressurize before the MFC turns on.

        internal const double GLASS_MAX_PSIA = 22.00; // The PSIA where the glass blow out is at.

        internal const double MAX_START_PSIA = 1.00; // The PSIA that the test will allow the pump down to start the test.

        /// <summary>
        /// MAX_TARGET_FINAL_PSIA and MAX_TARGET_PSIA are separate constants, so changing one does
        /// not move the other.
        /// </summary>
        internal const double MAX_TARGET_FINAL_PSIA = 50.00; // The PSIA that the final pressure period is set to if PSID is used.

        internal const double MAX_TARGET_PSIA = 50.00; // The PSIA that the test will pump down the sample to at max when using a set PSIA target.

        internal const double MAX_TOP_OFF_PSIA = 15.00; // When the refill process is used, the channels will be allowed to refill to set max of 15.

        internal const double MIN_PSID = 0.47; // Minimum PSID allowed for any PSID target or dropping valve point.

        internal const double MIN_TARGET_FINAL_PSIA = 15.00; // When a PSID is used for the final PSIA calculated while refilling.

        /// <summary>
        /// Together with MAX_TOP_OFF_PSIA, this limits top-off targets to 5–15 PSIA.
        /// </summary>
        internal const double MIN_TOP_OFF_PSIA = 5.00;

        internal const double MINIMUM_CALIBRATION_PSIA = 10.00; // When the canister refills, the first step is set to wait for 10 psid.

        internal const double MIN_FINAL_PSID_TARGET = 1.0; // This is the minimum amount allowed to use the final dilution refill process (must be used instead).
    }
}

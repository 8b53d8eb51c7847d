namespace Belrador.Common.Infrastructure.Enums
{
    public enum VolumeTypes
    {
        /// <summary>
        /// Error is 0, so an unset volume reads as Error. Custom means none of the fixed canisters.
        /// </summary>
        Error,
        Canister450mL,
        Canister600mL,
        Canister1L,
        Canister1_4L,
        Canister2_7L,
        Canister3_2L,
        Canister6L,
        Canister15L,
        Custom,
        /// <summary>
        /// Named by other callers: CCM05L is a 0.5 L canister (the report's default size);
        /// NinetySix and mls6 are the 6 L sizes the sampler QA module starts from.
        /// </summary>
        CCM05L,
        NinetySix,
        mls6
    }
}

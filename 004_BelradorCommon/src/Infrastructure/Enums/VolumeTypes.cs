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
        Custom
    }
}

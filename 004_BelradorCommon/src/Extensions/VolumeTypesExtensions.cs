/*
 * Maps VolumeTypes values to display labels and to volumes in millilitres. Both public volume
 * methods route through GetMilliliters, whose isMasked flag picks between two lookup tables: a
 * masked one and a true one. The tables use the same constants for every value except Canister1_4L
 * and Canister3_2L, which have separate masked and true constants. For Canister3_2L, the true
 * table can also return an "actual" constant instead. Custom and any unlisted value get 0 mL from
 * both tables, so callers must supply custom volumes some other way.
 */
using Belrador.Common.Infrastructure.Constants;
using Belrador.Common.Infrastructure.Enums;

namespace Belrador.Common.Extensions
{
    public static class VolumeTypesExtensions
    {
        /// <summary>
        /// NinetySix and mls6 share the "6 Liter" label with Canister6L. Any value not listed,
        /// including an out-of-range cast, returns "Error" instead of throwing.
        /// </summary>
        public static string GetDisplayName(this VolumeTypes volume)
        {
            switch (volume)
            {
                case VolumeTypes.CCM05L: { return "0.5 Liter"; }
                case VolumeTypes.Canister450mL: { return "450 mL"; }
                case VolumeTypes.Canister600mL: { return "600 mL"; }
                case VolumeTypes.Canister1L: { return "1 Liter"; }
                case VolumeTypes.Canister1_4L: { return "1.4 Liter"; }
                case VolumeTypes.Canister2_7L: { return "2.7 Liter"; }
                case VolumeTypes.Canister3_2L: { return "3.2 Liter"; }
                case VolumeTypes.NinetySix:
                case VolumeTypes.mls6:
                case VolumeTypes.Canister6L: { return "6 Liter"; }
                case VolumeTypes.Canister15L: { return "15 Liter"; }
                case VolumeTypes.Custom: { return "Custom"; }
                default: { return "Error"; }
            }
        }

        /// <summary>
        /// True only for VolumeTypes.Custom. Every other value, including invalid ones, gives
        /// false.
        /// </summary>
        public static bool IsCustom(this VolumeTypes volume)
        {
            if (volume == VolumeTypes.Custom) return true;
            return false;
        }

        /// <summary>
        /// Always passes false for useActual3200Volume, so the masked path never reaches the
        /// "actual" 3.2 L constant.
        /// </summary>
        public static double GetMaskedVolumeML(this VolumeTypes volume)
        {
            return volume.GetMilliliters(true, false);
        }

        /// <summary>
        /// useActual3200Volume changes the result only for Canister3_2L; every other value ignores
        /// it.
        /// </summary>
        public static double GetTrueVolumeML(this VolumeTypes volume, bool useActual3200Volume = false)
        {
            return volume.GetMilliliters(false, useActual3200Volume);
        }

        /// <summary>
        /// CCM05L uses a literal 500 rather than a constant. Custom falls to the default and yields
        /// 0.
        /// </summary>
        private static double GetMaskedVolumeMLInternal(this VolumeTypes volume)
        {
            switch (volume)
            {
                case VolumeTypes.CCM05L: { return 500; }
                case VolumeTypes.Canister450mL: { return VolumeConstants.VOLUME_ML_450ML_CANISTER; }
                case VolumeTypes.Canister600mL: { return VolumeConstants.VOLUME_ML_600ML_CANISTER; }
                case VolumeTypes.Canister1L: { return VolumeConstants.VOLUME_ML_1L_CANISTER; }
                case VolumeTypes.Canister1_4L: { return VolumeConstants.VOLUME_ML_1DOT4L_CANISTER_MASKED; }
                case VolumeTypes.Canister2_7L: { return VolumeConstants.VOLUME_ML_2DOT7L_CANISTER; }
                case VolumeTypes.Canister3_2L: { return VolumeConstants.VOLUME_ML_3DOT2L_CANISTER_MASKED; }
                case VolumeTypes.NinetySix:
                case VolumeTypes.mls6:
                case VolumeTypes.Canister6L: { return VolumeConstants.VOLUME_ML_6L_CANISTER; }
                case VolumeTypes.Canister15L: { return VolumeConstants.VOLUME_ML_15L_CANISTER; }
                default: { return 0; }
            }
        }

        /// <summary>
        /// isMasked is checked first, so useActual3200Volume has no effect whenever isMasked is
        /// true.
        /// </summary>
        private static double GetMilliliters(this VolumeTypes volume, bool isMasked, bool useActual3200Volume)
        {
            if (isMasked) return volume.GetMaskedVolumeMLInternal();

            return volume.GetTrueVolumeMLInternal(useActual3200Volume);
        }

        private static double GetTrueVolumeMLInternal(this VolumeTypes volume, bool useActual3200Volume = false)
        {
            switch (volume)
            {
                case VolumeTypes.CCM05L: { return 500; }
                case VolumeTypes.Canister450mL: { return VolumeConstants.VOLUME_ML_450ML_CANISTER; }
                case VolumeTypes.Canister600mL: { return VolumeConstants.VOLUME_ML_600ML_CANISTER; }
                case VolumeTypes.Canister1L: { return VolumeConstants.VOLUME_ML_1L_CANISTER; }
                case VolumeTypes.Canister1_4L: { return VolumeConstants.VOLUME_ML_1DOT4L_CANISTER_TRUE; }
                case VolumeTypes.Canister2_7L: { return VolumeConstants.VOLUME_ML_2DOT7L_CANISTER; }
                // The only value whose result depends on useActual3200Volume. True selects the
                // ACTUAL constant; false selects the TRUE constant.
                case VolumeTypes.Canister3_2L:
                    {
                        if (useActual3200Volume) return VolumeConstants.VOLUME_ML_3DOT2L_CANISTER_ACTUAL;
                        return VolumeConstants.VOLUME_ML_3DOT2L_CANISTER_TRUE;
                    }
                case VolumeTypes.NinetySix:
                case VolumeTypes.mls6:
                case VolumeTypes.Canister6L: { return VolumeConstants.VOLUME_ML_6L_CANISTER; }
                case VolumeTypes.Canister15L: { return VolumeConstants.VOLUME_ML_15L_CANISTER; }
                default: { return 0; }
            }
        }
    }
}

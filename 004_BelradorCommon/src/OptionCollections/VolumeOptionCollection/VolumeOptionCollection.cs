/*
 * A fixed list of eight canister volume options is exposed for UI binding and built once during
 * type initialization. Each option pairs a VolumeTypes member with the text returned by its
 * GetDisplayName extension. The list order is the order written in GetVolumeOptions.
 */
using System.Collections.ObjectModel;
using Belrador.Common.Extensions;
using Belrador.Common.Infrastructure.Enums;
using Belrador.Common.OptionCollections.VolumeTypesCollection.Models;

namespace Belrador.Common.OptionCollections.VolumeOptionCollection
{
    public static class VolumeOptionCollection
    {
        #region - Public Fields -
        /// <summary>
        /// This is a public, non-readonly static field. Every binder shares this one collection
        /// instance, and reassigning the field or editing the collection affects all of them.
        /// </summary>
        public static ObservableCollection<VolumeOption> VolumeOptions = GetVolumeOptions();
        #endregion

        #region - Private Methods -

        private static VolumeOption GetVolumeOption(VolumeTypes volume)
        {
            // The display text becomes both MenuItemName and DisplayName through the two-argument
            // base constructor.
            return new VolumeOption(volume.GetDisplayName(), volume);
        }

        private static ObservableCollection<VolumeOption> GetVolumeOptions()
        {
            return new ObservableCollection<VolumeOption>
                       {
                           GetVolumeOption(VolumeTypes.Canister450mL),
                           GetVolumeOption(VolumeTypes.Canister600mL),
                           GetVolumeOption(VolumeTypes.Canister1_4L),
                           GetVolumeOption(VolumeTypes.Canister2_7L),
                           GetVolumeOption(VolumeTypes.Canister3_2L),
                           GetVolumeOption(VolumeTypes.Canister6L),
                           GetVolumeOption(VolumeTypes.Canister15L),
                           GetVolumeOption(VolumeTypes.Custom)
                       };
        }

        #endregion
    }
}

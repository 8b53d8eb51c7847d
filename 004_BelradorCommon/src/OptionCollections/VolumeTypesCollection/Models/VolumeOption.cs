/*
 * A volume option model compares by MenuItemName and Value, not by reference. Its hash code is
 * built from the same two fields, so equal options hash alike and work as keys or inside
 * collections.
 */
using Belrador.Common.Infrastructure.Enums;
using Belrador.Common.OptionCollections.OptionModels;

namespace Belrador.Common.OptionCollections.VolumeTypesCollection.Models
{
    public class VolumeOption : OptionModelBase<VolumeTypes>, System.IEquatable<VolumeOption>
    {
        #region - Constructors -

        public VolumeOption()
        {
        }

        public VolumeOption(string displayName, VolumeTypes volumeValue) : base(displayName, volumeValue)
        {
        }

        #region - Equals -
        /// <summary>
        /// The name comparison is ordinal and case-sensitive. DisplayName and IsVisible are
        /// ignored, so two options that differ only after SetDisplayName or a visibility change
        /// still compare equal.
        /// </summary>
        public bool Equals(VolumeOption other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (!string.Equals(MenuItemName, other.MenuItemName)) return false;
            if (Value != other.Value) return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so an instance of a derived class never equals a
            // plain VolumeOption here, even with the same name and value.
            if (obj.GetType() != this.GetType()) return false;
            return Equals(obj as VolumeOption);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 13;
                // The value and name hashes are mixed with the primes 13 and 397 inside unchecked,
                // so overflow wraps instead of throwing. Calling SetMenuItemName after an option
                // is stored in a hash-based collection changes its hash and can strand it there.
                hashCode = (hashCode * 397) ^ Value.GetHashCode();

                // prevent null reference exception
                int menuItemNameHash = !string.IsNullOrEmpty(MenuItemName) ? MenuItemName.GetHashCode() : 0;

                hashCode = (hashCode * 397) ^ menuItemNameHash;

                return hashCode;
            }
        }
        #endregion
        #endregion
    }
}

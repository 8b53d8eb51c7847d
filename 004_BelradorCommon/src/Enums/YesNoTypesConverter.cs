using System;

namespace Belrador.Common.Enums
{
    public static class YesNoTypesConverter
    {
        public static YesNoTypes ToYesNoTypes(bool value)
        {
            return value ? YesNoTypes.Yes : YesNoTypes.No;
        }

        /// <summary>
        /// Error has no boolean form and throws, so a converter leaves its source as it was.
        /// </summary>
        public static bool ToBoolean(YesNoTypes value)
        {
            switch (value)
            {
                case YesNoTypes.Yes:
                    return true;
                case YesNoTypes.No:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException("value", value, "No boolean for this YesNoTypes value");
            }
        }
    }
}

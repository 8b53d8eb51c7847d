/*
 * Reflection helpers that tell whether a Type is numeric or is exactly byte.
 */
using System;

namespace Belrador.Common.Extensions.Information
{
    public static class TypeInformationExtensions
    {
        /// <summary>
        /// The integral and floating-point types, decimal included.
        /// </summary>
        public static bool IsTypeNumeric(this Type type)
        {
            // Type.GetTypeCode gives an enum the code of its underlying type, so enum types count
            // as numeric here; a null type gives TypeCode.Empty, and char, bool and Nullable<int>
            // all fall through to false.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsTypeByte(this Type type)
        {
            // Exact type match: sbyte and byte? both give false.
            return type == typeof(byte);
        }
    }
}

/*
 * Double extensions that test range membership by building a Range and asking its ContainsValue.
 */
using Belrador.Common.Models;

namespace Belrador.Common.Extensions.Logical {
    public static class LogicalExtensions {
        public static bool IsValueWithinRange(this double item, double value, double plusOrMinus) {
            // The range runs from item minus the tolerance to item plus it, so 10 with 0.5 gives
            // 9.5 to 10.5, checked with the same true flag that IsBetweenInclusive passes.
            Range startingRange = new Range();
            startingRange.SetMax(item + plusOrMinus);
            startingRange.SetMin(item - plusOrMinus);
            return startingRange.ContainsValue(value, true);
        }

        /// <summary>
        /// True when item lies from min to max, both ends included.
        /// </summary>
        public static bool IsBetweenInclusive(this double item, double min, double max) {
            return new Range(min, max).ContainsValue(item, true);
        }
    }
}

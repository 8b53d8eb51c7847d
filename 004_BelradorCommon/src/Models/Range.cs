using System;

namespace Belrador.Common.Models
{
    /// <summary>
    /// Double-valued range for callers that do not need a generic type.
    /// </summary>
    public class Range : Range<double>
    {
        public Range()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public Range(double min, double max) : base(min, max)
        {
        }
    }

    public partial class Range<T> where T : System.IComparable<T>
    {
        private T _Max;
        private T _Min;

        /// <summary>
        /// Leaves Min and Max at default(T), which is 0 for numeric types.
        /// </summary>
        public Range()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public Range(T min, T max)
        {
            // Nothing checks min <= max here; call IsValid to find out.
            this.Max = max;
            this.Min = min;
        }

        /// <summary>
        /// Used to set and determine the Maximum value of the range
        /// </summary>
        public virtual T Max
        {
            get { return _Max; }
            protected set { _Max = value; }
        }

        /// <summary>
        /// Used to set and determine the Minimum value of the range
        /// </summary>
        public virtual T Min
        {
            get { return _Min; }
            protected set { _Min = value; }
        }

        /// <summary>
        /// Used to determine if the range itself is valid.  Does not determine if a value is within the range.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // A range where Min equals Max is still valid; only Min above Max fails.
            return this.Min.CompareTo(this.Max) <= 0;
        }

        /// <summary>
        /// Used to determine if range is contained within the current range. 
        /// Contained can be determined by allowing the check to be inclusive 
        /// (Ex. The Max of the checked range is equal to the Min of the current range)
        /// </summary>
        /// <param name="range"></param>
        /// <param name="isInclusive"></param>
        /// <returns></returns>
        public bool IsInsideRange(Range<T> range, bool isInclusive)
        {
            // True when this range lies within the given range, the reverse of ContainsRange; both
            // ranges must be valid or the result is false.
            return this.IsValid() && range.IsValid() && range.ContainsValue(this.Min, isInclusive) && range.ContainsValue(this.Max, isInclusive);
        }

        /// <summary>
        /// Used to determine if the current range contains a checked range. 
        /// Contained can be determined by allowing the check to be inclusive 
        /// (Ex. The Max of the checked range is equal to the Max of the current range)
        /// </summary>
        /// <param name="range"></param>
        /// <param name="isInclusive"></param>
        /// <returns></returns>
        public bool ContainsRange(Range<T> range, bool isInclusive)
        {
            // True when the given range lies within this one; an invalid range on either side
            // always gives false.
            return this.IsValid() && range.IsValid() && this.ContainsValue(range.Min, isInclusive) && this.ContainsValue(range.Max, isInclusive);
        }

        /// <summary>
        /// Sets the maximum value of the range
        /// </summary>
        /// <param name="value"></param>
        public virtual void SetMax(T value)
        {
            // No ordering check, so setting Max below Min makes IsValid return false.
            this.Max = value;
        }

        /// <summary>
        /// Sets the minimum of the range
        /// </summary>
        /// <param name="value"></param>
        public virtual void SetMin(T value)
        {
            this.Min = value;
        }

        /// <summary>
        /// Displays range information in the form [Min-Max]
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Example: Min 1.5 and Max 3 gives "[1.5 - 3]".
            return string.Format("[{0} - {1}]", this.Min, this.Max);
        }
    }
}

namespace Belrador.Common.Models
{
    public partial class Range<T> where T : System.IComparable<T>
    {
        /// <summary>
        /// Checks a value against Min and Max; inclusive lets the value equal either end.
        /// </summary>
        public bool ContainsValue(T value, bool isInclusive)
        {
            if (isInclusive)
                return this.Min.CompareTo(value) <= 0 && value.CompareTo(this.Max) <= 0;

            return this.Min.CompareTo(value) < 0 && value.CompareTo(this.Max) < 0;
        }
    }
}

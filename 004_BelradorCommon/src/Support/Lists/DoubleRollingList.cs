/*
 * Adds an average over the doubles a RollingList currently holds.
 */
namespace Belrador.Common.Support.Lists
{
    using System.Linq;

    public class DoubleRollingList : RollingList<double>
    {
        public DoubleRollingList(int maximumItems = 10)
            : base(maximumItems)
        {
        }

        public double Average()
        {
            // Enumerable.Average throws InvalidOperationException when the list holds no values.
            return Items.Average();
        }
    }
}

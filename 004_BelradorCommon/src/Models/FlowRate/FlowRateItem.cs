/*
 * Carries one flow-rate measurement keyed by an Id that is set once in the constructor; equality
 * compares only Id, so two items with the same Id but different readings count as equal.
 */
namespace Belrador.Common.Models.FlowRate
{
    using System;

    public class FlowRateItem: IEquatable<FlowRateItem>
    {
        public byte FinalDAC { get; set; }
        public double FlowRate { get; set; }
        public string Id { get; private set; }
        public double InitialSystemPressure { get; set; }

        public FlowRateItem(string id)
        {
            Id = id;
        }

        public bool Equals(FlowRateItem other)
        {
            if (other == null) return false;

            return (Id.Equals(other.Id));
        }
    }

}

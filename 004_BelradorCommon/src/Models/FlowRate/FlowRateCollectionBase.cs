/*
 * Holds FlowRateItem entries without duplicates, judged by Id through FlowRateItem.Equals, and
 * exposes the list to derived classes.
 */
namespace Belrador.Common.Models.FlowRate
{
    using System.Collections.Generic;
    using System.Linq;
    
    public abstract class FlowRateCollectionBase
    {
        private List<FlowRateItem> _Collection;

        public FlowRateCollectionBase()
        {
            _Collection = new List<FlowRateItem>();
        }

        public void Add(FlowRateItem item)
        {
            if (!_Collection.Contains(item)) _Collection.Add(item);
        }

        public FlowRateItem GetItem(string id)
        {
            // An empty list and a missing Id both give null; the null placeholder that
            // DefaultIfEmpty adds is filtered out.
            return _Collection
                    .DefaultIfEmpty()
                    .Where(i => i != null && i.Id == id)
                    .FirstOrDefault();
        }

        protected List<FlowRateItem> Collection
        {
            get { return _Collection; }
        }
    }
}

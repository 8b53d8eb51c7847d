/*
 * Keeps the most recent values up to a set maximum, dropping the oldest as new ones arrive, and
 * offers read access, search and removal over them. Subclasses reach the live list through the
 * protected Items property.
 */
namespace Belrador.Common.Support.Lists
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class RollingList<T>
    {
        private int _MaximumItems;

        private List<T> _Items;

        public RollingList(int maximumItems = 10)
        {
            _MaximumItems = maximumItems;
            _Items = new List<T>();
        }

        public int Count
        {
            get { return _Items.Count; }
        }

        public T First()
        {
            return _Items.First();
        }

        public T Last()
        {
            return _Items.Last();
        }

        public int MaximumItems
        {
            get { return _MaximumItems; }
            protected set { _MaximumItems = value; }
        }

        protected List<T> Items
        {
            get { return _Items; }
        }

        public void Add(T value)
        {
            // The new value is appended first, so the list briefly holds one extra before the
            // oldest at index 0 goes: with a maximum of 3, adding a, b, c, d leaves b, c, d.
            _Items.Add(value);
            if (_Items.Count > MaximumItems)
            {
                _Items.RemoveAt(0);
            }
        }

        public bool IsListFull()
        {
            // Becomes true once enough values have been added; after Remove or Clear it is false
            // until the list refills.
            if (_Items.Count == MaximumItems)
            {
                return true;
            }

            return false;
        }

        public void Clear()
        {
            _Items.Clear();
        }

        public bool Contains(T item)
        {
            return this.Items.Contains(item);
        }

        public T Item(int index)
        {
            return _Items[index];
        }

        public void Remove(T value)
        {
            if (this.Contains(value))
            {
                _Items.Remove(value);
            }
        }

        public T Max()
        {
            return _Items.Max();
        }

        public T Min()
        {
            return _Items.Min();
        }

        public ReadOnlyCollection<T> ReadOnlyItems()
        {
            // The wrapper views the live list, so later Adds show through it.
            return Items.AsReadOnly();
        }
    }
}

/*
 * Groups TreeItem rows under a dated header and reports which are selected. Items added to
 * Collection get the header's PropertyChanged handler, and removed items lose it. Any item change
 * is then raised again by the header, under a name that packs the item's ToString, the changed
 * property and its IsSelected value.
 */
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Belrador.Common.Models.TreeModels
{
    public class TreeHeader : BindableBase
    {
        private ObservableCollection<TreeItem> _Collection;
        private string _Date;

        public TreeHeader()
        {
            _Collection = new ObservableCollection<TreeItem>();
            Collection.CollectionChanged += Collection_CollectionChanged; ;
        }

        void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (INotifyPropertyChanged item in e.OldItems)
                    item.PropertyChanged -= item_PropertyChanged;
            }
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged item in e.NewItems)
                    item.PropertyChanged += item_PropertyChanged;
            }
        }

        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // For example, an item with Id 5 whose IsSelected turns true produces the name
            // "5,IsSelected,True". The cast assumes the sender is a TreeItem.
            OnPropertyChanged(String.Format("{0},{1},{2}", sender.ToString(), e.PropertyName, ((TreeItem)sender).IsSelected));
        }

        public ObservableCollection<TreeItem> Collection
        {
            get
            {
                return _Collection;
            }
        }

        /// <summary>
        /// This is recomputed on every read and holds the Ids of items with IsSelected true, in
        /// collection order. It is an empty list when none are selected.
        /// </summary>
        public List<int> SeletectedItems
        {
            get
            {
                return Collection.Where(t => t.IsSelected).Select(i => i.Id).ToList();
            }
        }

        public string Date
        {
            get
            {
                return _Date;
            }
            set
            {
                SetProperty(ref _Date, value);
            }
        }
        public override string ToString()
        {
            return "-1";
        }

    }
}

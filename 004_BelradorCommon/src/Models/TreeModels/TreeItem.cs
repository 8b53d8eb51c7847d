/*
 * One selectable, dated row of a tree. Id, Name, Date and IsSelected are each stored through
 * SetProperty, so bindings are told when they change.
 */
using System;
using Prism.Mvvm;

namespace Belrador.Common.Models.TreeModels
{
    public class TreeItem : BindableBase
    {
        private DateTime _Date;
        private int _Id;
        private string _Name;
        private bool _IsSelected;

        public DateTime Date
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

        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                SetProperty(ref _Id, value);
            }
        }
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                SetProperty(ref _Name, value);
            }
        }
        /// <summary>
        /// SetProperty raises a change only when the value differs. Setting IsSelected to its
        /// current value therefore notifies neither bindings nor a TreeHeader holding this item.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                SetProperty(ref _IsSelected, value);
            }
        }
        /// <summary>
        /// Returns the Id as text, which TreeHeader puts first in the change name it raises for
        /// this item.
        /// </summary>
        public override string ToString()
        {
            return Id.ToString();
        }
    }
}

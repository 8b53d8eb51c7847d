/*
 * Makes a group of same-typed properties, whose values are compared against true and false, behave
 * like radio buttons: setting one to true sets the rest to false through reflection. A dictionary
 * keyed by property name mirrors each value. It is used to find the other items and to refuse
 * clearing the only selected one. Derived classes register names from an interface and route their
 * setters through SetPropertyAndEnforceRadioButtonLogic. They can also remember and later restore
 * the last selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Belrador.Common.Extensions;
using Belrador.MVVM.Events;
using Belrador.MVVM.Models.Base;
using Prism.Events;

namespace Belrador.Common.Modules.NavBar.Models.Base
{
    public abstract class NavBarBase<TEvent, TEventArgs, TValue> : GenericPubBindableBase<TEvent, TEventArgs, TValue> where TEvent : PubSubEvent<TEventArgs>, new() where TEventArgs : GenericChangedEventArgs<TValue>, IPropertyChangedEventArgs, new() where TValue : struct
    {
        /// <summary>
        /// Set only while DeselectAllItems runs, so that the last selected item can be cleared.
        /// </summary>
        private bool _AllowAllItemsToDeselect;
        /// <summary>
        /// Switch that keeps clearing of the only selected item allowed until it is disabled again.
        /// </summary>
        private bool _AlwaysAllowAllItemsToDeselect;
        /// <summary>
        /// Property name that SelectLastSelected sets back to true.
        /// </summary>
        private string _LastSelection;

        private bool _RememberLastSelectedItem;
        private object _DictLock = new object();

        /// <summary>
        /// Name-to-value mirror, filled by AddInterfacePropertiesToDictionary or replaced by
        /// SetValuesByPropertyNameDictionary.
        /// </summary>
        private Dictionary<string, TValue> _ValuesByPropertyName = new Dictionary<string, TValue>();

        public NavBarBase(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
            // All options start off: nothing is remembered, and the only selected item cannot be
            // cleared.
            DisableRememberLastSelectedItem();
            DisableAllowAllItemsToDeselect();
            DisableAlwaysAllowAllItemsToDeselect();

        }

        /// <summary>
        /// Every read of the dictionary in this class goes through this getter.
        /// </summary>
        private Dictionary<string, TValue> _SafeValuesByPropertyName
        {
            get
            {
                lock (_DictLock)
                {
                    return _ValuesByPropertyName;
                }
            }
        }

        public void EnableAlwaysAllowAllItemsToDeselect()
        {
            _AlwaysAllowAllItemsToDeselect = true;
        }

        public void DisableAlwaysAllowAllItemsToDeselect()
        {
            _AlwaysAllowAllItemsToDeselect = false;
        }

        protected void AddInterfacePropertiesToDictionary(System.Type navInterface)
        {
            PropertyInfo[] infos = navInterface.GetProperties();
            if (infos == null)
                return;

            if (infos.Length == 0)
                return;

            foreach (PropertyInfo item in infos)
            {
                // Only properties of exactly TValue are registered, each starting at the default
                // value; names already present keep their values.
                if (item.PropertyType != typeof(TValue))
                {
                    continue;
                }

                if (!_SafeValuesByPropertyName.ContainsKey(item.Name))
                {
                    _SafeValuesByPropertyName.Add(item.Name, default(TValue));
                }
            }
        }

        protected void DeselectAllItems()
        {
            // Lifts the guard so the last selected item can also be cleared.
            EnableAllowAllItemsToDeselect();
            List<string> deselectNames = new List<string>();

            // Names are copied first because each reflective set writes back into the dictionary,
            // and a Dictionary changed during enumeration throws.
            foreach (var item in _SafeValuesByPropertyName)
            {
                deselectNames.Add(item.Key);
            }

            Type t = this.GetType();

            foreach (var item in deselectNames)
            {
                // Names come from the interface but are looked up on the concrete type; names with
                // no matching property are skipped here.
                PropertyInfo pinfo = t.GetProperty(item);
                if (pinfo != null)
                    pinfo.SetValue(this, false);
            }

            DisableAllowAllItemsToDeselect();
        }

        /// <summary>
        /// Disables the notify method from updating the last selected property
        /// </summary>
        protected void DisableRememberLastSelectedItem()
        {
            _RememberLastSelectedItem = false;
        }

        /// <summary>
        /// Enables the notify method to update the last selected property
        /// </summary>
        protected void EnableRememberLastSelectedItem()
        {
            _RememberLastSelectedItem = true;
        }

        protected void SelectLastSelected()
        {
            Type t = this.GetType();
            // Needs a last selection from SetInitialLastSelection or SetLastSelected. Setting it
            // to true runs the radio logic, which deselects the rest.
            PropertyInfo pinfo = t.GetProperty(_LastSelection);
            pinfo.SetValue(this, true);
        }

        protected void SetInitialLastSelection(string propertyName)
        {
            // Sets the selection regardless of the remember flag.
            _LastSelection = propertyName;
        }

        protected void SetLastSelected(string propertyName)
        {
            if (_RememberLastSelectedItem)
                _LastSelection = propertyName;
        }

        protected virtual void SetPropertyAndEnforceRadioButtonLogic(ref TValue storageField, TValue value, [CallerMemberName] string propertyName = null)
        {
            // Refuses to clear the only selected item unless one of the two allow flags is on;
            // with A true and B false, setting A to false is ignored. The property name must
            // already be in the dictionary.
            if (GetIsOnlySelectedItem(propertyName) && value.Equals(false) && !_AllowAllItemsToDeselect && !_AlwaysAllowAllItemsToDeselect)
                return;

            if (SetProperty(ref storageField, value, propertyName))
            {
                // The mirror is updated before the other items are deselected, so when they are
                // cleared they no longer count as the only selection.
                UpdateValuesByPropertyNameDictionary(value, propertyName);
                RaiseOnPropertyChanged(value, propertyName);
            }

            //RADIO BUTTON LOGIC
            //IF ONE IS SET TO TRUE
            //THE REST ARE SET TO FALSE
            if (value.Equals(true))
            {
                // Runs even when SetProperty found no change, so reselecting an item still clears
                // any others.
                SetLastSelected(propertyName);
                DeselectAllOtherItems(propertyName);
            }
        }

        protected void SetValuesByPropertyNameDictionary(Dictionary<string, TValue> dictionary)
        {
            // Replaces the dictionary by reference, so later updates write into the caller's
            // instance.
            _ValuesByPropertyName = dictionary;
        }

        private void DeselectAllOtherItems(string propertyName)
        {
            // Names are copied first, for the same reason as in DeselectAllItems.
            List<string> deselectNames = new List<string>();

            foreach (var item in _SafeValuesByPropertyName)
            {
                if (item.Key == propertyName)
                    continue;

                deselectNames.Add(item.Key);
            }

            Type t = this.GetType();

            foreach (var item in deselectNames)
            {
                // Unlike DeselectAllItems, there is no null check, so every key must be a public
                // property of the concrete type.
                PropertyInfo pinfo = t.GetProperty(item);
                pinfo.SetValue(this, false);
            }
        }

        private void DisableAllowAllItemsToDeselect()
        {
            _AllowAllItemsToDeselect = false;
        }

        private void EnableAllowAllItemsToDeselect()
        {
            _AllowAllItemsToDeselect = true;
        }

        private bool GetIsOnlySelectedItem(string propertyName)
        {
            // True only when this item is set and no other item is.
            if (_SafeValuesByPropertyName[propertyName].Equals(false))
                return false;

            bool otherItemsAreSelected = _SafeValuesByPropertyName.Any(q => q.Key != propertyName && q.Value.Equals(true));

            if (otherItemsAreSelected)
                return false;

            return true;
        }

        private void UpdateValuesByPropertyNameDictionary(TValue value, string propertyName = null)
        {
            _SafeValuesByPropertyName[propertyName] = value;
        }
    }
}

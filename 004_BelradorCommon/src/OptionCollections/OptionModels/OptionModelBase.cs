using System;
using System.Linq;
using Prism.Mvvm;

namespace Belrador.Common.OptionCollections.OptionModels
{
    [Obsolete("Use OptionModelBase<TValue> instead")]
    public abstract class OptionModelBase : BindableBase
    {
        #region - Private Fields -

        private readonly string _DisplayName;

        #endregion
        #region - Constructors -

        /// <summary>
        /// Fixed display name used when no name is supplied to the constructor.
        /// </summary>
        public OptionModelBase()
        {
            _DisplayName = "Default";
        }

        public OptionModelBase(string displayName)
        {
            _DisplayName = displayName;
        }

        #endregion
        #region - Public Properties -

        public string DisplayName
        {
            get { return _DisplayName; }
        }
        #endregion
    }

    /// <summary>
    /// Base for one choice in a bindable option list: the menu name and the display text describe
    /// the choice, while Value is the data it stands for. Only IsVisible raises change
    /// notifications.
    /// </summary>
    public abstract class OptionModelBase<TValue> : BindableBase
    {
        #region - Private Fields -

        private string _MenuItemName;
        private string _DisplayName;
        private readonly TValue _Value;
        private bool _IsVisible;
        #endregion

        #region - Constructors -
        /// <summary>
        /// Parameterless constructor, used where an instance must be created without arguments; it
        /// leaves the names empty and Value at its type default.
        /// </summary>
        public OptionModelBase()
        {
            _MenuItemName = "";
            _DisplayName = "";
            _Value = default(TValue);
            _IsVisible = false;
        }

        /// <summary>
        /// The display name starts out equal to the menu item name.
        /// </summary>
        public OptionModelBase(string menuItemName, TValue value)
        {
            _MenuItemName = menuItemName;
            _DisplayName = menuItemName;
            _Value = value;
            _IsVisible = false;
        }

        public OptionModelBase(string menuItemName, string displayName, TValue value)
        {
            _MenuItemName = menuItemName;
            _DisplayName = displayName;
            _Value = value;
            _IsVisible = false;
        }

        #endregion
        #region - Public Properties -

        // this setter is to provide an alternative route to calling the constructor in a view model in order
        // to add each of these options.
        public void SetMenuItemName(string menuItemName)
        {
            // Neither setter raises PropertyChanged, so a view that is already bound does not
            // update when the name changes.
            _MenuItemName = menuItemName;
        }

        // this setter is to provide an alternative route to calling the constructor in a view model in order
        // to add each of these options.
        public void SetDisplayName(string displayName)
        {
            _DisplayName = displayName;
        }

        // this is the key in the key value pair
        public string MenuItemName
        {
            get { return _MenuItemName; }
        }

        // this is the 'value' in the key value pair
        // don't need a setter for this property.  it is immutable.
        public string DisplayName 
        {
            get { return _DisplayName; }
        }

        // this is the key value lookup of the option model and
        // can correlate to the data layers keys and values
        // while still being able to be manipulated for the UI
        // DONT NEED A SETTER FOR THIS PROPERTY.  Immutable.  only can be instantiated from the constructor.
        public TValue Value { get { return _Value; } }

        // defines if the combo box menu item is visible
        public bool IsVisible
        {
            get { return _IsVisible; }
            // SetProperty raises PropertyChanged only when the value actually changes.
            set { SetProperty(ref _IsVisible, value); }
        }
        #endregion
    }
}

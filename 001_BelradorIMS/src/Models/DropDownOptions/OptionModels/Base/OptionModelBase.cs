using Prism.Mvvm;

namespace Belrador.IMS.Models.DropDownOptions.OptionModels.Base
{
    /// <summary>
    /// This class serves as the base options used in most instrument control systems.
    /// </summary>
    /// <typeparam name="TValue">
    /// This represents the type of data to be configured as an option for an instrument control,
    /// such as an enumerator.
    /// </typeparam>
    public abstract class OptionModelBase<TValue> : BindableBase
    {
        #region Fields
        private readonly string _DisplayName;
        private readonly TValue _Value;
        #endregion

        #region Constructors
        /// <summary>
        /// This creates a default option.
        /// </summary>
        public OptionModelBase()
        {
            // "Default" with default(TValue). For an enum this is the member whose value is 0,
            // whatever that member is.
            _DisplayName = "Default";
            _Value = default(TValue);
        }

        /// <summary>
        ///  This creates an option given the specified display name and value of
        ///  the option.
        /// </summary>
        /// <param name="displayName">
        /// This is the name by which the user knows the option.
        /// </param>
        /// <param name="value">
        ///  The value of the option.  
        /// </param>
        public OptionModelBase(string displayName, TValue value)
        {
            // Both fields are readonly and set only here, so an option never changes after it is
            // built.
            _DisplayName = displayName;
            _Value = value;
        }

        #endregion

        #region Properties
        /// <summary>
        ///  The name the user knows the option as.
        /// </summary>
        public string DisplayName { get { return _DisplayName; } }

        /// <summary>
        /// The value of the option.
        /// </summary>
        public TValue Value { get { return _Value; } }

        #endregion
    }
}

using Belrador.MVVM.Attributes;
using Prism.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml.Serialization;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// The BindableBase class, modified to support validation
    /// </summary>
    public abstract class ValidatableBindableBase : BindableBase, IValidatableBindableBase
    {
        #region fields

        /// <summary>
        /// Holds all error state; ErrorsChanged, Errors and validation are delegated to it.
        /// </summary>
        private readonly BindableValidator _BindableValidator;

        private bool _IsDesignTime;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public ValidatableBindableBase()
        {
            _BindableValidator = new BindableValidator(this);
            
            // A throwaway DependencyObject is needed to query design mode; this must run on a
            // thread that can create WPF objects.
            IsDesignTime = DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        #endregion

        #region Virtual Methods

        /// <summary>
        /// Passes straight through to the validator's own range handling.
        /// </summary>
        protected void PreventInvalidRangeValues()
        {
            _BindableValidator.PreventInvalidRangeValues();
        }

        protected void AllowInvalidRangeValues()
        {
            _BindableValidator.AllowInvalidRangeValues();
        }

        #endregion

        #region Events

        /// <summary>
        /// Event raised from INotifyDataErrorInfo
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            // Handlers are stored on the validator, not on this object.
            add { _BindableValidator.ErrorsChanged += value; }
            remove { _BindableValidator.ErrorsChanged -= value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns a BindableValidator that can be used to enumerate over 
        /// the errors of any modeled object
        /// </summary>
        [XmlIgnore]
        [PublishIgnore]
        public BindableValidator Errors
        {
            get { return _BindableValidator; }
        }

        /// <summary>
        /// True if the model contains errors; otherwise, false.
        /// </summary>
        [XmlIgnore]
        [PublishIgnore]
        public bool HasErrors
        {
            // Counts properties that have errors, not individual messages.
            get { return Errors.Errors.Count > 0; }
        }

        /// <summary>
        /// True if the objects is currently in design mode otherwise, false.
        /// </summary>
        [XmlIgnore]
        [PublishIgnore]
        public bool IsDesignTime
        {
            get { return _IsDesignTime; }
            private set { _IsDesignTime = value; }
        }

        /// <summary>
        /// Gets or sets a flag that enables validation
        /// </summary>
        [XmlIgnore]
        [PublishIgnore]
        public bool IsValidationEnabled
        {
            get { return _BindableValidator.IsValidationEnabled; }
            set { _BindableValidator.IsValidationEnabled = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Enumerates all of the entity errors
        /// </summary>
        /// <returns>
        /// A dictionary containing all of the entity errors by property name
        /// </returns>
        public ReadOnlyDictionary<string, ReadOnlyCollection<string>> GetAllErrors()
        {
            return _BindableValidator.GetAllErrors();
        }

        /// <summary>
        /// Enumerates the errors for a given property name
        /// </summary>
        /// <returns>
        /// The collection of error strings
        /// </returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // The validator's indexer decides what an unknown or null name returns.
            return Errors[propertyName];
        }

        /// <summary>
        /// Convenience method to [re]apply de-serialized errors after construction
        /// </summary>
        /// <param name="entityErrors">The errors obtained from a call to GetAllErrors</param>
        public void SetAllErrors(IDictionary<string, ReadOnlyCollection<string>> entityErrors)
        {
            // Replaces the validator's state with errors saved by GetAllErrors, for example after
            // deserialization.
            _BindableValidator.SetAllErrors(entityErrors);
        }

        /// <summary>
        /// Validates all settable properties on the object that are decorated with the
        /// ValidationAttribute. All errors are automatically applied to the object. To validate a single property
        /// use the ValidateProperty method.
        /// </summary>
        /// <returns>True if validation succeeds; otherwise, false.</returns>
        public bool ValidateProperties()
        {
            return _BindableValidator.ValidateProperties();
        }

        /// <summary>
        /// Validates the specified property to ensure it passes all 
        /// decorated Validations defined in the data model.
        /// </summary>
        /// <param name="propertyName">Property to check.</param>
        /// <returns>True if all validations pass, otherwise false.</returns>
        /// <remarks><para>Use this method to validate a single property.  This method is most 
        /// commonly used in the set property method override within the BOTable object
        /// and will validate the property value before it's assigned.</para></remarks>
        public bool ValidateProperty(string propertyName)
        {
            // Reports success without checking when validation is disabled.
            return (_BindableValidator.IsValidationEnabled) ? _BindableValidator.ValidateProperty(propertyName) : true;
        }

        #endregion

        #region Overrides


        protected override bool SetProperty<T>(
            ref T storage,
            T value,
            [CallerMemberName] String propertyName = null)
        {
            // Validation runs only after the value is stored and PropertyChanged has fired, so
            // invalid values still reach storage and bindings.
            bool changed = base.SetProperty<T>(ref storage, value, propertyName);

            if (changed)
            {
                // A null or empty name would mean all properties; per-property validation is
                // skipped for it.
                if (!String.IsNullOrEmpty(propertyName))
                {
                    if (_BindableValidator.IsValidationEnabled)
                        _BindableValidator.ValidateProperty(propertyName);
                }
            }

            return changed;
        }

        #endregion

    }
}

/*
 * Keeps per-property DataAnnotations error lists for one entity, found by reflection on the
 * entity's runtime type. ValidateProperty, or ValidateProperties for every qualifying property,
 * may first clamp a [Range] value. It then runs Validator.TryValidateProperty and passes the
 * messages to SetErrors. SetErrors is the only place _Errors changes and ErrorsChanged fires.
 * SetAllErrors replaces the whole set through that same path, so each property whose errors differ
 * still raises its own event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// Validates an entity's properties against their DataAnnotations attributes and keeps the
    /// error messages per property name, raising ErrorsChanged when a property's errors change.
    /// With PreventInvalidRangeValues, a value outside a [Range] is first set back to the
    /// nearest bound.
    /// </summary>
    public class BindableValidator
    {
        #region Fields
        /// <summary>
        /// A single shared empty list, returned for any property with no errors, so callers never
        /// get null.
        /// </summary>
        private static readonly ReadOnlyCollection<string> NoErrors = new ReadOnlyCollection<string>(new string[0]);
        private readonly object _Entity;
        /// <summary>
        /// Holds only properties that currently have at least one error, because SetErrors removes
        /// a key when its list becomes empty.
        /// </summary>
        private readonly Dictionary<string, ReadOnlyCollection<string>> _Errors = new Dictionary<string, ReadOnlyCollection<string>>();
        /// <summary>
        /// Starts false, so clamping happens only after PreventInvalidRangeValues is called.
        /// </summary>
        private bool _IsRangeEnforced;
        #endregion

        #region Ctor
        /// <summary>
        /// The entity is stored as object and read only through reflection; ErrorsChanged reports
        /// it as the sender.
        /// </summary>
        public BindableValidator(INotifyPropertyChanged entity)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            _Entity = entity;
            IsValidationEnabled = true;
        }
        #endregion

        #region Events
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        #endregion

        #region Properties
        public IDictionary<string, ReadOnlyCollection<string>> Errors { get { return _Errors; } }

        public bool IsValidationEnabled { get; set; }

        /// <summary>
        /// Returns NoErrors for a null name or for a property without errors, so bindings can
        /// always enumerate the result.
        /// </summary>
        public ReadOnlyCollection<string> this[string propertyName]
        {
            get
            {
                ReadOnlyCollection<string> errors;
                return propertyName != null && _Errors.TryGetValue(propertyName, out errors) ? errors : NoErrors;
            }
        }
        #endregion

        #region Methods
        public void AllowInvalidRangeValues()
        {
            _IsRangeEnforced = false;
        }

        public void PreventInvalidRangeValues()
        {
            _IsRangeEnforced = true;
        }

        public ReadOnlyDictionary<string, ReadOnlyCollection<string>> GetAllErrors()
        {
            return new ReadOnlyDictionary<string, ReadOnlyCollection<string>>(new Dictionary<string, ReadOnlyCollection<string>>(_Errors));
        }

        /// <summary>
        /// The keys are the union of old and new names, so a property missing from entityErrors is
        /// cleared to NoErrors. ToList takes a snapshot first, because SetErrors adds and removes
        /// _Errors keys during the loop. A null entityErrors throws from Union.
        /// </summary>
        public void SetAllErrors(IDictionary<string, ReadOnlyCollection<string>> entityErrors)
        {
            foreach (string propertyName in _Errors.Keys.Union(entityErrors.Keys).ToList())
            {
                ReadOnlyCollection<string> errors;
                SetErrors(propertyName, entityErrors.TryGetValue(propertyName, out errors) ? errors : NoErrors);
            }
        }

        /// <summary>
        /// Uses &amp;= rather than &amp;&amp;, so every property is validated and its errors
        /// recorded even after the first failure. Only writable, non-indexed properties that carry
        /// a ValidationAttribute, inherited ones included, are checked.
        /// </summary>
        public bool ValidateProperties()
        {
            bool isValid = true;
            foreach (PropertyInfo property in _Entity.GetType().GetProperties())
            {
                if (property.CanWrite && property.GetIndexParameters().Length == 0 && property.IsDefined(typeof(ValidationAttribute), true))
                    isValid &= ValidateProperty(property.Name);
            }
            return isValid;
        }

        public bool ValidateProperty(string propertyName)
        {
            PropertyInfo property = _Entity.GetType().GetProperty(propertyName);
            if (property == null) throw new ArgumentException("No property " + propertyName, "propertyName");

            // Clamping runs before validation, so a corrected value is validated and no Range
            // error is recorded for it.
            if (_IsRangeEnforced) ClampToRange(property);

            var results = new List<ValidationResult>();
            // MemberName tells the validator which property's attributes to apply to the value
            // just read.
            Validator.TryValidateProperty(property.GetValue(_Entity), new ValidationContext(_Entity) { MemberName = propertyName }, results);
            SetErrors(propertyName, new ReadOnlyCollection<string>(results.Select(r => r.ErrorMessage).ToList()));
            return results.Count == 0;
        }

        /// <summary>
        /// Example: with [Range(0, 10)] on an int holding 15, the bounds are converted to int and
        /// the property is set to 10. For an int? the underlying int is used. A null value, or one
        /// that is not IComparable, is left alone. Convert.ChangeType throws when a bound cannot be
        /// converted to the property's type.
        /// </summary>
        private void ClampToRange(PropertyInfo property)
        {
            var range = property.GetCustomAttribute<RangeAttribute>(true);
            var value = property.GetValue(_Entity) as IComparable;
            if (range == null || value == null) return;

            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            object minimum = Convert.ChangeType(range.Minimum, type, CultureInfo.InvariantCulture);
            object maximum = Convert.ChangeType(range.Maximum, type, CultureInfo.InvariantCulture);
            if (value.CompareTo(minimum) < 0)
                property.SetValue(_Entity, minimum);
            else if (value.CompareTo(maximum) > 0)
                property.SetValue(_Entity, maximum);
        }

        /// <summary>
        /// Nothing happens when the new messages equal the current ones in the same order. This
        /// keeps repeated validation from raising ErrorsChanged.
        /// </summary>
        private void SetErrors(string propertyName, ReadOnlyCollection<string> errors)
        {
            ReadOnlyCollection<string> current = this[propertyName];
            if (current.SequenceEqual(errors)) return;

            if (errors.Count == 0) _Errors.Remove(propertyName);
            else _Errors[propertyName] = errors;

            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            var handler = ErrorsChanged;
            if (handler != null) handler(_Entity, new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion
    }
}

/*
 * Describes a bindable model that exposes its BindableValidator and forwards the validator's
 * validation and error-set operations.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// A bindable model validated with DataAnnotations (see ValidatableBindableBase).
    /// </summary>
    public interface IValidatableBindableBase : INotifyDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// The same validator object whose ErrorsChanged supplies INotifyDataErrorInfo.
        /// </summary>
        BindableValidator Errors { get; }
        bool IsValidationEnabled { get; set; }

        ReadOnlyDictionary<string, ReadOnlyCollection<string>> GetAllErrors();
        void SetAllErrors(IDictionary<string, ReadOnlyCollection<string>> entityErrors);
        bool ValidateProperties();
        bool ValidateProperty(string propertyName);
    }
}

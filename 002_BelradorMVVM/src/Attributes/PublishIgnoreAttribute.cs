using System;

namespace Belrador.MVVM.Attributes
{
    /// <summary>
    /// An attribute used when publishing a property changed. If set on the property, the value that would be published will not be published.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter
    | AttributeTargets.Property | AttributeTargets.ReturnValue)]
    public class PublishIgnoreAttribute : Attribute
    {
        #region Ctor

        public PublishIgnoreAttribute()
        {
        }

        #endregion

        #region Properties
        #endregion

        #region Methods
        #endregion

    }
}

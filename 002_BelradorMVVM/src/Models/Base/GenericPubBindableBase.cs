using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;

namespace Belrador.MVVM.Models.Base
{
    using Belrador.MVVM.Events;

    /// <summary>
    /// Base class used to perform operations when a property has changed.
    /// An event aggregator will automatically publish the changed property.
    /// Propert changed automatically provides the name of the property that changed.
    /// </summary>
    /// <typeparam name="TEvent">The event type</typeparam>
    /// <typeparam name="TEventArgs">The type of event args that are published with the event</typeparam>
    /// <typeparam name="TValue">The datatype of the value being set</typeparam>
    public abstract class GenericPubBindableBase<TEvent, TEventArgs, TValue> : PubBindableBase<TEvent, TEventArgs>, IDisposable
        where TEvent : PubSubEvent<TEventArgs>, new()
        where TEventArgs : GenericChangedEventArgs<TValue>, IPropertyChangedEventArgs, new()
    {
        #region Fields

        /// <summary>
        /// Names of properties found on both a cached interface and the concrete type;
        /// RefreshInterface() re-publishes these. Duplicates are never added.
        /// </summary>
        private List<String> _Properties;

        // To detect redundant calls
        private bool _Disposed = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventAggregator">The event aggregator to use for messaging</param>
        public GenericPubBindableBase(EventAggregator eventAggregator) : base(eventAggregator)
        {
            _Properties = new List<string>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Caches all properties to reflect on during RefreshInterface invocation
        /// </summary>
        protected void CacheInterface(Type type)
        {
            // Throws for null or non-interface types, so only interface contracts can be cached.
            ValidateType(type);

            foreach (PropertyInfo infoType in type.GetProperties())
            {
                var propName = infoType.Name;
                // Looks the name up on the runtime type, so a property the interface declares but
                // this object does not expose publicly is skipped.
                PropertyInfo info = this.GetType().GetProperty(propName);

                if (info != null)
                {
                    if (!_Properties.Contains(propName))
                        _Properties.Add(propName);
                }

            }
        }

        /// <summary>
        /// Invokes the property changed method.
        /// </summary>
        /// <param name="value">The current value of the property</param>
        /// <param name="propertyName">The name of the current property</param>
        /// <param name="sender">The object raising the event</param>
        protected void RaiseOnPropertyChanged(TValue value, [CallerMemberName]string propertyName = null, Object sender = null)
        {
            var args = CreateEventArgs(value, propertyName, sender);

            // After Dispose the aggregator is null, so raising a change becomes a silent no-op.
            if (EventAggregator != null)
                EventAggregator.GetEvent<TEvent>().Publish(args);
        }

        /// <summary>
        /// Invokes the property changed method using strongly typed reflection.
        /// </summary>
        /// <typeparam name="T">The datatype being passed in.</typeparam>
        /// <param name="value">The current value of the property</param>
        /// <param name="propertyExpression">The strongly-typed property name.</param>
        /// <param name="sender">The object raising the event</param>
        protected void RaiseOnPropertyChanged<T>(TValue value, Expression<Func<T>> propertyExpression, Object sender = null)
        {
            // Turns an expression such as () => Name into "Name" and then takes the same path as
            // the CallerMemberName overload.
            string propertyName = PropertySupport.ExtractPropertyName(propertyExpression);

            RaiseOnPropertyChanged(value, propertyName, sender);
        }

        /// <summary>
        /// Creates the event args to publish with the appropriate event.
        /// </summary>
        /// <remarks>Override this method to ensure custom EventArgs are published.</remarks>
        /// <param name="value">The current value of the property</param>
        /// <param name="propertyName">The name of the property to publish the event args to</param>
        /// <param name="sender">The object raising the event</param>
        /// <returns></returns>
        protected virtual TEventArgs CreateEventArgs(TValue value, [CallerMemberName]string propertyName = null, Object sender = null)
        {
            object[] args = { value, propertyName, sender };
            // Picks the TEventArgs constructor that takes (value, propertyName, sender). If
            // TEventArgs has no such constructor, this throws at runtime even though the new()
            // constraint is met. A null value or sender can make the overload choice ambiguous.
            return (TEventArgs)Activator.CreateInstance(typeof(TEventArgs), args);
        }

        /// <summary>
        /// Updates the interface supported by the concrete type rasing OnChangedProperty.
        /// </summary>
        protected void RefreshInterface()
        {
            // Throws if called after Dispose, because the list is set to null there.
            foreach (string propName in _Properties)
            {
                PropertyInfo info = this.GetType().GetProperty(propName);

                if (info != null)
                {
                    // Only properties typed exactly as TValue are published. Derived or nullable
                    // variants do not match, so they are skipped.
                    if (info.PropertyType == typeof(TValue))
                    {
                        TValue value = (TValue)info.GetValue(this);

                        RaiseOnPropertyChanged(value, propName);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the interface supported by the concrete type rasing OnChangedProperty.
        /// </summary>
        protected void RefreshInterface(Type type)
        {
            ValidateType(type);

            // Unlike the parameterless overload, this reflects on the given interface every time
            // and does not use the cache.
            foreach(PropertyInfo infoType in type.GetProperties())
            {
                var propName = infoType.Name;
                PropertyInfo info = this.GetType().GetProperty(propName);

                if (info != null)
                {
                    if (info.PropertyType == typeof(TValue))
                    {
                        TValue value = (TValue)info.GetValue(this);

                        RaiseOnPropertyChanged(value, propName);
                    }
                }

            }
        }

        private void ValidateType(Type type)
        {
            if (type == null) throw new ArgumentNullException("type");

            if (!type.IsInterface) throw new ArgumentException("Only interface types supported.");
        }

        #region IDisposable

        // This code added to correctly implement the disposable pattern.
        ~GenericPubBindableBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clearing the list and dropping the aggregator happens even when called from the
        /// finalizer; neither touches other finalizable objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed)
                return;

            if (disposing)
            {
            }

            if (_Properties != null)
            {
                _Properties.Clear();
                _Properties = null;
            }

            // Nulls the aggregator so later RaiseOnPropertyChanged calls publish nothing.
            SetEventAggregator(null);

            _Disposed = true;
        }

        #endregion

        #endregion
    }
}

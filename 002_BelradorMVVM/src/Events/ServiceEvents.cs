/*
 * Defines the event-argument types published through Prism's event aggregator: each carries a
 * property name, and the generic forms also carry an optional sender, a value and, in the
 * two-parameter form, a filter. Every argument type derives from the local
 * PropertyChangedEventArgs, which implements the marker interface IPropertyChangedEventArgs so
 * that generic constraints can require it. PropertyChangedEvent is the one concrete event defined
 * here, and it carries that local argument type.
 */
using Prism.Events;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Belrador.MVVM.Events
{
    /// <summary>
    /// Filter is the only member declared here; TValue appears only as a type parameter, so the
    /// implementing class decides where the value is stored.
    /// </summary>
    public interface IGenericChangedEventArgs<TValue, TFilter> : IPropertyChangedEventArgs
    {
        #region Properties

        /// <summary>
        /// Gets the filter.
        /// </summary>
        /// <value>The filter.</value>
        TFilter Filter { get; }

        #endregion
    }

    public interface IGenericChangedEventArgs<TValue> : IPropertyChangedEventArgs
    {
    }

    /// <summary>
    /// Marker interface with no members, used as a generic constraint on event-argument types.
    /// </summary>
    public interface IPropertyChangedEventArgs
    {
    }

    /// <summary>
    /// Inside this namespace, the local PropertyChangedEventArgs takes precedence over the
    /// System.ComponentModel import, so this class derives from the local type.
    /// </summary>
    public abstract class GenericChangedEventArgs<TValue, TFilter> : PropertyChangedEventArgs, IGenericChangedEventArgs<TValue, TFilter>
    {
        #region Ctor

        /// <summary>
        /// Goes through the local base's parameterless constructor, so the property name is
        /// string.Empty and Sender, Value and Filter keep their default values.
        /// </summary>
        public GenericChangedEventArgs() : base()
        {
        }

        public GenericChangedEventArgs([CallerMemberName] string propertyName = null) : this(default(TValue), default(TFilter), propertyName)
        {
        }

        public GenericChangedEventArgs(TValue value, TFilter filter, [CallerMemberName] string propertyName = null) : this(value, filter, propertyName, null)
        {
        }

        public GenericChangedEventArgs([CallerMemberName] string propertyName = null, object sender = null) : this(default(TValue), default(TFilter), propertyName, sender)
        {
        }

        /// <summary>
        /// Every constructor except the parameterless one ends here, where the name goes to the
        /// base and the three values are stored.
        /// </summary>
        public GenericChangedEventArgs(TValue value, TFilter filter, [CallerMemberName] string propertyName = null, object sender = null) : base(propertyName)
        {
            this.Sender = sender;
            this.Value = value;
            this.Filter = filter;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the sender object.
        /// </summary>
        /// <value>The sender.</value>
        public virtual object Sender { get; private set; }

        /// <summary>
        /// Gets the value of the event
        /// </summary>
        /// <value>The value.</value>
        public virtual TValue Value { get; private set; }

        /// <summary>
        /// Gets a value used to filter events
        /// </summary>
        /// <value>The filter.</value>
        public virtual TFilter Filter { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Example: Value 5 and Filter "A" give "Value: 5 - Filter: A"; a null Value or Filter is
        /// formatted as empty text.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Value: {0} - Filter: {1}", Value, Filter);
        }

        #endregion
    }

    public abstract class GenericChangedEventArgs<TValue> : PropertyChangedEventArgs, IGenericChangedEventArgs<TValue>
    {
        #region Ctor

        /// <summary>
        /// This parameterless constructor satisfies the new() constraint that
        /// GenericPubBindableBase places on its TEventArgs.
        /// </summary>
        public GenericChangedEventArgs() : base()
        {
        }

        public GenericChangedEventArgs([CallerMemberName] string propertyName = null) : base(propertyName)
        {
        }

        public GenericChangedEventArgs(TValue value, [CallerMemberName] string propertyName = null) : base(propertyName)
        {
            this.Value = value;
        }

        /// <summary>
        /// Has the (value, name, sender) shape that GenericPubBindableBase.CreateEventArgs passes
        /// to Activator.CreateInstance, so derived argument types need a constructor with this same
        /// signature.
        /// </summary>
        public GenericChangedEventArgs(TValue value, [CallerMemberName] string propertyName = null, object sender = null) : base(propertyName)
        {
            this.Sender = sender;
            this.Value = value;
        }

        public GenericChangedEventArgs([CallerMemberName] string propertyName = null, object sender = null) : base(propertyName)
        {
            this.Sender = sender;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the sender object.
        /// </summary>
        /// <value>The sender.</value>
        public virtual object Sender { get; private set; }

        /// <summary>
        /// Gets the value of the event
        /// </summary>
        /// <value>The value.</value>
        public virtual TValue Value { get; private set; }

        #endregion

        #region Method

        public override string ToString()
        {
            // Returns empty text for a null reference Value; for a value-type TValue the
            // comparison is never true and ToString is always called.
            return Value == null ? string.Empty : Value.ToString();
        }

        #endregion
    }

    /// <summary>
    /// PubBindableBase publishes this event and the non-generic SubBindableBase subscribes to it.
    /// </summary>
    public class PropertyChangedEvent : PubSubEvent<PropertyChangedEventArgs> { }

    public class PropertyChangedEventArgs : System.ComponentModel.PropertyChangedEventArgs, IPropertyChangedEventArgs
    {
        #region Ctor

        /// <summary>
        /// Uses an empty name rather than null.
        /// </summary>
        public PropertyChangedEventArgs() : base(string.Empty)
        {
        }

        /// <summary>
        /// When called from inside a property, CallerMemberName supplies that property's name.
        /// </summary>
        public PropertyChangedEventArgs([CallerMemberName] string propertyName = null) : base(propertyName)
        {
        }

        #endregion

    }
}

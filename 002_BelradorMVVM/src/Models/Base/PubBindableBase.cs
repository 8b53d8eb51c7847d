using Belrador.MVVM.Events;
using Prism.Mvvm;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// This class implements a simple event aggregator for property changed events
    /// </summary>
    public abstract class PubBindableBase : EventAggregatorBindableBase
    {
        #region Ctor

        public PubBindableBase(Prism.Events.EventAggregator eventAggregator) : base(eventAggregator)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises a strongly-typed PropertyChangedEvent and name of the property that updated
        /// </summary>
        /// <typeparam name="T">The type of property that has a new value</typeparam>
        /// <param name="propertyExpression">The property expression. Example: () => PropertyName</param>
        protected void RaiseOnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // Publishes only the name on the shared PropertyChangedEvent, so every subscriber to
            // that event receives changes from all publishers and must filter by name.
            var propertyName = Prism.Mvvm.PropertySupport.ExtractPropertyName(propertyExpression);

            if (EventAggregator != null)
                EventAggregator.GetEvent<PropertyChangedEvent>().Publish(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Publishes the OnPropertyChanged event using CallerMemberName
        /// </summary>
        /// <param name="propertyName">The name of the property raising the event using CallerMemberName</param>
        protected void RaiseOnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Unlike BindableBase.OnPropertyChanged, this does not raise INotifyPropertyChanged;
            // bindings on this object are not updated.
            if (EventAggregator != null)
                EventAggregator.GetEvent<PropertyChangedEvent>().Publish(new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}

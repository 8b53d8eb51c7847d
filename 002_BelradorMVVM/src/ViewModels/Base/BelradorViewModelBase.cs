using System.ComponentModel;
using System.Windows;
using Belrador.MVVM.Models.Base;
using Prism.Events;

namespace Belrador.MVVM.ViewModels.Base
{
    /// <summary>
    /// Base view model: an event aggregator holder (null allowed) that knows whether it runs in
    /// the designer.
    /// </summary>
    public abstract class BelradorViewModelBase : EventAggregatorBindableBase
    {
        #region Ctor
        public BelradorViewModelBase()
        {
            IsDesignTime = DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        public BelradorViewModelBase(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
            IsDesignTime = DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }
        #endregion

        #region Properties
        public bool IsDesignTime { get; private set; }
        #endregion
    }
}

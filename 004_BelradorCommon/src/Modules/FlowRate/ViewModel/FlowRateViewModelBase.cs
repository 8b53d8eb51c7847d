/*
 * Mirrors FlowController's published state for data binding. It subscribes to FlowEvent and copies
 * each FlowData snapshot into change-notifying properties, and the getters apply rounding. In
 * design mode no subscription is made and DACPercentage reports zero. All setters are private, so
 * derived classes can only read these values.
 */
using System;
using Belrador.Common.Modules.FlowRate.Events;
using Belrador.Common.Modules.FlowRate.Interfaces;
using Belrador.MVVM.ViewModels.Base;
using Prism.Events;

namespace Belrador.Common.Modules.FlowRate.ViewModel
{
    public abstract class FlowRateViewModelBase : BelradorViewModelBase, IFlowRateViewModel
    {
        private byte _Dac;
        private double _FlowRate;
        private double _FlowRateSetpoint;
        private bool _IsFlowing;
        private double _Volume;
        private double _VolumeSetpoint;

        /// <summary>
        /// The parameterless constructor makes no subscription, so the properties keep their
        /// defaults.
        /// </summary>
        public FlowRateViewModelBase()
        {
        }

        public FlowRateViewModelBase(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
            // Designer instances skip the subscription.
            if (IsDesignTime)
                return;

            SubscribeToEventAggregator(eventAggregator);
        }

        public byte DAC
        {
            get { return _Dac; }
            private set
            {
                if (SetProperty(ref _Dac, value))
                {
                    // DACPercentage derives from DAC, so its change notification is raised here.
                    OnPropertyChanged("DACPercentage");
                }
            }
        }

        public int DACPercentage
        {
            get
            {
                if (IsDesignTime)
                    return 0;

                // Truncates to a whole percent: DAC 128 gives 50.19 and then 50.
                return (int)((DAC / 255.0) * 100);
            }
        }

        public double FlowRate
        {
            // The raw value is stored and compared; only the getter rounds, to one decimal, using
            // the default to-even midpoint rule.
            get { return Math.Round(_FlowRate, 1); }
            private set
            {
                SetProperty(ref _FlowRate, value);
            }
        }

        public double FlowRateSetpoint
        {
            get { return Math.Round(_FlowRateSetpoint, 0); }
            private set
            {
                SetProperty(ref _FlowRateSetpoint, value);
            }
        }

        public bool IsFlowing
        {
            get { return _IsFlowing; }
            private set
            {
                SetProperty(ref _IsFlowing, value);
            }
        }

        public double Volume
        {
            get { return Math.Round(_Volume, 0); }
            private set
            {
                SetProperty(ref _Volume, value);
            }
        }

        public double VolumeSetpoint
        {
            get { return Math.Round(_VolumeSetpoint, 0); }
            private set
            {
                SetProperty(ref _VolumeSetpoint, value);
            }
        }

        private void OnFlowChanged(FlowChanged obj)
        {
            if (IsDesignTime)
                return;

            FlowRate = obj.Data.FlowRate;
            FlowRateSetpoint = obj.Data.FlowRateSetpoint;
            // Volume receives the controller's total volume, not only the current run.
            Volume = obj.Data.Volume;
            VolumeSetpoint = obj.Data.VolumeSetpoint;
            DAC = obj.Data.DAC;
            IsFlowing = obj.Data.IsFlowing;
        }

        #region EventSubscription

        private void SubscribeToEventAggregator(EventAggregator eventAggregator)
        {
            // Checks the argument but subscribes through the inherited EventAggregator property.
            if (eventAggregator != null)
                EventAggregator.GetEvent<FlowEvent>().Subscribe(OnFlowChanged);
        }

        private void UnsubscribeToEventAggregator()
        {
            // Removes the same handler through the inherited aggregator.
            if (EventAggregator != null)
                EventAggregator.GetEvent<FlowEvent>().Unsubscribe(OnFlowChanged);
        }

        #endregion EventSubscription
    }
}

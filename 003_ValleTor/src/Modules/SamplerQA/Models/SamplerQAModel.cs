/*
 * Holds the sampler QA settings as a bindable model: canister count, size and volume type, a
 * custom volume, duration and several flow rates. Each setter goes through Prism's SetProperty, so
 * bound views are notified only when a value actually changes. SetDefaultValues fills a fresh
 * instance with starting values, and ShallowClone gives an independent copy of the field values.
 */
using System;
using Belrador.Common.Infrastructure.Enums;
using Belrador.MVVM.Interfaces;
using Belrador.MVVM.Models;
using Prism.Mvvm;

namespace ValleTor.Modules.SamplerQA.Models
{
    public class SamplerQAModel : BindableBase, ISamplerQAModel, IFileModel<SamplerQAModel>, IShallowCloneable<SamplerQAModel>
    {
        #region fields

        private int _Canisters;
        private double _CanisterSize;
        private VolumeTypes _CanisterVolume;
        private double _CustomVolume;
        private Double _Duration;
        private Double _Flowrate;
        /// <summary>
        /// Stored next to CustomVolume, but nothing in this class chooses between CustomVolume and
        /// the CanisterVolumeType value; callers decide which applies.
        /// </summary>
        private bool _IsCustomVolume;
        /// <summary>
        /// Only a flag; Duration is never converted here, so a Duration of 24 stays 24 whether this
        /// is true or false.
        /// </summary>
        private bool _IsDurationHours;

        private double _MFCMaxFlowRate;

        private Double _TotalFlowRate;
        #endregion fields

        #region properties

        public int Canisters
        {
            get { return _Canisters; }
            set
            {
                // SetProperty compares old and new values with the default equality comparer. It
                // stores the value and raises PropertyChanged only when they differ, so assigning
                // the same value does nothing.
                SetProperty(ref _Canisters, value);
            }
        }

        public double CanisterSize
        {
            get { return _CanisterSize; }
            set
            {
                SetProperty(ref _CanisterSize, value);
            }
        }

        public VolumeTypes CanisterVolumeType
        {
            get { return _CanisterVolume; }
            set
            {
                SetProperty(ref _CanisterVolume, value);
            }
        }

        public double CustomVolume
        {
            get { return _CustomVolume; }
            set
            {
                SetProperty(ref _CustomVolume, value);
            }
        }

        public Double Duration
        {
            get { return _Duration; }
            set
            {
                SetProperty(ref _Duration, value);
            }
        }

        public Double FlowRate
        {
            get { return _Flowrate; }
            set
            {
                SetProperty(ref _Flowrate, value);
            }
        }

        public bool IsCustomVolume
        {
            get { return _IsCustomVolume; }
            set
            {
                SetProperty(ref _IsCustomVolume, value);
            }
        }

        public bool IsDurationHours
        {
            get { return _IsDurationHours; }
            set
            {
                SetProperty(ref _IsDurationHours, value);
            }
        }

        public double MFCMaxFlowRate
        {
            get { return _MFCMaxFlowRate; }
            set
            {
                SetProperty(ref _MFCMaxFlowRate, value);
            }
        }

        public Double TotalFlowRate
        {
            get { return _TotalFlowRate; }
            set
            {
                SetProperty(ref _TotalFlowRate, value);
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Assigning through the properties rather than the fields means each default raises
        /// PropertyChanged. On a new instance every field starts at 0, false or the enum's zero
        /// value, so each assignment that differs from that notifies.
        /// </summary>
        public void SetDefaultValues()
        {
            FlowRate = 3.5;
            Canisters = 5;
            CanisterSize = 6000;
            CanisterVolumeType = VolumeTypes.NinetySix;
            CustomVolume = 6000;
            IsCustomVolume = false;
            IsDurationHours = true;
            TotalFlowRate = 20;
            Duration = 24;
            MFCMaxFlowRate = 50;
        }

        /// <summary>
        /// MemberwiseClone copies every field. All of this class's fields are value types, so later
        /// edits to the clone don't reach the original. The inherited PropertyChanged delegate is
        /// copied as well, so handlers subscribed to the original also hear the clone's changes.
        /// </summary>
        public SamplerQAModel ShallowClone()
        {
            return (SamplerQAModel)this.MemberwiseClone();
        }
        #endregion methods
    }
}

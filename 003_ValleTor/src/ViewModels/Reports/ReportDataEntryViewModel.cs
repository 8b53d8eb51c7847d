/*
 * Wraps the shared CoreViewModel and its MethodViewModel for the report data-entry tabs. Canister
 * and method values pass through to them, and their change notifications are forwarded under the
 * same names. Canister size is driven by a selected VolumeTypes value: a fixed selection takes its
 * size from GetMaskedVolumeML, while Custom makes the locally held CustomVolume the size. A reset
 * signal from the core restores a 6000 custom volume and the Canister6L selection.
 */
using Belrador.Common.Extensions;
using Belrador.Common.Infrastructure.Enums;
using Belrador.MVVM.ViewModels.Base;
using ValleTor.ViewModels.Core;
using System.ComponentModel;

namespace ValleTor.ViewModels.Reports
{
    /// <summary>
    /// ReportViewModel properties that are editable via UI tabs.
    /// </summary>
    public class ReportDataEntryViewModel : BelradorViewModelBase
    {
        #region Fields

        private readonly CoreViewModel _Core;
        private VolumeTypes _CanisterVolume;
        private double _CustomVolume;
        private bool _IsCustomVolume;

        #endregion Fields

        #region Constructors

        public ReportDataEntryViewModel()
        {
        }

        internal ReportDataEntryViewModel(CoreViewModel core)
        {
            _Core = core;
            _Core.PropertyChanged += Core_PropertyChanged;
            _Core.MethodViewModel.PropertyChanged += MethodViewModel_PropertyChanged;
        }

        #endregion Constructors

        #region Properties

        public string CanisterId
        {
            get { return _Core.CanisterId; }
            set { _Core.CanisterId = value; }
        }

        public double CanisterSizeCC
        {
            get { return _Core.CanisterSizeCC; }
            set { _Core.CanisterSizeCC = value; }
        }

        /// <summary>
        /// Acts only when SetProperty reports a change, so reselecting the current volume type
        /// neither rewrites CanisterSizeCC nor toggles IsCustomVolume.
        /// </summary>
        public VolumeTypes CanisterVolume
        {
            get { return _CanisterVolume; }
            set
            {
                if (SetProperty(ref _CanisterVolume, value))
                {
                    if (value == VolumeTypes.Custom)
                    {
                        IsCustomVolume = true;
                        CanisterSizeCC = CustomVolume;
                    }
                    else
                    {
                        IsCustomVolume = false;
                        CanisterSizeCC = value.GetMaskedVolumeML();
                    }
                }
            }
        }

        /// <summary>
        /// Kept locally while another type is selected, so choosing Custom later applies the last
        /// entered value; for example, entering 4500 under Canister6L leaves the size alone until
        /// Custom is chosen.
        /// </summary>
        public double CustomVolume
        {
            get { return _CustomVolume; }
            set
            {
                if (SetProperty(ref _CustomVolume, value))
                {
                    if (IsCustomVolume)
                    {
                        CanisterSizeCC = value;
                    }
                }
            }
        }

        public bool IsCustomVolume
        {
            get { return _IsCustomVolume; }
            private set { SetProperty(ref _IsCustomVolume, value); }
        }

        public string ShortFileName
        {
            get { return _Core.MethodViewModel.ShortFileName; }
        }

        public double TargetFinalPsia
        {
            get { return _Core.MethodViewModel.TargetFinalPsia; }
            set { _Core.MethodViewModel.TargetFinalPsia = value; }
        }

        #endregion Properties

        #region Methods

        private void Core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CanisterId":
                case "CanisterSizeCC":
                    {
                        OnPropertyChanged(e.PropertyName);
                        break;
                    }

                // CustomVolume is set first, so if Custom is selected the size passes through 6000
                // before Canister6L replaces it; if Canister6L is already selected, no change is
                // reported and CanisterSizeCC keeps its value.
                case "ReportDataEntriesReset":
                    {
                        CustomVolume = 6000;
                        CanisterVolume = VolumeTypes.Canister6L;
                        break;
                    }
            }
        }

        private void MethodViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty name means, by INotifyPropertyChanged convention, that every
            // property may have changed, so it is forwarded as-is to refresh all bindings.
            if (e.PropertyName == "ShortFileName"
                || string.IsNullOrEmpty(e.PropertyName)
                || e.PropertyName == "TargetFinalPsia")
            {
                OnPropertyChanged(e.PropertyName);
            }
        }

        #endregion Methods
    }
}

/*
 * Exposes a sampler QA method file (default extension "4700.SQA", kept in the methods folder) as
 * bindable properties that read and write an underlying SamplerQAModel. Most getters return fixed
 * placeholders when IsDesignTime is true and otherwise pass through to the model. The view model
 * listens to the model's PropertyChanged, re-derives CanisterSize when the volume choice changes,
 * refreshes the formatted duration, and re-raises every model change under the same name.
 * LoadDefaultFile either loads the default file or writes one from the model's defaults.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Xml.Serialization;
using Belrador.Common.Extensions;
using Belrador.Common.SharedObjects;
using ValleTor.Modules.SamplerQA.Models;
using Belrador.MVVM.ViewModels;
using Belrador.MVVM.ViewModels.Base;
using Prism.Mvvm;
using Belrador.Common.Infrastructure.Enums;

namespace ValleTor.Modules.SamplerQA.ViewModels
{
    public class SamplerQAViewModel : IOViewModelBase<SamplerQAModel>, IFileViewModel<SamplerQAModel>, ISamplerQAModel
    {
        private SamplerQAModel _Model;

        /// <summary>
        /// Assigning through the Model property, not the field, is what hooks Model_PropertyChanged
        /// to the new model.
        /// </summary>
        public SamplerQAViewModel()
        {
            if (IsDesignTime) return;
            DefaultExtension = "4700.SQA";
            DefaultSelectedExportFormat = "4700.SQA";
            DefaultFolder = BelradorPaths.Methods4700;
            Model = new SamplerQAModel();
        }

        public int Canisters
        {
            get
            {
                // Every pass-through below follows this pattern: the getter shows a fixed value
                // when IsDesignTime is true, while the setter always writes to the model.
                return (IsDesignTime) ? 0 : this._Model.Canisters;
            }
            set
            {
                this._Model.Canisters = value;
            }
        }

        public double CanisterSize
        {
            get
            {
                return (IsDesignTime) ? 0 : this._Model.CanisterSize;
            }
            set
            {
                this._Model.CanisterSize = value;
            }
        }

        public VolumeTypes CanisterVolumeType
        {
            get
            {
                return (IsDesignTime) ? VolumeTypes.mls6 : this._Model.CanisterVolumeType;
            }
            set
            {
                this._Model.CanisterVolumeType = value;
            }
        }

        public double CustomVolume
        {
            get
            {
                return (IsDesignTime) ? 6000 : this._Model.CustomVolume;
            }
            set
            {
                this._Model.CustomVolume = value;
            }
        }

        public double Duration
        {
            get
            {
                return (IsDesignTime) ? 0 : this._Model.Duration;
            }
            set
            {
                this._Model.Duration = value;
            }
        }

        public double FlowRate
        {
            get
            {
                return (IsDesignTime) ? 0 : this._Model.FlowRate;
            }
            set
            {
                this._Model.FlowRate = value;
            }
        }

        public bool IsCustomVolume
        {
            get
            {
                return (IsDesignTime) ? false : this._Model.IsCustomVolume;
            }
            set
            {
                this._Model.IsCustomVolume = value;
            }
        }

        public bool IsDurationHours
        {
            get
            {
                return (IsDesignTime) ? true : this._Model.IsDurationHours;
            }
            set
            {
                this._Model.IsDurationHours = value;
            }
        }
        public double MFCMaxFlowRate
        {
            get
            {
                return (IsDesignTime) ? 0 : this._Model.MFCMaxFlowRate;
            }
            set
            {
                this._Model.MFCMaxFlowRate = value;
            }
        }

        /// <summary>
        /// Derived text, excluded from XML serialization; it is refreshed through
        /// Model_PropertyChanged whenever Duration or IsDurationHours changes.
        /// </summary>
        [XmlIgnore]
        public string DurationDisplay
        {
            get
            {
                string d = " minutes";
                if (this.IsDurationHours)
                {
                   d = " hours";
                }

                // N1 gives one decimal place with group separators for the current culture, so
                // Duration 2.5 with IsDurationHours true yields "2.5 hours", and 90 with it false
                // yields "90.0 minutes".
                return this.Duration.ToString("N1") + d;
            }
        }


        public double TotalFlowRate
        {
            get
            {
                return (IsDesignTime) ? 0 : this._Model.TotalFlowRate;
            }
            set
            {
                this._Model.TotalFlowRate = value;
            }
        }

        protected override SamplerQAModel Model
        {
            get
            {
                // When no model is set and the WPF designer is running, a fresh empty model is
                // returned on each read instead of null.
                if (this._Model == null && System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    return new SamplerQAModel();
                }
                else
                {
                    return this._Model;
                }
            }
            set
            {
                // The handler is removed from the old model before swapping, so changes on a
                // replaced model no longer reach this view model; it is then attached to the new
                // one.
                if (this._Model != null) _Model.PropertyChanged -= this.Model_PropertyChanged;
                this._Model = value;
                if (this._Model != null) _Model.PropertyChanged += this.Model_PropertyChanged;
            }
        }

        /// <summary>
        /// If no default file exists yet, the model is reset to defaults and saved, so the next
        /// call finds a file to load; any exception is only written to the debug output.
        /// </summary>
        public void LoadDefaultFile()
        {
            try
            {
                if (DoesDefaultFileExist()) LoadDefaultExecute(null);
                else
                {
                    this._Model.SetDefaultValues();
                    SaveDefaultExecute(null);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns a field-by-field copy of the model made by the model's ShallowClone.
        /// </summary>
        public SamplerQAModel ShallowCloneOfUnderLyingModel()
        {
            return _Model.ShallowClone();
        }

        /// <summary>
        /// Keeps CanisterSize and IsCustomVolume in line with CanisterVolumeType: the Custom type
        /// takes CustomVolume as the size, and any other type takes the millilitre volume from
        /// GetMaskedVolumeML.
        /// </summary>
        private void LoadCanisterSize()
        {
            if (this.CanisterVolumeType == VolumeTypes.Custom)
            {
                // These sets go through the model, so each one can raise the model's
                // PropertyChanged again and re-enter Model_PropertyChanged.
                this.IsCustomVolume = true;
                this.CanisterSize = this.CustomVolume;
            }
            else
            {
                this.IsCustomVolume = false;
                this.CanisterSize = this.CanisterVolumeType.GetMaskedVolumeML();
            }
        }

        #region Events
        /// <summary>
        /// Listen to the model's (SamplerQAModel) property changed event in order to refresh the canister size and the duration display.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change to the volume type, the custom flag or the custom volume re-derives CanisterSize.
            if (e.PropertyName == PropertySupport.ExtractPropertyName(() => IsCustomVolume) || e.PropertyName == PropertySupport.ExtractPropertyName(() => CanisterVolumeType) || e.PropertyName == PropertySupport.ExtractPropertyName(() => CustomVolume))
                LoadCanisterSize();

            // DurationDisplay has no backing value of its own, so its change must be raised by
            // hand whenever one of its two inputs changes.
            if (e.PropertyName == PropertySupport.ExtractPropertyName(() => IsDurationHours) || e.PropertyName == PropertySupport.ExtractPropertyName(() => Duration))
                this.OnPropertyChanged(() => this.DurationDisplay);

            // *Model_PropertyChanged - bubble up events to viewModel
            this.OnPropertyChanged(e.PropertyName);
        }

        #endregion
    }
}

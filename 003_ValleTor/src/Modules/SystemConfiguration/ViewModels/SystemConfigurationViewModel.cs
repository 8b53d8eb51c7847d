/*
 * Edits the system configuration file (default extension "4700.SYSCFG", kept in the configuration
 * folder) through a SystemConfigurationModel. Model changes are re-raised on the view model under
 * the same property name. Those raised changes, unless listed in RequiredSaveIgnoreList, mark the
 * file as needing a save and clear FileSavedAt. A load or save with a non-blank file name clears
 * RequireSave again. LoadDefaultFile loads the default file, or creates one from the model's
 * defaults when none exists.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using ValleTor.Modules.SystemConfiguration.Models;
using Belrador.MVVM.ViewModels;
using Belrador.Common.SharedObjects;
using Belrador.MVVM.ViewModels.Base;
using System.ComponentModel;
using System.Windows;

namespace ValleTor.Modules.SystemConfiguration.ViewModels
{
    public class SystemConfigurationViewModel : IOViewModelBase<SystemConfigurationModel>, IFileViewModel<SystemConfigurationModel>, ISystemConfigurationModel
    {
        private SystemConfigurationModel _Model;

        public SystemConfigurationViewModel()
        {
            // In the WPF designer, nothing is set up: no file settings, no model, and no event
            // handlers.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return;

            DefaultExtension = "4700.SYSCFG";
            DefaultSelectedExportFormat = "4700.SYSCFG";
            DefaultFolder = BelradorPaths.Configuration4700;

            // The model is assigned before the handlers are attached, and this constructor loads
            // no file itself; SystemConfigurationView calls LoadDefaultFile afterwards.
            Model = new SystemConfigurationModel();
            FileLoaded += this.SystemConfiguration_FileLoaded;
            FileSaved += this.SystemConfiguration_FileSaved;
            PropertyChanged += this.SystemConfigurationViewModel_PropertyChanged;
        }

        /// <summary>
        /// Reads and writes go straight to the model; the model's change event comes back through
        /// Model_PropertyChanged as a change of this property.
        /// </summary>
        public bool IsSamplerQAEnabled
        {
            get
            {
                return Model.IsSamplerQAEnabled;
            }
            set
            {
                Model.IsSamplerQAEnabled = value;
            }
        }

        protected override SystemConfigurationModel Model
        {
            get
            {
                // When IsDesignTime is true, each read returns a new empty model instead of the
                // stored one.
                return (IsDesignTime) ? new SystemConfigurationModel() : _Model;
            }
            set
            {
                // Unhooks the old model before replacing it, so only the current model's changes
                // are forwarded.
                if (_Model != null) _Model.PropertyChanged -= Model_PropertyChanged;
                _Model = value;
                if (_Model != null) _Model.PropertyChanged += Model_PropertyChanged;
            }
        }

        /// <summary>
        /// A missing default file leads to defaults being set and saved, so one exists afterwards;
        /// any exception is only traced.
        /// </summary>
        public void LoadDefaultFile()
        {
            try
            {
                if (DoesDefaultFileExist()) LoadDefaultExecute(null);
                else
                {
                    Model.SetDefaultValues();
                    SaveDefaultExecute(null);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        public SystemConfigurationModel ShallowCloneOfUnderLyingModel()
        {
            return Model.ShallowClone();
        }

        /// <summary>
        /// Forwarding under the model's property name works because the view model exposes
        /// properties with the same names; it also feeds the dirty tracking below.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #region Events
        /// <summary>
        /// A blank file name leaves RequireSave unchanged.
        /// </summary>
        private void SystemConfiguration_FileLoaded(object sender, string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                RequireSave = false;
            }
        }

        private void SystemConfiguration_FileSaved(object sender, string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                RequireSave = false;
            }
        }

        /// <summary>
        /// Unlike the other configuration view models, this check does not look at IsFileLoading.
        /// </summary>
        private void SystemConfigurationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Set the Require save flag to true
            if (!RequiredSaveIgnoreList.Contains(e.PropertyName))
            {
                RequireSave = true;
                FileSavedAt = string.Empty;
            }
        }
        #endregion
    }
}

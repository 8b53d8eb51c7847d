/*
 * Keeps a SystemLog model that is saved to and loaded from a default file through the
 * IOViewModelBase load and save machinery. Outside the designer, the constructor sets the SYSLOG
 * extension and the default folder, creates an empty model and hooks the file events. It then
 * either loads the default file or writes one when none exists. Model property changes are
 * re-raised under the same name, so bindings on DilutionId refresh when the model reports a
 * change.
 */
namespace ValleTor.ViewModels.SystemLog
{
    using Belrador.Common.SharedObjects;
    using Belrador.MVVM.ViewModels.Base;
    using ValleTor.Models.SystemLog;
    using Prism.Events;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;

    public class SystemLogViewModel : IOViewModelBase<SystemLog>, ISystemLog
    {
        #region Constructors

        public SystemLogViewModel() : base(null, null, null, false)
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
            }
            else
            {
                DefaultExtension = "SYSLOG";
                DefaultSelectedExportFormat = "SYSLOG";
                DefaultFolder = BelradorPaths.Configuration4700;
                Model = new SystemLog();
                // Hooked before LoadDefaultFile so the load or save it triggers already clears
                // RequireSave.
                FileLoaded += SystemLog_FileLoaded;
                FileSaved += SystemLog_FileSaved;
                LoadDefaultFile();
            }
        }

        #endregion Constructors

        #region Data

        private SystemLog _Model;

        #endregion Data

        #region Properties

        public Int64 DilutionId
        {
            get
            {
                return Model.DilutionId;
            }
            set
            {
                Model.DilutionId = value;
            }
        }

        /// <summary>
        /// In the designer, a null model is replaced by a fresh SystemLog on every read, so
        /// bindings have an object to show.
        /// </summary>
        protected override SystemLog Model
        {
            get
            {
                if (_Model == null && DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    return new SystemLog();
                }
                else return _Model;
            }
            set
            {
                // Unhooks the old model before hooking the new one, so a replaced model no longer
                // raises notices through this view model.
                if (_Model != null) _Model.PropertyChanged -= Model_PropertyChanged;
                _Model = value;
                if (_Model != null) _Model.PropertyChanged += Model_PropertyChanged;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Any exception from checking, loading or saving is written to Trace and swallowed, so the
        /// constructor does not fail on file errors.
        /// </summary>
        public void LoadDefaultFile()
        {
            try
            {
                if (DoesDefaultFileExist())
                {
                    LoadDefaultExecute(null);
                }
                else
                {
                    SaveDefaultExecute(null);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        #endregion Methods

        #region Delegate Handlers

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        private void SystemLog_FileLoaded(object sender, string fileName)
        {
            if (Model == null) return;
            // RequireSave is cleared only when the loaded file name is not empty or whitespace.
            if (!string.IsNullOrWhiteSpace(fileName)) RequireSave = false;
        }

        private void SystemLog_FileSaved(object sender, string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                RequireSave = false;
            }
        }

        #endregion Delegate Handlers

        #region Interface Implementations

        public SystemLog ShallowCloneOfUnderLyingModel()
        {
            return null;
        }

        #endregion Interface Implementations
    }
}

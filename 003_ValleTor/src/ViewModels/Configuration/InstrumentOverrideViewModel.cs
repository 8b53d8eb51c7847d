/*
 * Holds a file of settings that override values stored on the instrument, such as a unicard COM
 * port (default extension "E4700Override", kept in the configuration folder). Pass-through
 * properties read and write an InstrumentOverrideModel whose changes are re-raised on the view
 * model. Raised changes outside file loading mark the file as needing a save, except
 * CurrentUnicardComport, which is put on the ignore list. Loads and saves with a non-blank file
 * name clear that flag. The constructor loads or creates the default file, and a command opens the
 * Windows Device Manager.
 */
using ValleTor.Models.Configuration;
using Belrador.MVVM.ViewModels;
using Belrador.MVVM.ViewModels.Base;
using Prism.Mvvm;
using Belrador.Common.SharedObjects;
using System.ComponentModel;
using System;
using System.Diagnostics;
using System.Windows;
using System.Linq;

namespace ValleTor.ViewModels.Configuration
{
    /// <summary>
    ///     This view model is used to override information that is stored on the instrument.
    ///     (e.g. Unicard comports)
    /// </summary>
    public class InstrumentOverrideViewModel : IOViewModelBase<InstrumentOverrideModel>, IFileViewModel<InstrumentOverrideModel>
    {
        #region members
        /// <summary>
        /// Backing value for CurrentUnicardComport, which lives only on the view model and is not
        /// written to the file.
        /// </summary>
        private byte _CurrentUnicardComport;
        private InstrumentOverrideModel _Model;
        #endregion

        public InstrumentOverrideViewModel()
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return;

            DefaultExtension = "E4700Override";
            DefaultSelectedExportFormat = "E4700Override";
            DefaultFolder = BelradorPaths.Configuration4700;

            // Added before any handler runs, so changing the current port never sets RequireSave.
            AddToIgnoreList(PropertySupport.ExtractPropertyName(() => this.CurrentUnicardComport));

            Model = new InstrumentOverrideModel();
            PropertyChanged += this.InstrumentOverrideViewModel_PropertyChanged;
            base.FileLoaded += this.InstrumentOverrideViewModel_FileLoaded;
            base.FileSaved += this.InstrumentOverrideViewModel_FileSaved;

            // Runs after the handlers are attached so the FileLoaded handler can clear RequireSave
            // for the loaded file.
            LoadDefaultFile();

            // Created after loading, so a failure during LoadDefaultFile is traced and does not
            // stop the command being created.
            DeviceManagerCommand = new Belrador.MVVM.Commands.BelradorCommand(DeviceManagerExecute);
        }

        #region Properties
        /// <summary>
        /// Reads as 0 when IsDesignTime is true; the setter raises its own change through
        /// SetProperty.
        /// </summary>
        public byte CurrentUnicardComport { get { return (IsDesignTime) ? (byte)0 : _CurrentUnicardComport; } set { this.SetProperty(ref this._CurrentUnicardComport, value); } }
        public Belrador.MVVM.Commands.BelradorCommand DeviceManagerCommand { get; private set; }

        public bool IsUnicardOverrideEnabled
        {
            get
            {
                return (IsDesignTime) ? false : Model.IsUnicardOverrideEnabled;
            }
            set
            {
                // When IsDesignTime is true, the value is dropped and the model is not touched.
                if(!IsDesignTime) Model.IsUnicardOverrideEnabled = value;
            }
        }

        public byte UnicardComport
        {
            get
            {
                return (IsDesignTime) ? (byte)0 : Model.UnicardComport;
            }
            set
            {
                if (!IsDesignTime) Model.UnicardComport = value; 
            }
        }

        protected override InstrumentOverrideModel Model
        {
            get
            {
                // With no model set and IsDesignTime true, each read returns a new empty model
                // instead of null.
                if (_Model == null && base.IsDesignTime)
                {
                    return new InstrumentOverrideModel();
                }
                else
                {
                    return _Model;
                }
            }
            set
            {
                // Moves the change handler from the old model to the new one so only the current
                // model is forwarded.
                if (_Model != null) _Model.PropertyChanged -= this.Model_PropertyChanged;
                _Model = value;
                if (_Model != null) _Model.PropertyChanged += this.Model_PropertyChanged;
            }
        } 
        #endregion

        #region Methods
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

        public InstrumentOverrideModel ShallowCloneOfUnderLyingModel()
        {
            return Model.ShallowClone();
        }

        #endregion

        #region Commands
        private void DeviceManagerExecute(object obj)
        {
            try
            {
                // "devmgmt.msc" is the Windows Device Manager console; a failure to start it is
                // only written to the debug output.
                Process.Start("devmgmt.msc");
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
        #endregion

        #region Events
        private void InstrumentOverrideViewModel_FileLoaded(object sender, string fileName)
        {
            // A blank file name leaves RequireSave unchanged.
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                RequireSave = false;
            }
        }

        private void InstrumentOverrideViewModel_FileSaved(object sender, string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                RequireSave = false;
            }
        }

        private void InstrumentOverrideViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Set the Require save flag to true
            if (!this.IsFileLoading && !RequiredSaveIgnoreList.Contains(e.PropertyName))
            {
                RequireSave = true;
                FileSavedAt = string.Empty;
            }
        }
         
        /// <summary>
        /// Re-raises each model change under the same property name, which also feeds the
        /// RequireSave check above.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
        #endregion
    }
}

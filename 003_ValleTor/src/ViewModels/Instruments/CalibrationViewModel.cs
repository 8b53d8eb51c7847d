/*
 * Exposes a calibration model for six instrument channels to the UI, keeps the channel display
 * names in step with a configuration view model, and tracks whether there are unsaved edits. The
 * constructor wires the file-load, file-save and property-change handlers. It then loads the
 * default calibration file, or writes and saves defaults when none exists, and finally copies the
 * configuration's channel names onto the calibration channels. Model property changes are
 * re-raised on this view model, where they mark the data as needing a save unless a file is
 * loading or the property is on the ignore list.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using ValleTor.Enums;
using ValleTor.Models.Channels;
using ValleTor.Models.Instruments;
using ValleTor.Properties;
using ValleTor.ViewModels.Configuration;
using Belrador.Common.SharedObjects;
using Belrador.MVVM.ViewModels.Base;
using Prism.Mvvm;

namespace ValleTor.ViewModels.Instruments
{
    public class CalibrationViewModel : IOViewModelBase<CalibrationModel>
    {
        #region Fields

        private ConfigurationViewModel _ConfigurationViewModel;
        private CalibrationModel _Model;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves _Model and the configuration unset, so in design mode the Model getter supplies a
        /// fresh CalibrationModel on each read.
        /// </summary>
        public CalibrationViewModel()
            : base(null, null, null, false)
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                
            }
        }

        public CalibrationViewModel(ConfigurationViewModel configurationViewModel)
            : base(null, null, null, false)
        {
            // These file defaults are set before LoadDefaultFile runs below, so the default load
            // or save already sees them.
            DefaultExtension = "47Calib";
            DefaultSelectedExportFormat = "47Calib";
            DefaultFolder = BelradorPaths.Calibration4700;
            _ConfigurationViewModel = configurationViewModel;
            // Assigning through the Model setter subscribes Model_PropertyChanged. InitializeItems
            // fills the collection so the indexed Channel1 to Channel6 properties can be read.
            Model = new CalibrationModel();
            Model.Collection.InitializeItems();
            // Handlers are attached before LoadDefaultFile so any FileLoaded or FileSaved raised
            // during the default load reaches them.
            FileLoaded += CalibrationViewModel_FileLoaded;
            FileSaved += CalibrationViewModel_FileSaved;
            PropertyChanged += CalibrationViewModel_PropertyChanged;
            ConfigurationViewModel.PropertyChanged += ConfigurationViewModel_PropertyChanged;
            LoadDefaultFile();
            // Runs after the default file is loaded, so the configuration's names replace any
            // names read from the file.
            LoadChannelNames();
        }

        #endregion

        #region Properties

        public ChannelCalibrationModel Channel1
        {
            // Index 0 of the collection; it throws if the collection has no items.
            get { return Collection[0]; }
        }

        public string Channel1Name
        {
            get
            {
                // The design-time text avoids reading ConfigurationViewModel, which is null when
                // the parameterless constructor is used.
                if (IsDesignTime)
                {
                    return "Channel 1";
                }
                return ConfigurationViewModel.Channel1.Name;
            }
        }

        public ChannelCalibrationModel Channel2
        {
            get { return Collection[1]; }
        }

        public string Channel2Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 2";
                }
                return ConfigurationViewModel.Channel2.Name;
            }
        }

        public ChannelCalibrationModel Channel3
        {
            get { return Collection[2]; }
        }

        public string Channel3Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 3";
                }
                return ConfigurationViewModel.Channel3.Name;
            }
        }

        public ChannelCalibrationModel Channel4
        {
            get { return Collection[3]; }
        }

        public string Channel4Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 4";
                }
                return ConfigurationViewModel.Channel4.Name;
            }
        }

        public ChannelCalibrationModel Channel5
        {
            get { return Collection[4]; }
        }

        public string Channel5Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 5";
                }
                return ConfigurationViewModel.Channel5.Name;
            }
        }

        public ChannelCalibrationModel Channel6
        {
            get { return Collection[5]; }
        }

        public string Channel6Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 6";
                }
                return ConfigurationViewModel.Channel6.Name;
            }
        }

        public ChannelCalibrationCollection Collection
        {
            get { return Model.Collection; }
        }

        /// <summary>
        /// Writes go straight to the model. Any change notification arrives through
        /// Model_PropertyChanged if the model raises one.
        /// </summary>
        public double HighFlowCutoff
        {
            get { return Model.HighFlowCutoff; }
            set { Model.HighFlowCutoff = value; }
        }

        public double InitialFillDuration
        {
            get { return Model.InitialFillDuration; }
            set
            {
                // The minimum duration is 2: a value of 1.5 is stored as 2, while 5 is stored
                // unchanged.
                if (value < 2)
                {
                    value = 2;
                }
                Model.InitialFillDuration = value;
            }
        }

        /// <summary>
        /// This plain auto-property raises no change notification.
        /// </summary>
        public bool IsCalibrationToolEnabled { get; set; }

        public double MediumFlowCutoff
        {
            get { return Model.MediumFlowCutoff; }
            set { Model.MediumFlowCutoff = value; }
        }

        public double SlowFlowCutoff
        {
            get { return Model.SlowFlowCutoff; }
            set { Model.SlowFlowCutoff = value; }
        }

        protected override CalibrationModel Model
        {
            get
            {
                // The design-mode fallback is a new instance on every read, so values written
                // through it are not kept.
                if (_Model == null && DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    return new CalibrationModel();
                }
                return _Model;
            }
            set
            {
                // Detaching from the old model stops its changes from still being relayed after it
                // is replaced.
                if (_Model != null)
                    _Model.PropertyChanged -= Model_PropertyChanged;
                _Model = value;
                if (_Model != null)
                    _Model.PropertyChanged += Model_PropertyChanged;
            }
        }

        private ConfigurationViewModel ConfigurationViewModel
        {
            get { return _ConfigurationViewModel; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Maps an E4700Channels value to the matching calibration channel. Channel7 shares
        /// Channel1's calibration, and any value not listed throws.
        /// </summary>
        public ChannelCalibrationModel GetChannel(E4700Channels channel)
        {
            switch (channel)
            {
                case E4700Channels.Channel1:
                    return Channel1;
                case E4700Channels.Channel2:
                    return Channel2;
                case E4700Channels.Channel3:
                    return Channel3;
                case E4700Channels.Channel4:
                    return Channel4;
                case E4700Channels.Channel5:
                    return Channel5;
                case E4700Channels.Channel6:
                    return Channel6;
                case E4700Channels.Channel7:
                    return Channel1;
                default:
                    throw new Exception("Invalid E4700 Channel value provided");
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// After a load, re-announces the six channel properties only when the collection holds
        /// items. It stores the file name as the default calibration path in user settings and
        /// clears RequireSave.
        /// </summary>
        private void CalibrationViewModel_FileLoaded(object sender, string fileName)
        {
            if (Model != null)
            {
                if (Collection.Count > 0)
                {
                    OnPropertyChanged(() => Channel1);
                    OnPropertyChanged(() => Channel2);
                    OnPropertyChanged(() => Channel3);
                    OnPropertyChanged(() => Channel4);
                    OnPropertyChanged(() => Channel5);
                    OnPropertyChanged(() => Channel6);
                }
                Settings.Default.DefaultCalibrationPath = fileName;
                Settings.Default.Save();
                // Clearing RequireSave last undoes any true set by
                // CalibrationViewModel_PropertyChanged in reaction to the notifications above.
                RequireSave = false;
            }
        }

        /// <summary>
        /// A null or blank file name leaves RequireSave as it was.
        /// </summary>
        private void CalibrationViewModel_FileSaved(object sender, string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                RequireSave = false;
            }
        }

        /// <summary>
        /// Every change raised on this view model, including those relayed from the model, marks
        /// the data dirty and blanks FileSavedAt. Changes during a file load and names on
        /// RequiredSaveIgnoreList are skipped.
        /// </summary>
        private void CalibrationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsFileLoading && !RequiredSaveIgnoreList.Contains(e.PropertyName))
            {
                RequireSave = true;
                FileSavedAt = string.Empty;
            }
        }

        /// <summary>
        /// Only exact "ChannelN:Name" names are handled, and each one just refreshes the matching
        /// display-name property. Channel.Name on the calibration channels is copied only by
        /// LoadChannelNames during construction.
        /// </summary>
        private void ConfigurationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Channel1:Name")
            {
                OnPropertyChanged(() => Channel1Name);
            }
            else if (e.PropertyName == "Channel2:Name")
            {
                OnPropertyChanged(() => Channel2Name);
            }
            else if (e.PropertyName == "Channel3:Name")
            {
                OnPropertyChanged(() => Channel3Name);
            }
            else if (e.PropertyName == "Channel4:Name")
            {
                OnPropertyChanged(() => Channel4Name);
            }
            else if (e.PropertyName == "Channel5:Name")
            {
                OnPropertyChanged(() => Channel5Name);
            }
            else if (e.PropertyName == "Channel6:Name")
            {
                OnPropertyChanged(() => Channel6Name);
            }
        }

        /// <summary>
        /// Copies each configuration channel name onto the calibration channel at the same
        /// position, from 1 to 6.
        /// </summary>
        private void LoadChannelNames()
        {
            Channel1.Name = ConfigurationViewModel.Channel1.Name;
            Channel2.Name = ConfigurationViewModel.Channel2.Name;
            Channel3.Name = ConfigurationViewModel.Channel3.Name;
            Channel4.Name = ConfigurationViewModel.Channel4.Name;
            Channel5.Name = ConfigurationViewModel.Channel5.Name;
            Channel6.Name = ConfigurationViewModel.Channel6.Name;
        }

        /// <summary>
        /// If a default file exists, it is loaded. Otherwise the model is reset to defaults, its
        /// items are rebuilt and the result is saved as the default. Any exception is only traced,
        /// so construction continues with whatever state the model reached.
        /// </summary>
        private void LoadDefaultFile()
        {
            try
            {
                if (DoesDefaultFileExist())
                {
                    LoadDefaultExecute(null);
                }
                else
                {
                    Model.SetDefaultValues();
                    Collection.InitializeItems();
                    SaveDefaultExecute(null);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// The property name is relayed unchanged, so bindings such as HighFlowCutoff update and
        /// CalibrationViewModel_PropertyChanged can mark the change dirty.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #endregion
    }
}

/*
 * Edits the three flush durations and six channel selections of a flush configuration, and keeps
 * two error flags on a FlushErrorHandler in step with them. The duration values live in a
 * FlushModel whose change events are re-raised here under the same names. This class's own
 * PropertyChanged handler then marks the document as needing a save and re-runs the matching
 * check. Channel display names are read from the shared ConfigurationViewModel and refreshed when
 * it reports "ChannelN:Name" changes. The constructor wires every subscription, then loads or
 * creates the default file, then runs both checks once so the flags match the starting state.
 */
using Belrador.Common.SharedObjects;
using Belrador.MVVM.ViewModels.Base;
using ValleTor.Models.Flush;
using ValleTor.ViewModels.Configuration;
using Prism.Events;
using Prism.Mvvm;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using ValleTor.Models;

namespace ValleTor.ViewModels.Flush
{
    public class FlushViewModel : IOViewModelBase<FlushModel>
    {
        #region Instantiation/Initialization

        /// <summary>
        /// Designer constructor: no configuration or model is supplied, so bindings rely on the
        /// IsDesignTime placeholders and on the temporary instance the Model getter returns.
        /// </summary>
        public FlushViewModel()
            : base(null, null, null, false)
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
            }
        }

        public FlushViewModel(ConfigurationViewModel configurationViewModel)
            : base(null, null, null, false)
        {
            // These are set ahead of LoadDefaultFile at the end of this constructor, which checks
            // for, loads or writes the default file.
            DefaultExtension = "47Flush";
            DefaultSelectedExportFormat = "47Flush";
            DefaultFolder = BelradorPaths.Configuration4700;
            _ConfigurationViewModel = configurationViewModel;
            ConfigurationViewModel.PropertyChanged += ConfigurationViewModel_PropertyChanged;
            // Created before either Enforce method runs, because both write to it without a null
            // check.
            _FlushErrorHandler = new FlushErrorHandler();
            // Assigning through the Model setter also hooks Model_PropertyChanged, and the model
            // must exist before LoadDefaultFile can call LoadDefaults on it.
            Model = new FlushModel();
            //Subscribe to the FileLoaded and FileSaved Events
            FileLoaded += FlushViewModel_FileLoaded;
            FileSaved += FlushViewModel_FileSaved;
            // Hooked before the default file loads, so changes raised during the load reach the
            // validation logic; the save-required branch of that handler is gated on
            // IsFileLoading.
            this.PropertyChanged += FlushViewModel_PropertyChanged;
            LoadDefaultFile();
            // Both checks run explicitly so the flags are right even if no change event fired. No
            // channel field is set in this constructor, so all six are false and
            // IsNoChannelSelectedError starts as true.
            EnforceNoZeroDurationFlush();
            EnforceAtLeastOneChannelSelected();
        }

        #endregion Instantiation/Initialization


        #region Properties

        #region Public Properties

        /// <summary>
        /// Returns a fixed label in the designer and otherwise reads the live name from the
        /// configuration, so nothing is cached here and ConfigurationViewModel_PropertyChanged only
        /// has to raise the notification.
        /// </summary>
        public string Channel1Name
        {
            get
            {
                if(IsDesignTime)
                    return "Channel 1";
                else
                    return ConfigurationViewModel.Channel1.Name;
            }
        }
        public string Channel2Name
        {
            get
            {
                if (IsDesignTime)
                    return "Channel 2";
                else
                    return ConfigurationViewModel.Channel2.Name;
            }
        }
        public string Channel3Name
        {
            get 
            {
                if (IsDesignTime)
                    return "Channel 3";
                else
                    return ConfigurationViewModel.Channel3.Name; 
            }
        }
        public string Channel4Name
        {
            get
            {
                if (IsDesignTime)
                    return "Channel 4";
                else
                    return ConfigurationViewModel.Channel4.Name;
            }
        }
        public string Channel5Name
        {
            get
            {
                if (IsDesignTime)
                    return "Channel 5";
                else
                    return ConfigurationViewModel.Channel5.Name;
            }
        }
        public string Channel6Name 
        {
            get
            {
                if (IsDesignTime)
                    return "Channel 6";
                else
                    return ConfigurationViewModel.Channel6.Name;
            }
        }

        /// <summary>
        /// The duration properties hold nothing locally: reads and writes go straight to Model, and
        /// their change notifications arrive through Model_PropertyChanged under the same property
        /// name.
        /// </summary>
        public int DiluentFlushBetweenStandardsDurationInSeconds 
        {
            get
            {
                if (IsDesignTime)
                    return 10;
                else
                    return Model.DiluentFlushBetweenStandardsDurationInSeconds;
            }
            set { Model.DiluentFlushBetweenStandardsDurationInSeconds = value; }
        }
        public int DiluentFlushDurationInSeconds 
        {
            get 
            {
                if (IsDesignTime)
                    return 10;
                else
                    return Model.DiluentFlushDurationInSeconds;
            }
            set { Model.DiluentFlushDurationInSeconds = value; }
        }

        /// <summary>
        /// Computed on each read from the six check fields. It has no setter, so the
        /// IsChannelNChecked setters raise its notification, and FlushViewModel_PropertyChanged
        /// reacts to it by re-running EnforceAtLeastOneChannelSelected.
        /// </summary>
        public bool IsAnyChannelSelected
        {
            get
            {
                if (IsChannel1Checked
                || IsChannel2Checked
                || IsChannel3Checked
                || IsChannel4Checked
                || IsChannel5Checked
                || IsChannel6Checked)
                    return true;

                return false;
            }
        }
        public bool IsChannel1Checked
        {
            get { return _IsChannel1Checked; }
            set
            {
                // SetProperty returns true only when the stored value changes, so assigning the
                // same value again raises no IsAnyChannelSelected notification.
                if (SetProperty(ref _IsChannel1Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }
        public bool IsChannel2Checked
        {
            get { return _IsChannel2Checked; }
            set
            {
                if (SetProperty(ref _IsChannel2Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }
        public bool IsChannel3Checked
        {
            get { return _IsChannel3Checked; }
            set
            {
                if (SetProperty(ref _IsChannel3Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }
        public bool IsChannel4Checked
        {
            get { return _IsChannel4Checked; }
            set
            {
                if (SetProperty(ref _IsChannel4Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }
        public bool IsChannel5Checked
        {
            get { return _IsChannel5Checked; }
            set
            {
                if (SetProperty(ref _IsChannel5Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }
        public bool IsChannel6Checked
        {
            get { return _IsChannel6Checked; }
            set
            {
                if (SetProperty(ref _IsChannel6Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }

        public int StandardsFlushDurationInSeconds
        {
            get
            {
                if (IsDesignTime)
                    return 10;
                else
                    return Model.StandardsFlushDurationInSeconds;
            }
            set { Model.StandardsFlushDurationInSeconds = value; }
        }
            
        #endregion Public Properties

        #region Private Properties

        private ConfigurationViewModel ConfigurationViewModel
        {
            get { return _ConfigurationViewModel; }
        }

        #endregion Private Properties

        #region Internal Properties

        internal FlushErrorHandler FlushErrorHandler
        {
            get { return _FlushErrorHandler; }
        }

        #endregion Internal Properties

        #region Protected Properties

        protected override FlushModel Model
        {
            get
            {
                // In the designer with no model set, a new FlushModel is returned on every read
                // and never stored, so design-time bindings see default values instead of a null
                // reference.
                if (_Model == null && DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    return new FlushModel();
                }
                else
                    return _Model;
            }
            set
            {
                // Unhooking the old instance before replacing it stops a discarded model from
                // still raising notifications through this view model.
                if (_Model != null)
                    _Model.PropertyChanged -= Model_PropertyChanged;
                _Model = value;
                if (_Model != null)
                    _Model.PropertyChanged += Model_PropertyChanged;
            }
        }

        #endregion Protected Properties

        #endregion Properties


        #region Fields

        private ConfigurationViewModel _ConfigurationViewModel;
        private FlushErrorHandler _FlushErrorHandler;
        private bool _IsChannel1Checked;
        private bool _IsChannel2Checked;
        private bool _IsChannel3Checked;
        private bool _IsChannel4Checked;
        private bool _IsChannel5Checked;
        private bool _IsChannel6Checked;
        private FlushModel _Model;

        #endregion Fields


        #region Methods

        #region Public Methods

        /// <summary>
        /// If at least one channel was checked, the IsAnyChannelSelected notifications run the
        /// check and leave IsNoChannelSelectedError true. If none was checked, nothing is raised
        /// and the flag keeps its value.
        /// </summary>
        public void UnSelectAllChannels()
        {
            IsChannel1Checked = false;
            IsChannel2Checked = false;
            IsChannel3Checked = false;
            IsChannel4Checked = false;
            IsChannel5Checked = false;
            IsChannel6Checked = false;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Maps the configuration's "ChannelN:Name" change names onto this class's ChannelNName
        /// properties; any other name from the configuration is ignored.
        /// </summary>
        private void ConfigurationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Channel1:Name")
                OnPropertyChanged(() => Channel1Name);
            else if (e.PropertyName == "Channel2:Name")
                OnPropertyChanged(() => Channel2Name);
            else if (e.PropertyName == "Channel3:Name")
                OnPropertyChanged(() => Channel3Name);
            else if (e.PropertyName == "Channel4:Name")
                OnPropertyChanged(() => Channel4Name);
            else if (e.PropertyName == "Channel5:Name")
                OnPropertyChanged(() => Channel5Name);
            else if (e.PropertyName == "Channel6:Name")
                OnPropertyChanged(() => Channel6Name);
        }

        private void EnforceAtLeastOneChannelSelected()
        {
            if (!IsAnyChannelSelected)
            {
                FlushErrorHandler.IsNoChannelSelectedError = true;
            }
            else
                FlushErrorHandler.IsNoChannelSelectedError = false;
        }

        /// <summary>
        /// The error is set only when all three durations are zero or negative, and one positive
        /// duration clears it. For example, durations 0, 0 and 5 give false, while 0, -1 and 0 give
        /// true.
        /// </summary>
        private void EnforceNoZeroDurationFlush()
        {
            if (DiluentFlushBetweenStandardsDurationInSeconds <= 0
                && DiluentFlushDurationInSeconds <= 0
                && StandardsFlushDurationInSeconds <= 0)
            {
                FlushErrorHandler.IsZeroDurationError = true;
            }
            else
                FlushErrorHandler.IsZeroDurationError = false;
        }

        /// <summary>
        /// Loading from or saving to a named file marks the document as matching the file. A null
        /// or whitespace name leaves RequireSave as it was.
        /// </summary>
        private void FlushViewModel_FileLoaded(object sender, string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                RequireSave = false;
            }
        }

        private void FlushViewModel_FileSaved(object sender, string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                RequireSave = false;
            }
        }

        private void FlushViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes raised while a file is loading, or for names in RequiredSaveIgnoreList, do
            // not mark the document as modified. Any other change sets RequireSave and clears
            // FileSavedAt.
            if (IsFileLoading == false)
            {
                if (RequiredSaveIgnoreList.Contains(e.PropertyName) == false)
                {
                    RequireSave = true;
                    FileSavedAt = string.Empty;
                }
            }

            // The checks run whether or not a file is loading. The duration names match the
            // relayed model events because Model_PropertyChanged forwards the model's name
            // unchanged.
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => DiluentFlushDurationInSeconds))
                || e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => DiluentFlushBetweenStandardsDurationInSeconds))
                || e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => StandardsFlushDurationInSeconds)))
            {
                EnforceNoZeroDurationFlush();
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => IsAnyChannelSelected)))
            {
                EnforceAtLeastOneChannelSelected();
            }
        }

        /// <summary>
        /// Uses the saved default file when it exists. Otherwise it fills the model with its
        /// defaults and writes them out as the new default file.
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
                    Model.LoadDefaults();
                    this.SaveDefaultExecute(null);
                }
            }
            catch(System.Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Re-raises each model change on this view model under the same name, which updates
        /// bindings and also feeds FlushViewModel_PropertyChanged.
        /// </summary>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #endregion Private Methods

        #endregion Methods
    }
}

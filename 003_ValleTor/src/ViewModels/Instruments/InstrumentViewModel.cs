/*
 * Root view model for the instrument screens: it holds one shared CoreViewModel and the wrapper
 * view models built around it. None of these exist until StartNetwork runs, so before that the
 * wrapper properties return null. StartNetwork picks the instrument model's comport from the
 * override settings, then Initialize builds the core and each wrapper from it. Initialize also
 * loads the sampler QA default file and reads the system configuration to decide whether the
 * sampler QA navigation button is shown. Outside design mode the constructor creates the
 * EventAggregator that is later passed to the core and the sampler QA status view model.
 */
using System.ComponentModel;
using System.Windows;
using ValleTor.Models.Instruments;
using ValleTor.Modules.SamplerQA.ViewModels;
using ValleTor.Modules.SystemConfiguration.ViewModels;
using ValleTor.ViewModels.Configuration;
using ValleTor.ViewModels.Core;
using ValleTor.ViewModels.Reports;
using ValleTor.ViewModels.Wrappers;
using Prism.Events;
using Prism.Mvvm;

namespace ValleTor.ViewModels.Instruments
{
    public class InstrumentViewModel : BindableBase
    {
        #region Fields

        private CalibrationWrapperViewModel _CalibrationWrapperViewModel;
        private ConfigurationWrapperViewModel _ConfigurationWrapperViewModel;
        private CoreViewModel _CoreViewModel;
        private DilutionWrapperViewModel _DilutionWrapperViewModel;
        private EventAggregator _EventAggregator;
        private FlushWrapperViewModel _FlushWrapperViewModel;
        private InstrumentInternalModel _InstrumentInternalModel;
        private InstrumentOverrideViewModel _InstrumentOverrideViewModel;
        private ManualWrapperViewModel _ManualWrapperViewModel;
        private PressurizeWrapperViewModel _PressurizeWrapperViewModel;
        private ReportWrapperViewModel _ReportWrapperViewModel;
        private SpikeWrapperViewModel _SpikeWrapperViewModel;
        private StatusWrapperViewModel _StatusWrapperViewModel;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// In design mode _EventAggregator stays null.
        /// </summary>
        public InstrumentViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                
            }
            else
                _EventAggregator = new EventAggregator();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Assigned only in LoadSystemConfiguration, and its private setter raises no change
        /// notification.
        /// </summary>
        public bool IsSamplerQANavButtonVisible
        {
            get;
            private set;
        } 

        public CalibrationWrapperViewModel CalibrationWrapperViewModel
        {
            get { return _CalibrationWrapperViewModel; }
        }

        public ConfigurationWrapperViewModel ConfigurationWrapperViewModel
        {
            get { return _ConfigurationWrapperViewModel; }
        }

        public DilutionWrapperViewModel DilutionWrapperViewModel
        {
            get { return _DilutionWrapperViewModel; }
        }

        public FlushWrapperViewModel FlushWrapperViewModel
        {
            get { return _FlushWrapperViewModel; }
        }

        public InstrumentOverrideViewModel InstrumentOverrideViewModel
        {
            get { return _InstrumentOverrideViewModel; }
        }

        public ManualWrapperViewModel ManualWrapperViewModel
        {
            get { return _ManualWrapperViewModel; }
        }

        public SamplerQAStatusViewModel SamplerQAStatusViewModel
        {
            get;
            private set;
        }

        public OptionalReportDataEntryViewModel OptionalReportDataEntryViewModel
        {
            get;
            private set;
        }

        public PressurizeWrapperViewModel PressurizeWrapperViewModel
        {
            get { return _PressurizeWrapperViewModel; }
        }

        public ReportDataEntryViewModel ReportDataEntryViewModel
        {
            get;
            private set;
        }

        public ReportWrapperViewModel ReportWrapperViewModel
        {
            get { return _ReportWrapperViewModel; }
        }

        public SpikeWrapperViewModel SpikeWrapperViewModel
        {
            get { return _SpikeWrapperViewModel; }
        }

        

        /// <summary>
        /// SetProperty raises PropertyChanged only when the new value differs from the stored one.
        /// </summary>
        private bool _IsSamplerQAMethodSelected;
        public bool IsSamplerQAMethodSelected
        {
            get
            {
                return _IsSamplerQAMethodSelected;
            }
            set
            {
                SetProperty(ref _IsSamplerQAMethodSelected, value);
            }
        }




        public StatusWrapperViewModel StatusWrapperViewModel
        {
            get { return _StatusWrapperViewModel; }
        }

        private CoreViewModel CoreViewModel
        {
            get { return _CoreViewModel; }
        }

        private InstrumentInternalModel InstrumentInternalModel
        {
            get { return _InstrumentInternalModel; }
        }

        public SamplerQAViewModel SamplerQAViewModel
        {
            get;
            private set;
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Each call creates a new override view model and instrument model, then rebuilds every
        /// dependent view model through Initialize. When the override is enabled, the override's
        /// comport is passed to the instrument model; otherwise the parameterless constructor
        /// chooses one.
        /// </summary>
        public void StartNetwork()
        {
            _InstrumentOverrideViewModel = new InstrumentOverrideViewModel();
            if (InstrumentOverrideViewModel.IsUnicardOverrideEnabled)
            {
                _InstrumentInternalModel = new InstrumentInternalModel(InstrumentOverrideViewModel.UnicardComport);
            }
            else
            {
                _InstrumentInternalModel = new InstrumentInternalModel();
            }
            // Reads the port back from the instrument model, so the override view model shows the
            // port actually in use in either case.
            InstrumentOverrideViewModel.CurrentUnicardComport = InstrumentInternalModel.Comport;

            Initialize();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Uses a temporary system configuration view model just to read the sampler QA flag from
        /// its default file; the instance is not kept.
        /// </summary>
        private void LoadSystemConfiguration()
        {
            var systemConfigurationViewModel = new SystemConfigurationViewModel();
            systemConfigurationViewModel.LoadDefaultFile();
            IsSamplerQANavButtonVisible = systemConfigurationViewModel.IsSamplerQAEnabled;
        }

        /// <summary>
        /// The core is created first because every wrapper takes it, and SamplerQAStatusViewModel
        /// also reads its SamplerQAProcess. All of them share the one core instance.
        /// </summary>
        private void Initialize()
        {
            _CoreViewModel = new CoreViewModel(_EventAggregator, _InstrumentInternalModel);
            _ConfigurationWrapperViewModel = new ConfigurationWrapperViewModel(_CoreViewModel);
            _StatusWrapperViewModel = new StatusWrapperViewModel(_CoreViewModel);
            _ManualWrapperViewModel = new ManualWrapperViewModel(_CoreViewModel);
            _FlushWrapperViewModel = new FlushWrapperViewModel(_CoreViewModel);
            _PressurizeWrapperViewModel = new PressurizeWrapperViewModel(_CoreViewModel);
            _SpikeWrapperViewModel = new SpikeWrapperViewModel(_CoreViewModel);
            _DilutionWrapperViewModel = new DilutionWrapperViewModel(_CoreViewModel);
            _CalibrationWrapperViewModel = new CalibrationWrapperViewModel(_CoreViewModel);
            ReportDataEntryViewModel = new ReportDataEntryViewModel(_CoreViewModel);
            OptionalReportDataEntryViewModel = new OptionalReportDataEntryViewModel(_CoreViewModel);
            _ReportWrapperViewModel = new ReportWrapperViewModel(_CoreViewModel);
            SamplerQAStatusViewModel = new SamplerQAStatusViewModel(_EventAggregator, _CoreViewModel.SamplerQAProcess);
            // The sampler QA view model is built without the core and loads its own default file.
            SamplerQAViewModel = new SamplerQAViewModel();
            SamplerQAViewModel.LoadDefaultFile();
            // Runs last, after every view model exists, to set IsSamplerQANavButtonVisible.
            LoadSystemConfiguration();
        }
        #endregion Private Methods
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Belrador.Common.Models.SL2;
using Belrador.MVVM.Commands;
using Belrador.MVVM.Process.Commands;
using Belrador.MVVM.ViewModels.Base;
using ValleTor.Enums;
using ValleTor.EnumConverters;
using ValleTor.Models;
using ValleTor.Constants;
using ValleTor.Models.Channels;
using ValleTor.Models.Configuration;
using ValleTor.Models.Core;
using ValleTor.Models.Flush;
using ValleTor.Models.Instruments;
using ValleTor.Models.Methods;
using ValleTor.Models.Pressurize;
using ValleTor.Models.Spike;
using ValleTor.Modules.SamplerQA.Process;
using ValleTor.ViewModels.Configuration;
using ValleTor.ViewModels.Flush;
using ValleTor.ViewModels.Instruments;
using ValleTor.ViewModels.Manual;
using ValleTor.ViewModels.Methods;
using ValleTor.ViewModels.Pressurize;
using ValleTor.ViewModels.Reports;
using ValleTor.ViewModels.Spike;
using ValleTor.ViewModels.Steps;
using ValleTor.ViewModels.Steps.Calibration;
using ValleTor.ViewModels.Steps.Flush;
using ValleTor.ViewModels.Steps.Manual;
using ValleTor.ViewModels.Steps.Pressurize;
using ValleTor.ViewModels.Steps.StandardsPrep;
using ValleTor.ViewModels.Steps.ViewModelBase;
using ValleTor.ViewModels.SystemLog;
using ValleTor.Properties;
using Prism.Events;
using Prism.Mvvm;
using Belrador.Common.Models.Communications;

namespace ValleTor.ViewModels.Core
{
    public class CoreViewModel : BindableBase
    {
        #region Constructors

        public CoreViewModel(EventAggregator eventAggregator,
                             InstrumentInternalModel instrumentInternalModel)
        {
            _EventAggregator = eventAggregator;
            _InstrumentInternalModel = instrumentInternalModel;
         
            Initialize();
        }

        #endregion

        #region Public Properties and Backing Flds

        private int _ChannelIcon;

        public int ChannelIcon
        {
            get { return _ChannelIcon; }
            private set { SetProperty(ref _ChannelIcon, value); }
        }

        private ConfigurationViewModel _ConfigurationViewModel;

        public ConfigurationViewModel ConfigurationViewModel
        {
            get { return _ConfigurationViewModel; }
        }

        private StepViewModelBase _CurrentStep;

        public StepViewModelBase CurrentStep
        {
            get { return _CurrentStep; }
            set
            {
                // The handler is detached from the previous step before the swap, so a finished
                // step can no longer forward property changes into this view model.
                if (CurrentStep != null)
                    CurrentStep.PropertyChanged -= CurrentStep_PropertyChanged;

                _CurrentStep = value;

                if (_CurrentStep != null)
                    CurrentStep.PropertyChanged += CurrentStep_PropertyChanged;

                OnPropertyChanged(() => CurrentStep);
            }
        }

        private TimeSpan _Elapsed;

        /// <summary>
        /// Gets the time span from when the current procedure started.
        /// </summary>
        /// <value>
        /// The time span from when the current procedure started.
        /// </value>
        public TimeSpan Elapsed
        {
            get
            {
               
                // Step time is rebuilt from hours, minutes and seconds only. This drops days and
                // fractions of a second, so 1 day 2:03:04.7 shows as 02:03:04.
                if (CurrentStep != null)
                    return new TimeSpan(CurrentStep.Elapsed.Hours
                                        , CurrentStep.Elapsed.Minutes
                                        , CurrentStep.Elapsed.Seconds);
                return _Elapsed;
            }
            set { SetProperty(ref _Elapsed, value); }
        }

        private string _ErrorMessage;

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            private set { SetProperty(ref _ErrorMessage, value); }
        }

        public int Gain
        {
            get { return InstrumentInternalModel.Gain; }
            set { InstrumentInternalModel.Gain = value; }
        }

        private InstrumentInternalModel _InstrumentInternalModel;

        public bool IsCommunicating
        {
            get { return _InstrumentInternalModel.IsCommunicating; }
        }

        /// <summary>
        /// Gets a value indicating whether the error message is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if there is an error message to show.  <c>false</c>
        /// otherwise.
        /// </value>
        public bool IsErrorMessageVisible
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ErrorMessage)) {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is maximum psia exceeded error.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is maximum psia exceeded error; otherwise, <c>false</c>.
        /// </value>
        public bool IsMaxPsiaExceededError
        {
            get { return InstrumentErrorHandler.IsMaxPsiaExceededError; }
        }

        public bool IsMethodAndConfigMismatchError
        {
            get { return DilutionErrorHandler.IsMethodAndConfigMismatchError; }
        }

        private bool _IsRunInProgress;

        public bool IsRunInProgress
        {
            get { return _IsRunInProgress; }
            set
            {
                // Start commands are re-queried only when the flag actually changes value, because
                // SetProperty returns false for an unchanged value.
                if (SetProperty(ref _IsRunInProgress, value))
                    UpdateAllProcessStartCommands();
            }
        }

        /// <summary>
        /// Gets a value indicating whether [skip is visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [skip is visible]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSkipVisible
        {
            get
            {
                if (CurrentStep != null) {
                    return CurrentStep.IsSkipVisible;
                }

                return false;
            }
        }

        private double _PercentageComplete;

        /// <summary>
        /// Gets the percentage complete.
        /// </summary>
        /// <value>
        /// The percentage complete.
        /// </value>
        public double PercentageComplete
        {
            get
            {
                if (CurrentStep != null)
                    return CurrentStep.PercentageComplete;
                return _PercentageComplete;
            }
            private set { SetProperty(ref _PercentageComplete, value); }
        }

        /// <summary>
        /// Gets the pressure.
        /// </summary>
        /// <value>
        /// The pressure.
        /// </value>
        public double Pressure
        {
            get
            {
                // Pressures are rounded to two decimals for display. For example, 14.6789 shows as
                // 14.68. The running step's reading takes precedence over the instrument's.
                if (CurrentStep != null)
                    return Math.Round(CurrentStep.Pressure, 2);
                return Math.Round(_InstrumentInternalModel.Pressure, 2);
            }
        }

        /// <summary>
        /// Gets the pressure average.
        /// </summary>
        /// <value>
        /// The pressure average.
        /// </value>
        public double PressureAverage
        {
            get
            {
                if (CurrentStep != null)
                    return Math.Round(CurrentStep.PressureAverage, 2);
                return Math.Round(_InstrumentInternalModel.PressureAverage, 2);
            }
        }

        public BelradorCommand SaveUnicardCalibrationCommand
        {
            get { return InstrumentInternalModel.SaveUnicardCalibrationCommand; }
        }

        private string _SelectedCalibration;

        public string SelectedCalibration
        {
            get { return _SelectedCalibration; }
            private set { SetProperty(ref _SelectedCalibration, value); }
        }

        private string _SelectedConfiguration;

        public string SelectedConfiguration
        {
            get { return _SelectedConfiguration; }
            private set { SetProperty(ref _SelectedConfiguration, value); }
        }

        private string _SelectedMethod;

        public string SelectedMethod
        {
            get { return _SelectedMethod; }
            private set { SetProperty(ref _SelectedMethod, value); }
        }

        private string _StatusMessage;

        public string StatusMessage
        {
            get
            {
                if (CurrentStep != null)
                    return CurrentStep.StatusMessage;
                return _StatusMessage;
            }
            private set { SetProperty(ref _StatusMessage, value); }
        }

        private bool _StopProcessErrorMessaging;

        private double _TargetPsia;

        public double TargetPsia
        {
            get
            {
                if (CurrentStep != null)
                    return Math.Round(CurrentStep.TargetPsia, 2);
                return Math.Round(_TargetPsia, 2);
            }
            private set { SetProperty(ref _TargetPsia, value); }
        }

        private Timer _Tmr;

        private TimeSpan _TotalElapsed;

        public TimeSpan TotalElapsed
        {
            get
            {
                if (CurrentStep != null)
                    return new TimeSpan(CurrentStep.TotalElapsed.Hours
                                        , CurrentStep.TotalElapsed.Minutes
                                        , CurrentStep.TotalElapsed.Seconds);
                return _Elapsed;
            }
            private set { SetProperty(ref _TotalElapsed, value); }
        }

        private bool _Working;

        public int Zero
        {
            get { return InstrumentInternalModel.Zero; }
            set { InstrumentInternalModel.Zero = value; }
        }

        internal InstrumentErrorHandler InstrumentErrorHandler
        {
            get { return InstrumentInternalModel.InstrumentErrorHandler; }
        }

        /// <summary>
        /// Provides access to the Instrument Internal Model layer.
        /// </summary>
        /// <value>
        /// The Instrument Internal Model layer.
        /// </value>
        private InstrumentInternalModel InstrumentInternalModel
        {
            get { return _InstrumentInternalModel; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Aborts the current step.
        /// </summary>
        private void AbortCurrentStep()
        {
            // Abort hides Skip first so the operator cannot skip a step that is already being
            // aborted.
            if (CurrentStep != null) {
                CurrentStep.IsSkipVisible = false;
                CurrentStep.IsAborted = true;
            }
        }

        /// <summary>
        /// Determines whether this instance [can process execute].
        /// </summary>
        /// <returns><c>true</c> if this instance [can process execute]; otherwise, <c>false</c>.</returns>
        private bool CanProcessExecute()
        {
            // All processes except dilution share this gate: the instrument must be communicating,
            // the pressure limit must not be exceeded, and no other run may be in progress.
            if (!IsCommunicating) {
                return false;
            }

            if (IsMaxPsiaExceededError) {
                return false;
            }

            if (IsRunInProgress) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        /// <param name="isCancelled">
        /// if set to <c>true</c> [is cancelled].
        /// </param>
        /// <param name="process">
        /// The process.
        /// </param>
        private void CleanUp(bool isCancelled,
                             E4700ProcessTypes process)
        {
            // Every process ends here. The run flag drops first so the start commands re-enable,
            // then all setpoints are zeroed.
            IsRunInProgress = false;
            ShutOffAllChannels();
            ChannelIcon = 0;
            TargetPsia = 0;
            switch (process) {
            case E4700ProcessTypes.DilutionProcess:
                StatusMessage = "Dilution Finished";
                break;
            case E4700ProcessTypes.FlushProcess:
                StatusMessage = "Flush Finished";
                break;
            case E4700ProcessTypes.SpikeProcess:
                StatusMessage = "Spike Finished";
                break;
            case E4700ProcessTypes.PressurizeProcess:
                StatusMessage = "Pressurize Finished";
                break;
            case E4700ProcessTypes.ManualProcess:
                CleanUpManualProcess();
                StatusMessage = "Manual Finished";
                break;
            case E4700ProcessTypes.CalibrationProcess:
                StatusMessage = "Calibration Finished";
                break;
            }

            // On cancel the finished text is overwritten by "Aborted" and the progress is reset.
            // CurrentStep is cleared last so that the reset still reaches the step.
            if (isCancelled) {
                StatusMessage = "Aborted";
                Elapsed = new TimeSpan(0, 0, 0);
                if (CurrentStep != null) {
                    CurrentStep.PercentageComplete = 0.0;
                }
                PercentageComplete = 0.0;
            }

            CurrentStep = null;
        }

        /// <summary>
        /// Handles the FileLoaded event of the ConfigurationViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="fileName">Name of the file.</param>
        private void Configuration_FileLoaded(object sender,
                                              string fileName)
        {
            CompareMethodToConfiguration();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the CoreViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void CoreViewModel_PropertyChanged(object sender,
                                                   PropertyChangedEventArgs e)
        {
            // A change in the max-psia error first pushes the system message over every process
            // message and then shuts the channels and aborts the step. Start commands are only
            // re-queried when no run holds them disabled.
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => IsMaxPsiaExceededError))) {
                OverrideProcessErrorMessagesWithSystemError();
                EnforceMaxPsiaProtocol();
                if (!IsRunInProgress) {
                    UpdateAllProcessStartCommands();
                }
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => ErrorMessage))) {
                OverrideProcessErrorMessagesWithSystemError();
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => IsDilutionRunPartial)) ||
                     e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => IsDilutionRunComplete)) ||
                     e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => IsRunInProgress))) {
                // The run flags changing can latch the new-method requirement. The latch is only
                // cleared by FileNewExecute or by loading a method file.
                EnforceNewMethodLoadRequired();
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the CurrentStep control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void CurrentStep_PropertyChanged(object sender,
                                                 PropertyChangedEventArgs e)
        {
            // The ErrorMessage of a step is mirrored onto this view model. Every other step
            // property is re-raised under the same name, so bindings to Pressure, Elapsed and
            // similar members refresh while a step runs.
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => ErrorMessage)))
                ErrorMessage = CurrentStep.ErrorMessage;
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Enforces the maximum psia protocol.
        /// </summary>
        private void EnforceMaxPsiaProtocol()
        {
            if (IsMaxPsiaExceededError) {
                ShutOffAllChannels();
                AbortCurrentStep();
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // This subscription comes first so that communication changes are forwarded from the
            // start.
            InstrumentInternalModel.PropertyChanged += InstrumentInternalModel_PropertyChanged;
            _InstrumentStartTime = DateTime.Now;
            _RunStartTime = DateTimeOffset.MinValue;
            TotalElapsed = TimeSpan.Zero;
            _IsRunInProgress = false;
            // The configuration view model is created before the sub-initializers because each of
            // them shares it.
            _ConfigurationViewModel = new ConfigurationViewModel();
            _SystemLogViewModel = new SystemLogViewModel();
            InitializeFlush();
            InitializePressurize();
            InitializeSpike();
            InitializeStdsPrep();
            InitializeManual();
          
            InitializeCalibration();
            InitializeSamplerQAProcess();

            // All setpoints and solenoids start off, and the method is checked against the
            // configuration before the load handler is attached.
            ShutOffAllChannels();
            InstrumentInternalModel.SolenoidsOff();
            CompareMethodToConfiguration();
            ConfigurationViewModel.FileLoaded += Configuration_FileLoaded;
            InstrumentErrorHandler.PropertyChanged += InstrumentErrorHandler_PropertyChanged;
            PropertyChanged += CoreViewModel_PropertyChanged;
            // ErrorMessage is set after this view model's own PropertyChanged handler is attached,
            // so the system-error override runs for the initial message.
            ErrorMessage = InstrumentErrorHandler.GetHighestPriorityErrorMessage();
            // The status poll runs every 400 ms on a thread pool thread, starting immediately.
            // MainRunTime only does work while no step is running.
            _Tmr = new Timer(MainRunTime, _AutoEvent, 0, 400);
        }

        private void InitializeSamplerQAProcess()
        {
            // The SamplerQA process receives its own Core model built over the same aggregator and
            // instrument model.
            var core = new ValleTor.Models.Core.Core(_EventAggregator, _InstrumentInternalModel);
           
            _SamplerQAProcess = new SamplerQAProcess(_EventAggregator, core, _ConfigurationViewModel);
        }

        internal ISamplerQAProcessCommands SamplerQAProcess
        {
            get { return _SamplerQAProcess; }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the InstrumentErrorHandler control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void InstrumentErrorHandler_PropertyChanged(object sender,
                                                            PropertyChangedEventArgs e)
        {
            // The highest-priority instrument error is pushed into the running step as well, so
            // the step and the core show the same text.
            if (CurrentStep != null)
                CurrentStep.ErrorMessage = InstrumentErrorHandler.GetHighestPriorityErrorMessage();

            ErrorMessage = InstrumentErrorHandler.GetHighestPriorityErrorMessage();
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the InstrumentInternalModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void InstrumentInternalModel_PropertyChanged(object sender,
                                                             PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _InstrumentInternalModel.IsCommunicating))) {
                UpdateAllProcessStartCommands();
            }

            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Mains the run time.
        /// </summary>
        /// <param name="stateInfo">The state information.</param>
        private void MainRunTime(object stateInfo)
        {
            // This re-entrancy guard is a plain bool without a lock. It only prevents overlap when
            // one tick is still running as the next one begins.
            if (_Working) {
                return;
            }

            _Working = true;
          
                // Not running, I can use this
                if (CurrentStep == null) {
                    InstrumentInternalModel.SendLinkActive();
                    PressurizeViewModel.PressurizeInitialPsia = PressureAverage;
                    SpikeViewModel.SpikeInitialPsia = PressureAverage;
                }
          
            _Working = false;
        }

        private void OverrideAllErrorMessages()
        {
            DilutionErrorMessage = ErrorMessage;
            CalibrationErrorMessage = ErrorMessage;
            FlushErrorMessage = ErrorMessage;
            ManualErrorMessage = ErrorMessage;
            PressurizeErrorMessage = ErrorMessage;
            SpikeErrorMessage = ErrorMessage;
        }

        /// <summary>
        /// Overrides the process error messages with system error.
        /// </summary>
        private void OverrideProcessErrorMessagesWithSystemError()
        {
            // While a system error exists, every process panel shows it and process handlers are
            // prevented from overwriting it. When it clears, each panel is refilled from its own
            // handler.
            if (!string.IsNullOrEmpty(ErrorMessage)) {
                StopProcessErrorMessaging();
                OverrideAllErrorMessages();
            }
            else {
                StartProcessErrorMessaging();
                UpdateAllProcessErrorMessages();
            }
        }

        /// <summary>
        /// Performs the work.
        /// </summary>
        /// <param name="step">
        /// The step.
        /// </param>
        /// <returns>
        /// </returns>
        private StatusObject PerformWork(StepViewModelBase step)
        {
            CurrentStep = step;
            return CurrentStep.DoWork();
        }

        /// <summary>
        /// Shuts the off all channels.
        /// </summary>  
        private void ShutOffAllChannels()
        {
            // Channel7 and the Error member are skipped (GetChannel throws for Error). Every other
            // channel's setpoint is set to zero.
            foreach (E4700Channels channel in Enum.GetValues(typeof(E4700Channels))) {
                if (channel == E4700Channels.Error || 
                    channel == E4700Channels.Channel7) {
                    continue;
                }
                InstrumentInternalModel.GetChannel(channel).SetpointModel.Value = 0.0;
            }
        }

        /// <summary>
        /// Skips the current step.
        /// </summary>
        private void SkipCurrentStep()
        {
            // Skip marks only the current step as cancelled and zeroes the setpoints. The caller's
            // loop decides what to run next from the step status.
            if (CurrentStep != null) {
                CurrentStep.IsCancelled = true;
                ShutOffAllChannels();
            }
        }

        /// <summary>
        /// Starts the process error messaging.
        /// </summary>
        private void StartProcessErrorMessaging()
        {
            _StopProcessErrorMessaging = false;
        }

        /// <summary>
        /// Stops the process error messaging.
        /// </summary>
        private void StopProcessErrorMessaging()
        {
            _StopProcessErrorMessaging = true;
        }

        /// <summary>
        /// Updates the current process error message.
        /// </summary>
        private void UpdateAllProcessErrorMessages()
        {
            // Calibration has no error handler of its own, so its message is simply cleared.
            CalibrationErrorMessage = string.Empty;
            ManualErrorMessage = ManualErrorHandler.GetHighestPriorityErrorMessage();
            DilutionErrorMessage = DilutionErrorHandler.GetHighestPriorityErrorMessage();
            FlushErrorMessage = FlushErrorHandler.GetHighestPriorityErrorMessage();
            PressurizeErrorMessage = PressurizeErrorHandler.GetHighestPriorityErrorMessage();
            SpikeErrorMessage = SpikeErrorHandler.GetHighestPriorityErrorMessage();
        }

        /// <summary>
        /// Updates all Process Start Commands.
        /// </summary>
        private void UpdateAllProcessStartCommands()
        {
            // Each command is refreshed only if its process exists, because this can be reached
            // while Initialize is still building the processes.
            if (CalibrationProcess != null) {
                StartCalibrationCommand.RaiseCanExecuteChanged();
            }
            if (DilutionProcess != null) {
                StartDilutionCommand.RaiseCanExecuteChanged();
            }
            if (FlushProcess != null) {
                StartFlushCommand.RaiseCanExecuteChanged();
            }
            if (ManualProcess != null) {
                StartManualCommand.RaiseCanExecuteChanged();
            }
            if (PressurizeProcess != null) {
                StartPressurizeCommand.RaiseCanExecuteChanged();
            }
            if (SpikeProcess != null) {
                StartSpikeCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Calibration Public Methods

        /// <summary>
        /// Gets the AbortCalibration command.
        /// </summary>
        /// <value>
        /// The AbortCalibration command.
        /// </value>
        public BelradorCommand AbortCalibrationCommand
        {
            get { return CalibrationProcess.StopCommand; }
        }

        private string _CalibrationErrorMessage;

        /// <summary>
        /// Gets the calibration verification message.
        /// </summary>
        /// <value>
        /// The calibration verification message.
        /// </value>
        public string CalibrationErrorMessage
        {
            get { return _CalibrationErrorMessage; }
            private set { SetProperty(ref _CalibrationErrorMessage, value); }
        }

        private ProcessCommands _CalibrationProcess;

        /// <summary>
        /// Gets the calibration process.
        /// </summary>
        /// <value>
        /// The calibration process.
        /// </value>
        public ProcessCommands CalibrationProcess
        {
            get { return _CalibrationProcess; }
        }

        private CalibrationViewModel _CalibrationViewModel;

        /// <summary>
        /// Gets the calibration view model.
        /// </summary>
        /// <value>
        /// The calibration view model.
        /// </value>
        public CalibrationViewModel CalibrationViewModel
        {
            get { return _CalibrationViewModel; }
            private set { _CalibrationViewModel = value; }
        }

        /// <summary>
        /// Gets the maximum psi.
        /// </summary>
        /// <value>
        /// The maximum psi.
        /// </value>
        public double MaxPsi { get; private set; }

        /// <summary>
        /// Gets the Skip calibration command.
        /// </summary>
        /// <value>
        /// The Skip calibration command.
        /// </value>
        public BelradorCommand SkipCalibrationCommand
        {
            get { return CalibrationProcess.SkipCommand; }
        }

        /// <summary>
        /// Gets the start calibration command.
        /// </summary>
        /// <value>
        /// The start calibration command.
        /// </value>
        public BelradorCommand StartCalibrationCommand
        {
            get { return CalibrationProcess.StartCommand; }
        }

        #endregion

        #region Calibration Private Instance Methods

        /// <summary>
        /// Calibrations the can execute.
        /// </summary>
        /// <returns></returns>
        private bool CalibrationCanExecute()
        {
            if (!CanProcessExecute()) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles the AbortCommandExecuted event of the CalibrationProcess control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CalibrationProcess_AbortCommandExecuted(object sender,
                                                             EventArgs e)
        {
            AbortCurrentStep();
        }

        /// <summary>
        /// Handles the SkipCommandExecuted event of the CalibrationProcess control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CalibrationProcess_SkipCommandExecuted(object sender,
                                                            EventArgs e)
        {
            SkipCurrentStep();
        }

        /// <summary>
        /// Initializes the calibration.
        /// </summary>
        private void InitializeCalibration()
        {
            InitializeCalibrationProcess();
            CalibrationViewModel = new CalibrationViewModel(_ConfigurationViewModel);
            MaxPsi = Settings.Default.MaxPSI;
            CalibrationErrorMessage = string.Empty;
        }

        /// <summary>
        /// Initializes the calibration process.
        /// </summary>
        private void InitializeCalibrationProcess()
        {
            _CalibrationProcess = new ProcessCommands(StartCalibration,
                                                      CalibrationCanExecute);
            _CalibrationProcess.StopCommandExecuted += CalibrationProcess_AbortCommandExecuted;
            _CalibrationProcess.SkipCommandExecuted += CalibrationProcess_SkipCommandExecuted;
        }

        /// <summary>
        /// Performs the channel calibration.
        /// </summary>
        /// <param name="runParametersModel">
        /// The run parameters model.
        /// </param>
        /// <returns>
        /// </returns>
        private bool PerformChannelCalibration(RunParametersModel runParametersModel)
        {
            // isCancelled is true once any stage fails. It then blocks the remaining stages and is
            // returned to StartCalibration to stop the channel loop.
            bool isCancelled = false;

            // wait for a channel to be selected from UI
            if (!isCancelled && runParametersModel.SelectedChannel != E4700Channels.Channel1 &&
                !_CalibrationViewModel.IsCalibrationToolEnabled) {
                var calibrationWaitStep = new CalibrationWaitStep(runParametersModel, "CalibrationWaitStep");
                if (PerformWork(calibrationWaitStep).Status != Status.Success) {
                    isCancelled = true;
                }
            }

            // Trickle
            if (!isCancelled) {
                runParametersModel.FlowSpeed = FlowSpeeds.Trickle;
                var step02 = new CalibrationStep02(runParametersModel, "CalibrationStep02");
                ChannelIcon = E4700ChannelsConverter.ToInt32(runParametersModel.SelectedChannel);
                if (PerformWork(step02).Status != Status.Success) {
                    isCancelled = true;
                }
            }

            // Slow
            if (!isCancelled) {
                runParametersModel.FlowSpeed = FlowSpeeds.Slow;
                var step02 = new CalibrationStep02(runParametersModel, "CalibrationStep02");
                ChannelIcon = E4700ChannelsConverter.ToInt32(runParametersModel.SelectedChannel);
                if (PerformWork(step02).Status != Status.Success) {
                    isCancelled = true;
                }
            }

            return isCancelled;
        }

        /// <summary>
        /// Starts the calibration.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        private bool StartCalibration(object o)
        {
            ErrorMessage = string.Empty;
            IsRunInProgress = true;
            bool isCancelled = false;

            // Without communication the run is cleaned up as not cancelled and reports true.
            if (!IsCommunicating) {
                CleanUp(isCancelled, E4700ProcessTypes.CalibrationProcess);
                return true;
            }

            ShutOffAllChannels();

            var runParametersModel = new RunParametersModel(InstrumentInternalModel,
                                                            CalibrationViewModel,
                                                            E4700Channels.Error,
                                                            FlowSpeeds.None);
            runParametersModel.RunStartTime = DateTimeOffset.Now;
            runParametersModel.SelectedChannel = E4700Channels.Channel1;

            if (!isCancelled) {
                // The Channel1 pre-step runs only when the pressure is below 10.0.
                if (Pressure < 10.0) {
                    var step01 = new CalibrationStep01(runParametersModel, "CalibrationStep01");
                    ChannelIcon = E4700ChannelsConverter.ToInt32(runParametersModel.SelectedChannel);
                    if (PerformWork(step01).Status != Status.Success) {
                        CleanUp(true, E4700ProcessTypes.CalibrationProcess);
                        return true;
                    }
                }
            }

            // Channels are calibrated in enum order, skipping the Error member and Channel7. The
            // loop stops at the first failure.
            foreach (E4700Channels channel in Enum.GetValues(typeof(E4700Channels))) {
                if (isCancelled) {
                    break;
                }

                if (channel.Equals(E4700Channels.Error) || channel.Equals(E4700Channels.Channel7)) {
                    continue;
                }

                runParametersModel.SelectedChannel = channel;

                isCancelled = PerformChannelCalibration(runParametersModel);
            }

            CleanUp(isCancelled, E4700ProcessTypes.CalibrationProcess);
            return isCancelled;
        }

        #endregion

        #region Dilution/StdsPrep Public Methods

        /// <summary>
        /// Gets the AbortDilution command.
        /// </summary>
        /// <value>
        /// The AbortDilution command.
        /// </value>
        public BelradorCommand AbortDilutionCommand
        {
            get { return DilutionProcess.StopCommand; }
        }

        private string _CanisterId;

        /// <summary>
        /// Gets or sets the canister identifier.
        /// </summary>
        /// <value>
        /// The canister identifier.
        /// </value>
        public string CanisterId
        {
            get { return _CanisterId; }
            set { SetProperty(ref _CanisterId, value); }
        }

        private double _CanisterSizeCC;

        /// <summary>
        /// Gets or sets the size of the canister cc.
        /// </summary>
        /// <value>
        /// The size of the canister cc.
        /// </value>
        public double CanisterSizeCC
        {
            get { return _CanisterSizeCC; }
            set { SetProperty(ref _CanisterSizeCC, value); }
        }

        private string _Comment;

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment
        {
            get { return _Comment; }
            set { SetProperty(ref _Comment, value); }
        }

        private string _DilutionErrorMessage;

        /// <summary>
        /// Gets the Dilution Process Error Message.
        /// </summary>
        /// <value>
        /// The dilution process error message.
        /// </value>
        public string DilutionErrorMessage
        {
            get { return _DilutionErrorMessage; }
            private set { SetProperty(ref _DilutionErrorMessage, value); }
        }

        private ProcessCommands _DilutionProcess;

        /// <summary>
        /// Gets the dilution process.
        /// </summary>
        /// <value>
        /// The dilution process.
        /// </value>
        public ProcessCommands DilutionProcess
        {
            get { return _DilutionProcess; }
        }

        /// <summary>
        /// Gets the current dilution error handler.
        /// </summary>
        /// <value>
        /// The dilution error handler.
        /// </value>
        internal DilutionErrorHandler DilutionErrorHandler
        {
            get { return MethodViewModel.DilutionErrorHandler; }
        }

        /// <summary>
        /// Gets the new file command.
        /// </summary>
        /// <value>
        /// The file new command.
        /// </value>
        public BelradorCommand FileNewCommand { get; set; }

        private bool _IsDilutionRunComplete;

        /// <summary>
        /// Gets a value indicating whether this instance is dilution run entirely complete.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dilution run entirely complete; otherwise, <c>false</c>.
        /// </value>
        public bool IsDilutionRunComplete
        {
            get { return _IsDilutionRunComplete; }
            private set { SetProperty(ref _IsDilutionRunComplete, value); }
        }

        private bool _IsDilutionRunPartial;

        /// <summary>
        /// Gets a value indicating whether this instance is dilution run Partially complete.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dilution run partially complete; otherwise, <c>false</c>.
        /// </value>
        public bool IsDilutionRunPartial
        {
            get { return _IsDilutionRunPartial; }
            private set { SetProperty(ref _IsDilutionRunPartial, value); }
        }

        /// <summary>
        /// Gets the methodViewModel.
        /// </summary>
        /// <value>
        /// All loaded method data is capture in this model
        /// </value>
        public MethodViewModel MethodViewModel
        {
            get { return _MethodViewModel; }
        }

        private string _PreparedBy;

        /// <summary>
        /// Gets or sets the prepared by.
        /// </summary>
        /// <value>
        /// The prepared by.
        /// </value>
        public string PreparedBy
        {
            get { return _PreparedBy; }
            set { SetProperty(ref _PreparedBy, value); }
        }

        private string _ReportId;

        /// <summary>
        /// Gets or sets the report identifier.
        /// </summary>
        /// <value>
        /// The report identifier.
        /// </value>
        public string ReportId
        {
            get { return _ReportId; }
            set { SetProperty(ref _ReportId, value); }
        }

        private ReportViewModel _ReportViewModel;

        /// <summary>
        /// Gets the report view model.
        /// </summary>
        /// <value>
        /// The report view model.
        /// </value>
        public ReportViewModel ReportViewModel
        {
            get { return _ReportViewModel; }
            private set
            {
                // The old report is dropped before SetProperty stores the new one.
                if (_ReportViewModel != null) {
                    _ReportViewModel = null;
                }
                SetProperty(ref _ReportViewModel, value);
            }
        }

        /// <summary>
        /// Gets the Skip standards prep command.
        /// </summary>
        /// <value>
        /// The Skip standards prep command.
        /// </value>
        public BelradorCommand SkipDilutionCommand
        {
            get { return DilutionProcess.SkipCommand; }
        }

        /// <summary>
        /// Gets the start command.
        /// </summary>
        /// <value>
        /// The start command.
        /// </value>
        public BelradorCommand StartDilutionCommand
        {
            get { return DilutionProcess.StartCommand; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is standard preparation grid locked.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is standard preparation grid locked; otherwise, <c>false</c>.
        /// </value>
        internal bool IsStdPrepGridLocked
        {
            get { return _IsStdPrepGridLocked; }
            private set { SetProperty(ref _IsStdPrepGridLocked, value); }
        }

        #endregion

        #region Dilution/StdsPrep Private Instance Methods

        /// <summary>
        /// Gets a value indicating whether [is dilution eligible for top off].
        /// </summary>
        /// <returns></returns>
        public bool GetIsDilutionEligibleForTopOff()
        {
            // The eligible range is 5.0 to 15.0 inclusive on the averaged pressure.
            if (PressureAverage < E4700PressureConstants.MIN_TOP_OFF_PSIA) {
                return false;
            }

            if (PressureAverage > E4700PressureConstants.MAX_TOP_OFF_PSIA) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares the method to configuration.
        /// </summary>
        private void CompareMethodToConfiguration()
        {
            // An empty method counts as a mismatch. Otherwise every configured valve must have a
            // method entry with the same title, initial concentration and concentration level.
            if (IsMethodConfigurationDifferentThanChannelConfiguration()) {
                DilutionErrorHandler.IsMethodAndConfigMismatchError = true;
            }
            else {
                DilutionErrorHandler.IsMethodAndConfigMismatchError = false;
            }
        }

        /// <summary>
        /// Determines whether this instance [can standards prep execute].
        /// </summary>
        /// <returns></returns>
        private bool DilutionCanExecute()
        {
            //We allow the user to run the Dilution Process since it may be used to evacuate a canister.
            return true;
        }

        /// <summary>
        /// Handles the DilutionErrorHandler.PropertyChanged event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void DilutionErrorHandler_PropertyChanged(object sender,
                                                          PropertyChangedEventArgs e)
        {
            if (!_StopProcessErrorMessaging) {
                DilutionErrorMessage = DilutionErrorHandler.GetHighestPriorityErrorMessage();
            }

            // Both the new-method latch and a configuration mismatch re-query the dilution start
            // command. Only a mismatch is re-raised, because IsMethodAndConfigMismatchError is
            // exposed here.
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => DilutionErrorHandler.IsNewMethodLoadRequiredError))) {
                StartDilutionCommand.RaiseCanExecuteChanged();
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => DilutionErrorHandler.IsMethodAndConfigMismatchError))) {
                StartDilutionCommand.RaiseCanExecuteChanged();
                OnPropertyChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// Handles the DilutionProcess.AbortCommandExecuted event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DilutionProcess_AbortCommandExecuted(object sender,
                                                          EventArgs e)
        {
            AbortCurrentStep();
        }

        private void DilutionProcess_SkipCommandExecuted(object sender,
                                                         EventArgs e)
        {
            SkipCurrentStep();
        }

        /// <summary>
        /// Enforces the new method load required.
        /// </summary>
        private void EnforceNewMethodLoadRequired()
        {
            // A complete run always requires a new method. A partial run requires one only once no
            // run is in progress.
            if (IsDilutionRunComplete) {
                DilutionErrorHandler.IsNewMethodLoadRequiredError = true;
            }
            else if (!IsRunInProgress && IsDilutionRunPartial) {
                DilutionErrorHandler.IsNewMethodLoadRequiredError = true;
            }
        }

        /// <summary>
        /// Determines whether this instance [can file new execute] the specified -.
        /// </summary>
        /// <returns><c>true</c> if this instance [can file new execute] the specified -; otherwise, <c>false</c>.</returns>
        private bool FileNewCanExecute(object o)
        {
            if (IsRunInProgress) {
                return false;
            }

            return true;
        }

        internal void OnReportDataEntriesReset()
        {
            OnPropertyChanged("ReportDataEntriesReset");
        }

        /// <summary>
        /// Executes the file new strategy.
        /// </summary>
        /// <param name="o">The o.</param>
        private void FileNewExecute(object o)
        {
            // Starting a new method clears the load latch and re-checks the configuration match.
            // It also unlocks the grid and resets both run flags.
            MethodViewModel.NewMethod();
            InitializeReportDataEntryProperties();
            DilutionErrorHandler.IsNewMethodLoadRequiredError = false;
            CompareMethodToConfiguration();
            IsStdPrepGridLocked = false;
            IsDilutionRunPartial = false;
            IsDilutionRunComplete = false;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Initializes the dilution process.
        /// </summary>
        private void InitializeDilutionProcess()
        {
            _DilutionProcess = new ProcessCommands(StartDilution,
                                                   DilutionCanExecute);
            _DilutionProcess.StopCommandExecuted += DilutionProcess_AbortCommandExecuted;
            _DilutionProcess.SkipCommandExecuted += DilutionProcess_SkipCommandExecuted;
        }

        /// <summary>
        /// Initializes the report data entry properties.
        /// </summary>
        private void InitializeReportDataEntryProperties()
        {
            // These are the defaults that appear on a report when the operator enters nothing. The
            // canister size defaults to 6000.0 cc.
            ReportId = "No Report ID";
            CanisterId = "No Canister ID";
            CanisterSizeCC = 6000.0;
            PreparedBy = "Not Specified";
            Comment = "No Comment";
            OnReportDataEntriesReset();
        }

        /// <summary>
        /// Initializes the standards prep.
        /// </summary>
        private void InitializeStdsPrep()
        {
            ReportViewModel = new ReportViewModel();
            _MethodViewModel = new MethodViewModel(_ConfigurationViewModel);
            _MethodViewModel.LoadDefaultFile();
            IsDilutionRunPartial = false;
            IsDilutionRunComplete = false;
            IsStdPrepGridLocked = false;
            DilutionErrorMessage = string.Empty;
            MethodViewModel.FileLoaded += Method_FileLoaded;
            InitializeDilutionProcess();
            FileNewCommand = new BelradorCommand(FileNewExecute,
                                               FileNewCanExecute,
                                               true);
            DilutionErrorHandler.PropertyChanged += DilutionErrorHandler_PropertyChanged;
            DilutionErrorMessage = DilutionErrorHandler.GetHighestPriorityErrorMessage();
        }

        /// <summary>
        /// Determines whether [is method configuration different than channel configuration].
        /// </summary>
        /// <returns></returns>
        private bool IsMethodConfigurationDifferentThanChannelConfiguration()
        {
            if (!MethodViewModel.Collection.Any()) {
                return true;
            }

            ChannelConfigurationCollection configuration = ConfigurationViewModel.Collection;

            foreach (var configChannel in configuration) {
                if (!MethodViewModel.Collection.Where(channel => channel.ValveNumber.Equals(configChannel.ValveNumber))
                                    .Any()) {
                    return true;
                }

                // Only the first method entry for a valve is compared, so duplicate valve numbers
                // in the method are not examined.
                var method =
                    MethodViewModel.Collection.Where(channel => channel.ValveNumber.Equals(configChannel.ValveNumber))
                                   .First();

                if (!method.Title.Equals(configChannel.Name)) {
                    return true;
                }

                if (method.InitialConcentration != configChannel.InitialConcentration) {
                    return true;
                }

                if (method.InitialConcentrationLevel != configChannel.ConcentrationLevel) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Handles the FileLoaded event of the MethodViewModel.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="fileName">Name of the file.</param>
        private void Method_FileLoaded(object sender,
                                       string fileName)
        {
            InitializeReportDataEntryProperties();
            DilutionErrorHandler.IsNewMethodLoadRequiredError = false;
            CompareMethodToConfiguration();
            IsStdPrepGridLocked = false;
            IsDilutionRunPartial = false;
            IsDilutionRunComplete = false;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Skips the step.
        /// </summary>
        private void SkipStep()
        {
            if (CurrentStep != null) {
                CurrentStep.IsCancelled = true;
            }
        }

        /// <summary>
        /// Starts the standards preparation strategy.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        /// <returns>
        /// true or false
        /// </returns>
        private bool StartDilution(object o)
        {
            // isCancelled doubles as the return value, so the early returns after a failed top-off
            // prompt or validation report false even though no fill ran. Those paths also skip
            // CleanUp, which is why IsRunInProgress is only raised further down, once validation
            // has passed.
            bool isCancelled = false;

            try {
                MethodViewModel.ClearAllChannelMethodData();

                // The configuration is deep cloned so that the report keeps the channel setup as
                // it was at the start of the run, even if the configuration is edited later.
                var reportViewModel = new ReportViewModel(ConfigurationViewModel.DeepCloneOfUnderLyingModel());
                reportViewModel.StartTime = DateTime.Now;

                // The dilution id is incremented and saved before the run starts, so every attempt
                // consumes an id even if it is later aborted.
                _SystemLogViewModel.DilutionId++;

                _SystemLogViewModel.SaveDefaultCommand.Execute(null);
                LoadReportDataEntryValues(reportViewModel);

                // The report file name is the method file name followed by the start time in
                // "yyyyMMddHHmmss". For example, method "Std" started at 14:05:09 on some day
                // becomes "Std" plus a stamp such as "...140509".
                string dateTime = reportViewModel.StartTime.Value.ToString("yyyyMMddHHmmss");
                reportViewModel.SetFileName(MethodViewModel.FileNameNoPath + dateTime);

                var runParametersModel = new RunParametersModel(InstrumentInternalModel,
                                                                MethodViewModel,
                                                                CalibrationViewModel);
                runParametersModel.RunStartTime = DateTimeOffset.Now;
                DilutionErrorHandler.ResetAllErrors();
                // The method grid is locked for the whole run, and every exit before the fill loop
                // unlocks it again.
                IsStdPrepGridLocked = true;
                // A dilution is offered a top-off only when the averaged pressure lies between 5.0
                // and 15.0 inclusive. For example, 12.3 prompts and 4.9 or 15.1 do not. The same
                // flag is passed to ValidateMethod so it can validate with the top-off choice in
                // mind.
                bool isTopOff = GetIsDilutionEligibleForTopOff();

                if (isTopOff) {
                    var topOffPrompt = new S01_TopOffPrompt(runParametersModel, "TopOffPrompt");
                    // A failed or declined top-off prompt unlocks the grid and leaves the run
                    // without touching the error handler or the run flags, so the method stays
                    // loadable and runnable.
                    if (PerformWork(topOffPrompt).Status != Status.Success) {
                        CurrentStep = null;
                        StatusMessage = topOffPrompt.ErrorMessage;
                        IsStdPrepGridLocked = false;
                        return isCancelled;
                    }
                }

                var validateStep = new ValidateMethod(runParametersModel, isTopOff, "ValidateMethod");
                if (PerformWork(validateStep).Status != Status.Success) {
                    CurrentStep.PercentageComplete = 0.0;
                    CurrentStep = null;
                    StatusMessage = "Validation Aborted";
                    IsStdPrepGridLocked = false;
                    return isCancelled;
                }

                // ValidateMethod can succeed as a step and still record dilution errors in the
                // handler. This check is what stops the fill from starting on a method that failed
                // validation.
                if (DilutionErrorHandler.IsDilutionError) {
                    CurrentStep = null;
                    StatusMessage = "Validation Failed - Run Aborted";
                    IsStdPrepGridLocked = false;
                    return isCancelled;
                }

                // From here on a failure must reach CleanUp. IsDilutionRunPartial going true
                // through CoreViewModel_PropertyChanged can later force a new method load once the
                // run stops.
                IsRunInProgress = true;
                IsDilutionRunPartial = true;
                IsDilutionRunComplete = false;
                // IsPreparingStandards is cleared after the try block rather than in CleanUp, so
                // it is reset on both normal completion and an exception.
                InstrumentInternalModel.IsPreparingStandards = true;

                foreach (ChannelMethodModel methodChannel in MethodViewModel.Collection) {
                    if (isCancelled) {
                        break;
                    }

                    if (!methodChannel.IsEnabled) {
                        // Disabled channels are passed over without a step. Valves are filled in
                        // the order of the method collection.
                        continue;
                    }

                    var channel = E4700ChannelsConverter.E4700ChannelFromInt32(methodChannel.ValveNumber);
                    runParametersModel.SelectedChannel = channel;

                    var channelFillViewModel = new ChannelFillViewModel(runParametersModel, "ChannelFillStep");
                    // The icon uses the valve alias rather than the valve number used for the
                    // channel itself.
                    ChannelIcon = methodChannel.ValveNumberAlias;
                    if (PerformWork(channelFillViewModel).Status != Status.Success) {
                        StatusMessage = channelFillViewModel.ErrorMessage;
                        isCancelled = true;
                        // After a failed fill, continue is used rather than break. The loop still
                        // exits on the next pass through the isCancelled check, so no later
                        // channel is filled.
                        continue;
                    }

                    // Reaching Channel7 successfully marks the whole dilution as complete. Any
                    // earlier stop leaves the run partial, and EnforceNewMethodLoadRequired treats
                    // both states as requiring a new method.
                    if (channel.Equals(E4700Channels.Channel7)) {
                        IsDilutionRunComplete = true;
                        IsDilutionRunPartial = false;
                    }
                }

                // CurrentStep is still the last fill step here, because CleanUp has not yet nulled
                // it. If every channel was disabled, CurrentStep is still the ValidateMethod step
                // and its total elapsed time is used.
                reportViewModel.TotalDuration = CurrentStep.TotalElapsed;
                var timeSpan = reportViewModel.TotalDuration;
                reportViewModel.TotalDurationHours = timeSpan.Hours.ToString("D2");
                reportViewModel.TotalDurationMinutes = timeSpan.Minutes.ToString("D2");
                reportViewModel.TotalDurationSeconds = timeSpan.Seconds.ToString("D2");

                reportViewModel.MethodModel = MethodViewModel.DeepCloneOfUnderLyingModel();

                // Setting null first makes sure bindings see a change even if the same instance
                // were reassigned. The report only appears after the loop has ended, cancelled or
                // not.
                ReportViewModel = null;
                ReportViewModel = reportViewModel;
            }
            catch (Exception e) {
                StatusMessage = e.Message;
                isCancelled = true;
            }

            InstrumentInternalModel.IsPreparingStandards = false;
            CleanUp(isCancelled,
                    E4700ProcessTypes.DilutionProcess);

            return isCancelled;
        }

        /// <summary>
        /// Loads the report data entry values.
        /// </summary>
        /// <param name="reportViewModel">The report view model.</param>
        private void LoadReportDataEntryValues(ReportViewModel reportViewModel)
        {
            reportViewModel.CanisterSizeCC = CanisterSizeCC;
            reportViewModel.Comment = Comment;
            reportViewModel.CanisterId = CanisterId;
            reportViewModel.DilutionId = _SystemLogViewModel.DilutionId;
            reportViewModel.PreparedBy = PreparedBy;
            reportViewModel.ReportId = ReportId;
        }

        #endregion

        #region Flush Public Methods

        /// <summary>
        /// Gets the AbortFlush command.
        /// </summary>
        /// <value>
        /// The AbortFlush command.
        /// </value>
        public BelradorCommand AbortFlushCommand
        {
            get { return FlushProcess.StopCommand; }
        }

        private string _FlushErrorMessage;

        /// <summary>
        /// Gets the flush verification message.
        /// </summary>
        /// <value>
        /// The flush verification message.
        /// </value>
        public string FlushErrorMessage
        {
            get { return _FlushErrorMessage; }
            private set { SetProperty(ref _FlushErrorMessage, value); }
        }

        private ProcessCommands _FlushProcess;

        /// <summary>
        /// Gets the flush process.
        /// </summary>
        /// <value>
        /// The flush process.
        /// </value>
        public ProcessCommands FlushProcess
        {
            get { return _FlushProcess; }
        }

        private FlushViewModel _FlushViewModel;

        /// <summary>
        /// Gets the flush view model.
        /// </summary>
        /// <value>
        /// The flush view model.
        /// </value>
        public FlushViewModel FlushViewModel
        {
            get { return _FlushViewModel; }
            private set { _FlushViewModel = value; }
        }

        /// <summary>
        /// Gets the Skip flush command.
        /// </summary>
        /// <value>
        /// The Skip flush command.
        /// </value>
        public BelradorCommand SkipFlushCommand
        {
            get { return FlushProcess.SkipCommand; }
        }

        /// <summary>
        /// Gets the start flush command.
        /// </summary>
        /// <value>
        /// The start flush command.
        /// </value>
        public BelradorCommand StartFlushCommand
        {
            get { return FlushProcess.StartCommand; }
        }

        /// <summary>
        /// Gets the current flush error handler.
        /// </summary>
        /// <value>
        /// The flush error handler.
        /// </value>
        internal FlushErrorHandler FlushErrorHandler
        {
            get { return FlushViewModel.FlushErrorHandler; }
        }

        /// <summary>
        /// Gets a value indicating whether [is any channel selected].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is any channel selected]; otherwise, <c>false</c>.
        /// </value>
        private bool IsAnyChannelSelected
        {
            get { return FlushViewModel.IsAnyChannelSelected; }
        }

        #endregion

        #region Flush Private Instance Methods

        /// <summary>
        /// Flushes the can execute.
        /// </summary>
        /// <returns>
        /// true or false
        /// </returns>
        private bool FlushCanExecute()
        {
            if (!CanProcessExecute()) {
                return false;
            }

            if (FlushErrorHandler.IsFlushError) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles the FlushErrorHandler.PropertyChanged event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void FlushErrorHandler_PropertyChanged(object sender,
                                                       PropertyChangedEventArgs e)
        {
            if (!_StopProcessErrorMessaging) {
                FlushErrorMessage = FlushErrorHandler.GetHighestPriorityErrorMessage();
            }

            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => FlushErrorHandler.IsFlushError))) {
                StartFlushCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Handles the FlushProcess.AbortCommandExecuted event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FlushProcess_AbortCommandExecuted(object sender,
                                                       EventArgs e)
        {
            AbortCurrentStep();
        }

        private void FlushProcess_SkipCommandExecuted(object sender,
                                                      EventArgs e)
        {
            SkipCurrentStep();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the FlushViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void FlushViewModel_PropertyChanged(object sender,
                                                    PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => FlushViewModel.IsAnyChannelSelected))) {
                UpdateChannelsSelectedList();
            }
        }

        /// <summary>
        /// Initializes the flush.
        /// </summary>
        private void InitializeFlush()
        {
            ChannelsSelectedList = GetChannelSelectedList();
            _FlushViewModel = new FlushViewModel(_ConfigurationViewModel);
            FlushViewModel.UnSelectAllChannels();
            FlushErrorHandler.PropertyChanged += FlushErrorHandler_PropertyChanged;
            InitializeFlushProcess();
            FlushErrorMessage = FlushErrorHandler.GetHighestPriorityErrorMessage();
        }

        /// <summary>
        /// Initializes the flush process.
        /// </summary>
        private void InitializeFlushProcess()
        {
            _FlushProcess = new ProcessCommands(StartFlush,
                                                FlushCanExecute);
            _FlushProcess.StopCommandExecuted += FlushProcess_AbortCommandExecuted;
            _FlushProcess.SkipCommandExecuted += FlushProcess_SkipCommandExecuted;
            FlushViewModel.PropertyChanged += FlushViewModel_PropertyChanged;
        }

        /// <summary>
        /// Starts the flush strategy.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <returns>
        /// </returns>
        private bool StartFlush(object o)
        {
            ErrorMessage = string.Empty;
            IsRunInProgress = true;
            bool isCancelled = false;

            ShutOffAllChannels();

            // The setpoints are zeroed before the communication check here, unlike in the other
            // processes.
            if (!IsCommunicating) {
                CleanUp(true, E4700ProcessTypes.FlushProcess);
                return true;
            }

            var runParametersModel = new RunParametersModel(InstrumentInternalModel, FlushViewModel);
            runParametersModel.RunStartTime = DateTimeOffset.Now;

            // Only the six entries in ChannelsSelectedList are considered, in Channel1 to Channel6
            // order. The list is static, so it is shared by all instances.
            foreach (var channelSelected in ChannelsSelectedList) {
                if (isCancelled) {
                    break;
                }

                if (channelSelected.IsSelected) {
                    runParametersModel.SelectedChannel = channelSelected.Channel;
                    var flushStep = new FlushStep(runParametersModel, "FlushStep");
                    ChannelIcon = E4700ChannelsConverter.ToInt32(channelSelected.Channel);
                    if (PerformWork(flushStep).Status != Status.Success) {
                        isCancelled = true;
                    }
                }
            }

            CleanUp(isCancelled, E4700ProcessTypes.FlushProcess);
            return isCancelled;
        }

        /// <summary>
        /// Gets the ChannelsSelected list.
        /// </summary>
        /// <returns></returns>
        private static List<ChannelSelectedModel> GetChannelSelectedList()
        {
            return new List<ChannelSelectedModel>()
                   {
                       new ChannelSelectedModel(false, E4700Channels.Channel1),
                       new ChannelSelectedModel(false, E4700Channels.Channel2),
                       new ChannelSelectedModel(false, E4700Channels.Channel3),
                       new ChannelSelectedModel(false, E4700Channels.Channel4),
                       new ChannelSelectedModel(false, E4700Channels.Channel5),
                       new ChannelSelectedModel(false, E4700Channels.Channel6)
                   };
        }

        /// <summary>
        /// Updates the channels selected list.
        /// </summary>
        private void UpdateChannelsSelectedList()
        {
            // The list is refreshed only when it holds exactly the six entries built by
            // GetChannelSelectedList, because the indexes 0 to 5 are hard-wired to Channel1 to
            // Channel6.
            if (ChannelsSelectedList != null && ChannelsSelectedList.Count().Equals(6)) {
                ChannelsSelectedList[0].IsSelected = FlushViewModel.IsChannel1Checked;
                ChannelsSelectedList[1].IsSelected = FlushViewModel.IsChannel2Checked;
                ChannelsSelectedList[2].IsSelected = FlushViewModel.IsChannel3Checked;
                ChannelsSelectedList[3].IsSelected = FlushViewModel.IsChannel4Checked;
                ChannelsSelectedList[4].IsSelected = FlushViewModel.IsChannel5Checked;
                ChannelsSelectedList[5].IsSelected = FlushViewModel.IsChannel6Checked;
            }
        }

        #endregion

        #region Manual Public Methods

        /// <summary>
        /// Gets the AbortManual command.
        /// </summary>
        /// <value>
        /// The AbortManual command.
        /// </value>
        public BelradorCommand AbortManualCommand
        {
            get { return ManualProcess.StopCommand; }
        }

        private bool _IsManualInProgress;

        /// <summary>
        /// Gets a value indicating whether this instance is manual process running.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is manual process running; otherwise, <c>false</c>.
        /// </value>
        public bool IsManualInProgress
        {
            get { return _IsManualInProgress; }
            private set { SetProperty(ref _IsManualInProgress, value); }
        }

        private string _ManualErrorMessage;

        /// <summary>
        /// Gets the manual verification message.
        /// </summary>
        /// <value>
        /// The manual verification message.
        /// </value>
        public string ManualErrorMessage
        {
            get { return _ManualErrorMessage; }
            private set { SetProperty(ref _ManualErrorMessage, value); }
        }

        private ProcessCommands _ManualProcess;

        /// <summary>
        /// Gets the manual process.
        /// </summary>
        /// <value>
        /// The manual process.
        /// </value>
        public ProcessCommands ManualProcess
        {
            get { return _ManualProcess; }
        }

        private ManualViewModel _ManualViewModel;

        /// <summary>
        /// Gets the manual view model.
        /// </summary>
        /// <value>
        /// The manual view model.
        /// </value>
        public ManualViewModel ManualViewModel
        {
            get { return _ManualViewModel; }
            private set { _ManualViewModel = value; }
        }

        /// <summary>
        /// Gets the Skip manual command.
        /// </summary>
        /// <value>
        /// The Skip manual command.
        /// </value>
        public BelradorCommand SkipManualCommand
        {
            get { return ManualProcess.SkipCommand; }
        }

        /// <summary>
        /// Gets the start manual command.
        /// </summary>
        /// <value>
        /// The start manual command.
        /// </value>
        public BelradorCommand StartManualCommand
        {
            get { return ManualProcess.StartCommand; }
        }

        internal ManualErrorHandler ManualErrorHandler
        {
            get { return ManualViewModel.ManualErrorHandler; }
        }

        #endregion

        #region Manual Private Instance Methods

        /// <summary>
        /// Cleans up manual process.
        /// </summary>
        private void CleanUpManualProcess()
        {
            // The manual panel is reset to no channel, 0% open and DAC 0, and its errors are
            // cleared, so the next manual run starts from a closed state.
            IsManualInProgress = false;
            ManualViewModel.SelectedChannel = "";
            ManualViewModel.PercentOpen = "0%";
            ManualViewModel.ResetAllChannelsTo0DAC();
            ManualViewModel.SelectedDAC = 0;
            ManualViewModel.SetAllChannelsSelectedToFalse();
            ManualErrorHandler.ResetAllErrors();
        }

        /// <summary>
        /// Initializes the manual.
        /// </summary>
        private void InitializeManual()
        {
            ManualViewModel = new ManualViewModel(_InstrumentInternalModel, _ConfigurationViewModel);
            IsManualInProgress = false;
            ManualErrorMessage = string.Empty;
            ManualErrorHandler.PropertyChanged += ManualErrorHandler_PropertyChanged;
            InitializeManualProcess();
        }

        /// <summary>
        /// Initializes the manual process.
        /// </summary>
        private void InitializeManualProcess()
        {
            _ManualProcess = new ProcessCommands(StartManualOperation,
                                                 ManualCanExecute);
            _ManualProcess.StopCommandExecuted += ManualProcess_AbortCommandExecuted;
            _ManualProcess.SkipCommandExecuted += ManualProcess_SkipCommandExecuted;
        }

        /// <summary>
        /// Manuals determines whether this instance [can execute] the specified o.
        /// </summary>
        /// <returns>
        /// </returns>
        private bool ManualCanExecute()
        {
            return CanProcessExecute();
        }

      
        /// <summary>
        /// Handles the PropertyChanged event of the ManualErrorHandler control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void ManualErrorHandler_PropertyChanged(object sender,
                                                        PropertyChangedEventArgs e)
        {
            if (!_StopProcessErrorMessaging) {
                ManualErrorMessage = ManualErrorHandler.GetHighestPriorityErrorMessage();
            }
        }

        /// <summary>
        /// Handles the AbortCommandExecuted event of the ManualProcess control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ManualProcess_AbortCommandExecuted(object sender,
                                                        EventArgs e)
        {
            AbortCurrentStep();
        }

        private void ManualProcess_SkipCommandExecuted(object sender,
                                                       EventArgs e)
        {
            SkipCurrentStep();
        }

        /// <summary>
        /// Starts the manual operation.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        private bool StartManualOperation(object o)
        {
            ErrorMessage = string.Empty;
            IsRunInProgress = true;
            IsManualInProgress = true;
            bool isCancelled = false;

            // Used to validate UI values before execution of the command
            ManualViewModel.ValidateManualProcess();

            if (!IsCommunicating) {
                CleanUp(true, E4700ProcessTypes.ManualProcess);
                return true;
            }

            var runParametersModel = new RunParametersModel(InstrumentInternalModel);
            runParametersModel.RunStartTime = DateTimeOffset.Now;

            ShutOffAllChannels();

            var manualStep = new ManualStep(runParametersModel, "ManualStep");
            if (PerformWork(manualStep).Status != Status.Success) {
                isCancelled = true;
                // A failed manual step reports its own error text as the status before cleanup.
                // Because the run counts as cancelled, that text is then replaced by "Aborted".
                StatusMessage = manualStep.ErrorMessage;
            }

            CleanUp(isCancelled, E4700ProcessTypes.ManualProcess);
            return isCancelled;
        }

        #endregion

        #region Pressurize Public Methods

        /// <summary>
        /// Gets the AbortPressurize command.
        /// </summary>
        /// <value>
        /// The AbortPressurize command.
        /// </value>
        public BelradorCommand AbortPressurizeCommand
        {
            get { return PressurizeProcess.StopCommand; }
        }

        private string _PressurizeErrorMessage;

        /// <summary>
        /// Gets the pressurize verification message.
        /// </summary>
        /// <value>
        /// The pressurize verification message.
        /// </value>
        public string PressurizeErrorMessage
        {
            get { return _PressurizeErrorMessage; }
            private set { SetProperty(ref _PressurizeErrorMessage, value); }
        }

        private ProcessCommands _PressurizeProcess;

        /// <summary>
        /// Gets the pressurize process.
        /// </summary>
        /// <value>
        /// The pressurize process.
        /// </value>
        public ProcessCommands PressurizeProcess
        {
            get { return _PressurizeProcess; }
        }

        private PressurizeViewModel _PressurizeViewModel;

        /// <summary>
        /// Gets the pressurize view model.
        /// </summary>
        /// <value>
        /// The pressurize view model.
        /// </value>
        public PressurizeViewModel PressurizeViewModel
        {
            get { return _PressurizeViewModel; }
            private set { _PressurizeViewModel = value; }
        }

        /// <summary>
        /// Gets the Skip pressurize command.
        /// </summary>
        /// <value>
        /// The Skip pressurize command.
        /// </value>
        public BelradorCommand SkipPressurizeCommand
        {
            get { return PressurizeProcess.SkipCommand; }
        }

        /// <summary>
        /// Gets the start pressurize command.
        /// </summary>
        /// <value>
        /// The start pressurize command.
        /// </value>
        public BelradorCommand StartPressurizeCommand
        {
            get { return PressurizeProcess.StartCommand; }
        }

        internal PressurizeErrorHandler PressurizeErrorHandler
        {
            get { return PressurizeViewModel.PressurizeErrorHandler; }
        }

        #endregion

        #region Pressurize Private Instance Methods

        /// <summary>
        /// Initializes the pressurize.
        /// </summary>
        private void InitializePressurize()
        {
            _PressurizeViewModel = new PressurizeViewModel();
            PressurizeViewModel.PropertyChanged += PressurizeViewModel_PropertyChanged;
            PressurizeErrorHandler.PropertyChanged += PressurizeErrorHandler_PropertyChanged;
            InitializePressurizeProcess();
        }

        /// <summary>
        /// Initializes the pressurize process.
        /// </summary>
        private void InitializePressurizeProcess()
        {
            _PressurizeProcess = new ProcessCommands(StartPressurize,
                                                     PressurizeCanExecute);
            _PressurizeProcess.StopCommandExecuted += PressurizeProcess_AbortCommandExecuted;
            _PressurizeProcess.SkipCommandExecuted += PressurizeProcess_SkipCommandExecuted;
            PressurizeErrorMessage = PressurizeErrorHandler.GetHighestPriorityErrorMessage();
        }

        /// <summary>
        /// Pressurizes the can execute.
        /// </summary>
        /// <returns>
        /// </returns>
        private bool PressurizeCanExecute()
        {
            if (!CanProcessExecute()) {
                return false;
            }

            if (PressurizeErrorHandler.IsPressurizeError) {
                return false;
            }

            if (PressurizeViewModel.IsLocked) {
                return false;
            }

            return true;
        }

       
        /// <summary>
        /// Handles the PropertyChanged event of the PressurizeErrorHandler control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void PressurizeErrorHandler_PropertyChanged(object sender,
                                                            PropertyChangedEventArgs e)
        {
            if (!_StopProcessErrorMessaging) {
                PressurizeErrorMessage = PressurizeErrorHandler.GetHighestPriorityErrorMessage();
            }

            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => PressurizeErrorHandler.IsPressurizeError)))
                StartPressurizeCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Handles the AbortCommandExecuted event of the PressurizeProcess control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PressurizeProcess_AbortCommandExecuted(object sender,
                                                            EventArgs e)
        {
            AbortCurrentStep();
        }

        private void PressurizeProcess_SkipCommandExecuted(object sender,
                                                           EventArgs e)
        {
            SkipCurrentStep();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the PressurizeViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void PressurizeViewModel_PropertyChanged(object sender,
                                                         PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => PressurizeViewModel.IsLocked))) {
                StartPressurizeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Starts the pressurize strategy.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        private bool StartPressurize(object o)
        {
            ErrorMessage = string.Empty;
            IsRunInProgress = true;
            // The pressurize panel is locked before the communication check, so its start command
            // stays disabled through PressurizeCanExecute until the panel is unlocked.
            PressurizeViewModel.LockPressurize();
            bool isCancelled = false;

            if (!IsCommunicating) {
                CleanUp(true, E4700ProcessTypes.PressurizeProcess);
                return true;
            }

            var runParametersModel = new RunParametersModel(InstrumentInternalModel,
                                                            CalibrationViewModel,
                                                            PressurizeViewModel);
            runParametersModel.RunStartTime = DateTimeOffset.Now;
            runParametersModel.SelectedChannel = E4700Channels.Channel1;

            ShutOffAllChannels();

            var pressurizeStep = new PressurizeStep(runParametersModel, "PressurizeStep");
            // Pressurize always works on Channel1, so its icon is fixed at 1.
            ChannelIcon = 1;
            if (PerformWork(pressurizeStep).Status != Status.Success) {
                isCancelled = true;
            }

            // Only a failed or cancelled pressurize records the end pressure here from the current
            // averaged reading.
            if (isCancelled) {
                PressurizeViewModel.EndPsia = PressureAverage;
            }

            CleanUp(isCancelled, E4700ProcessTypes.PressurizeProcess);
            return isCancelled;
        }

        #endregion

        #region Spike Public Methods

        /// <summary>
        /// Gets the AbortSpike command.
        /// </summary>
        /// <value>
        /// The AbortSpike command.
        /// </value>
        public BelradorCommand AbortSpikeCommand
        {
            get { return SpikeProcess.StopCommand; }
        }

        /// <summary>
        /// Gets the Skip spike command.
        /// </summary>
        /// <value>
        /// The Skip spike command.
        /// </value>
        public BelradorCommand SkipSpikeCommand
        {
            get { return SpikeProcess.SkipCommand; }
        }

        private string _SpikeErrorMessage;

        /// <summary>
        /// Gets the spike verification message.
        /// </summary>
        /// <value>
        /// The spike verification message.
        /// </value>
        public string SpikeErrorMessage
        {
            get { return _SpikeErrorMessage; }
            private set { SetProperty(ref _SpikeErrorMessage, value); }
        }

        private ProcessCommands _SpikeProcess;

        /// <summary>
        /// Gets the spike process.
        /// </summary>
        /// <value>
        /// The spike process.
        /// </value>
        public ProcessCommands SpikeProcess
        {
            get { return _SpikeProcess; }
        }

        private SpikeViewModel _SpikeViewModel;

        /// <summary>
        /// Gets the spike view model.
        /// </summary>
        /// <value>
        /// The spike view model.
        /// </value>
        public SpikeViewModel SpikeViewModel
        {
            get { return _SpikeViewModel; }
        }

        /// <summary>
        /// Gets the start spike command.
        /// </summary>
        /// <value>
        /// The start spike command.
        /// </value>
        public BelradorCommand StartSpikeCommand
        {
            get { return SpikeProcess.StartCommand; }
        }

        internal SpikeErrorHandler SpikeErrorHandler
        {
            get { return SpikeViewModel.SpikeErrorHandler; }
        }

        #endregion

        #region Spike Private Instance methods

        /// <summary>
        /// Converts the true false booleans to E4700Channel.
        /// </summary>
        /// <returns></returns>
        private E4700Channels ConvertIsCheckedBooleansToChannel()
        {
            var isCheckedBooleans = new List<bool>()
                                    {
                                        SpikeViewModel.IsChannel1Checked,
                                        SpikeViewModel.IsChannel2Checked,
                                        SpikeViewModel.IsChannel3Checked,
                                        SpikeViewModel.IsChannel4Checked,
                                        SpikeViewModel.IsChannel5Checked,
                                        SpikeViewModel.IsChannel6Checked
                                    };

            // The first checked box wins. For example, boxes 3 and 5 checked yields channel 3.
            // With none checked the result is Error, and StartSpike then runs no step.
            for (int i = 0; i < isCheckedBooleans.Count(); i++) {
                if (isCheckedBooleans[i]) {
                    return E4700ChannelsConverter.E4700ChannelFromInt32(i + 1);
                }
            }
            return E4700Channels.Error;
        }

        /// <summary>
        /// Initializes the spike.
        /// </summary>
        private void InitializeSpike()
        {
            _SpikeViewModel = new SpikeViewModel(_ConfigurationViewModel);
            SpikeErrorHandler.PropertyChanged += SpikeErrorHandler_PropertyChanged;
            SpikeViewModel.PropertyChanged += SpikeViewModel_PropertyChanged;
            InitializeSpikeProcess();
        }

        /// <summary>
        /// Initializes the spike process.
        /// </summary>
        private void InitializeSpikeProcess()
        {
            _SpikeProcess = new ProcessCommands(StartSpike,
                                                SpikeCanExecute);
            _SpikeProcess.StopCommandExecuted += SpikeProcess_AbortCommandExecuted;
            _SpikeProcess.SkipCommandExecuted += SpikeProcess_SkipCommandExecuted;
            SpikeErrorMessage = SpikeErrorHandler.GetHighestPriorityErrorMessage();
        }

        /// <summary>
        /// Determines whether this instance [can spike execute].
        /// </summary>
        /// <returns></returns>
        private bool SpikeCanExecute()
        {
            if (!CanProcessExecute()) {
                return false;
            }

            if (SpikeErrorHandler.IsPressurizeError) {
                return false;
            }

            if (SpikeViewModel.IsLocked) {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Handles the PropertyChanged event of the SpikeErrorHandler control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void SpikeErrorHandler_PropertyChanged(object sender,
                                                       PropertyChangedEventArgs e)
        {
            if (!_StopProcessErrorMessaging) {
                SpikeErrorMessage = SpikeErrorHandler.GetHighestPriorityErrorMessage();
            }

            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => PressurizeErrorHandler.IsPressurizeError))) {
                StartSpikeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Handles the AbortCommandExecuted event of the SpikeProcess control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SpikeProcess_AbortCommandExecuted(object sender,
                                                       EventArgs e)
        {
            AbortCurrentStep();
        }

        private void SpikeProcess_SkipCommandExecuted(object sender,
                                                      EventArgs e)
        {
            SkipCurrentStep();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the SpikeViewModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void SpikeViewModel_PropertyChanged(object sender,
                                                    PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => SpikeViewModel.IsLocked))) {
                StartSpikeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Starts the spike strategy.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <returns>
        /// </returns>
        private bool StartSpike(object o)
        {
            ErrorMessage = string.Empty;
            IsRunInProgress = true;
            // The spike panel is locked on start, which disables its start command through
            // SpikeCanExecute.
            SpikeViewModel.Lock();
            bool isCancelled = false;

            if (!IsCommunicating) {
                CleanUp(true, E4700ProcessTypes.SpikeProcess);
                return true;
            }

            E4700Channels spikeChannel = ConvertIsCheckedBooleansToChannel();

            var runParametersModel = new RunParametersModel(InstrumentInternalModel,
                                                            CalibrationViewModel,
                                                            SpikeViewModel,
                                                            spikeChannel);
            runParametersModel.RunStartTime = DateTimeOffset.Now;
            runParametersModel.SelectedChannel = spikeChannel;

            ShutOffAllChannels();

            // When no channel is selected, nothing runs and the run is cleaned up as successful.
            if (spikeChannel != E4700Channels.Error) {
                var spikeStep = new SpikeStep(runParametersModel, "SpikeStep");
                ChannelIcon = E4700ChannelsConverter.ToInt32(spikeChannel);
                if (PerformWork(spikeStep).Status != Status.Success) {
                    isCancelled = true;
                }
            }

            if (isCancelled) {
                SpikeViewModel.EndPsia = PressureAverage;
            }

            CleanUp(isCancelled, E4700ProcessTypes.SpikeProcess);
            return isCancelled;
        }

        #endregion

        #region Channels Selected Model class

        /// <summary>
        /// This tracks whether a flush channel is selected. Its channel is fixed at construction,
        /// and only the selection changes.
        /// </summary>
        private class ChannelSelectedModel
        {
            #region Constructors

            public ChannelSelectedModel(bool isSelected,
                                        E4700Channels channel)
            {
                _IsSelected = isSelected;
                _Channel = channel;
            }

            #endregion

            #region Public Properties and Backing Flds

            private readonly E4700Channels _Channel;

            public E4700Channels Channel
            {
                get { return _Channel; }
            }

            private bool _IsSelected;

            public bool IsSelected
            {
                get { return _IsSelected; }
                set { _IsSelected = value; }
            }

            #endregion
        }

        #endregion

        private AutoResetEvent _AutoEvent = new AutoResetEvent(false);
        private EventAggregator _EventAggregator;
        private SamplerQAProcess _SamplerQAProcess;
        private SystemLogViewModel _SystemLogViewModel;
        private MethodViewModel _MethodViewModel;
        private static List<ChannelSelectedModel> ChannelsSelectedList;

        private DateTime _InstrumentStartTime;
        private DateTimeOffset _RunStartTime;
        private bool _IsStdPrepGridLocked;

        #region Nested type: E4700ProcessTypes

        /// <summary>
        /// Selects the finished text shown in CleanUp. None and SPCalStdProcess produce no text
        /// there.
        /// </summary>
        private enum E4700ProcessTypes
        {
            DilutionProcess,
            FlushProcess,
            SpikeProcess,
            PressurizeProcess,
            ManualProcess,
            CalibrationProcess,
            None,
            // ReSharper disable once UnusedMember.Local
            SPCalStdProcess
        }

        #endregion
    }
}

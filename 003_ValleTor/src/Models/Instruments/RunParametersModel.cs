using System;
using ValleTor.Enums;
using ValleTor.ViewModels.Configuration;
using ValleTor.ViewModels.Flush;
using ValleTor.ViewModels.Instruments;
using ValleTor.ViewModels.Methods;
using ValleTor.ViewModels.Pressurize;
using ValleTor.ViewModels.Spike;
using Prism.Mvvm;

namespace ValleTor.Models.Instruments
{
    /// <summary>
    /// Holds the inputs for one run. Each constructor fills only the view models that its run type
    /// uses, and the rest stay null.
    /// </summary>
    public class RunParametersModel : BindableBase
    {
        #region Private
        private CalibrationViewModel _CalibrationViewModel;
        private ValleTor.ViewModels.Configuration.ConfigurationViewModel _ConfigurationViewModel;
        private FlowSpeeds _FlowSpeed;
        private FlushViewModel _FlushViewModel;
        private InstrumentInternalModel _InstrumentInternalModel;
        private MethodViewModel _MethodViewModel;
        private PressurizeViewModel _PressurizeViewModel;
        private E4700Channels _SelectedChannel;
        private ValleTor.ViewModels.Spike.SpikeViewModel _SpikeViewModel;
        #endregion

        #region Construction

        /// <summary>
        /// Run parameters model for internal run.
        /// </summary>
        /// <param name="instrumentInternalModel">The instrument internal model.</param>
        public RunParametersModel(InstrumentInternalModel instrumentInternalModel)
        {
            _InstrumentInternalModel = instrumentInternalModel;
        }

        /// <summary>
        /// For Method Runs
        /// </summary>
        /// <param name="instrumentInternalModel">The instrument internal model.</param>
        /// <param name="methodViewModel">The method view model.</param>
        public RunParametersModel(InstrumentInternalModel instrumentInternalModel, MethodViewModel methodViewModel)
        {
            _InstrumentInternalModel = instrumentInternalModel;
            _MethodViewModel = methodViewModel;
        }

        /// <summary>
        /// For Flush Runs
        /// </summary>
        /// <param name="instrumentInternalModel">The instrument internal model.</param>
        /// <param name="flushViewModel">The flush view model.</param>
        public RunParametersModel(InstrumentInternalModel instrumentInternalModel, FlushViewModel flushViewModel)
        {
            _InstrumentInternalModel = instrumentInternalModel;
            _FlushViewModel = flushViewModel;
        }

        /// <summary>
        /// For Method Calibration Runs
        /// </summary>
        /// <param name="instrumentInternalModel">The instrument internal model.</param>
        /// <param name="methodViewModel">The method view model.</param>
        /// <param name="calibrationViewModel">The calibration view model.</param>
        public RunParametersModel(InstrumentInternalModel instrumentInternalModel, MethodViewModel methodViewModel,
            CalibrationViewModel calibrationViewModel)
        {
            _InstrumentInternalModel = instrumentInternalModel;
            _MethodViewModel = methodViewModel;
            _CalibrationViewModel = calibrationViewModel;
        }

        /// <summary>
        /// For runs started from the configuration view.
        /// </summary>
        public RunParametersModel(InstrumentInternalModel instrumentInternalModel, ConfigurationViewModel configurationViewModel)
        {
            _InstrumentInternalModel = instrumentInternalModel;
            _ConfigurationViewModel = configurationViewModel;
        }

        /// <summary>
        /// For Spike Calibration Runs
        /// </summary>
        /// <param name="instrumentInternalModel">The instrument internal model.</param>
        /// <param name="spikeViewModel">The spike configuration view model.</param>
        /// <param name="calibrationViewModel">The calibration view model.</param>
        /// <param name="channel">The channel.</param>
        public RunParametersModel(InstrumentInternalModel instrumentInternalModel, CalibrationViewModel calibrationViewModel, SpikeViewModel spikeViewModel,
             E4700Channels channel)
        {
            // The channel argument is stored as SelectedChannel.
            _InstrumentInternalModel = instrumentInternalModel;
            _CalibrationViewModel = calibrationViewModel;
            _SpikeViewModel = spikeViewModel;
            _SelectedChannel = channel;
        }


        /// <summary>
        /// For Pressurize Runs
        /// </summary>
        /// <param name="instrumentInternalModel">The instrument internal model.</param>
        /// <param name="calibrationViewModel">The calibration view model.</param>
        /// <param name="pressurizeViewModel">The pressurize view model.</param>
        public RunParametersModel(InstrumentInternalModel instrumentInternalModel, CalibrationViewModel calibrationViewModel,
            PressurizeViewModel pressurizeViewModel)
        {
            _InstrumentInternalModel = instrumentInternalModel;
            _CalibrationViewModel = calibrationViewModel;
            _PressurizeViewModel = pressurizeViewModel;

        }

        /// <summary>
        /// For Air Calibration Runs
        /// </summary>
        /// <param name="instrumentInternalModel">The instrument internal model.</param>
        /// <param name="calibrationViewModel">The calibration view model.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="flowSpeed">The flow speed.</param>
        public RunParametersModel(InstrumentInternalModel instrumentInternalModel, CalibrationViewModel calibrationViewModel,
            E4700Channels channel = E4700Channels.Error, FlowSpeeds flowSpeed = FlowSpeeds.None)
        {
            _InstrumentInternalModel = instrumentInternalModel;
            _CalibrationViewModel = calibrationViewModel;
            _SelectedChannel = channel;
            _FlowSpeed = flowSpeed;
        }
        #endregion

        #region Public

        public CalibrationViewModel CalibrationViewModel
        {
            get { return _CalibrationViewModel; }
        }

        public ValleTor.ViewModels.Configuration.ConfigurationViewModel ConfigurationViewModel
        {
            get { return _ConfigurationViewModel; }
        }

        /// <summary>
        /// Only FlowSpeed and SelectedChannel can be changed after construction. Neither raises a
        /// change notice.
        /// </summary>
        public FlowSpeeds FlowSpeed
        {
            get { return _FlowSpeed; }
            set { _FlowSpeed = value; }
        }

        public FlushViewModel FlushViewModel
        {
            get { return _FlushViewModel; }
        }

        public InstrumentInternalModel InstrumentInternalModel
        {
            get { return _InstrumentInternalModel; }
        }

        public MethodViewModel MethodViewModel
        {
            get { return _MethodViewModel; }
        }

        public PressurizeViewModel PressurizeViewModel
        {
            get { return _PressurizeViewModel; }
        }

        /// <summary>
        /// Not set by any constructor, so it is default(DateTimeOffset) until assigned.
        /// </summary>
        public DateTimeOffset RunStartTime { get; set; }

        public E4700Channels SelectedChannel
        {
            get { return _SelectedChannel; }
            set { _SelectedChannel = value; }
        }

        public ValleTor.ViewModels.Spike.SpikeViewModel SpikeViewModel
        {
            get { return _SpikeViewModel; }
        }

        #endregion
    }


}

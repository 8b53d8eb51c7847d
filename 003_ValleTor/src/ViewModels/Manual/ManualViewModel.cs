/*
 * Lets an operator pick one of six channels and set its DAC byte by hand, showing the setting as a
 * percentage of 255. A change to any channel check resets every channel's DAC in the shared
 * InstrumentInternalModel to 0, zeroes SelectedDAC and refreshes the shown channel name. A change
 * to SelectedDAC writes the value to the first checked channel and recomputes PercentOpen. Both
 * reactions run from this class's own PropertyChanged handler, which also receives names relayed
 * from the instrument model. A ManualErrorHandler flag records whether any channel is checked.
 */
using ValleTor.Models;
using ValleTor.Models.Instruments;
using ValleTor.ViewModels.Configuration;
using Prism.Mvvm;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ValleTor.ViewModels.Manual
{
    public class ManualViewModel : BindableBase
    {
        #region Instantiation/Initialization

        /// <summary>
        /// In the designer only IsDesignTime is set and Initialize is skipped, so no subscriptions
        /// or error handler exist and the getters return placeholder text.
        /// </summary>
        public ManualViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                IsDesignTime = true;
            }
            else
                Initialize(null, null);
        }

        /// <summary>
        /// Either reference may be null; Initialize subscribes only to the ones supplied.
        /// </summary>
        public ManualViewModel(InstrumentInternalModel instrumentInternalModel,
                                ConfigurationViewModel configurationViewModel)
        {
            Initialize(instrumentInternalModel, configurationViewModel);
        }

        #endregion Instantiation/Initialization


        #region Properties

        #region Public Properties

        /// <summary>
        /// Read from the configuration on each access and never cached, so
        /// ConfigurationViewModel_PropertyChanged only raises the notification.
        /// </summary>
        public string Channel1Name
        {
            get
            {
                if (IsDesignTime)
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

        public bool IsChannel1Checked
        {
            get { return _IsChannel1Checked; }
            set
            {
                // SetProperty raises IsChannel1Checked's change, which
                // ManualViewModel_PropertyChanged handles by resetting the DACs, before it returns
                // true. The error flag is re-evaluated after that, and only when the value
                // changed.
                if (SetProperty(ref _IsChannel1Checked, value))
                {
                    EnforceIsAChannelSelected();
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
                    EnforceIsAChannelSelected();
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
                    EnforceIsAChannelSelected();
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
                    EnforceIsAChannelSelected();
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
                    EnforceIsAChannelSelected();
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
                    EnforceIsAChannelSelected();
                }
            }
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { SetProperty(ref _IsEnabled, value); }
        }

        /// <summary>
        /// Display text: Initialize sets it to "0", and SetPercentOpen sets it to a whole-number
        /// percentage followed by "%".
        /// </summary>
        public string PercentOpen
        {
            get
            {
                if (IsDesignTime)
                    return "0%";
                else
                    return _PercentOpen;
            }
            set { SetProperty(ref _PercentOpen, value); }
        }

        /// <summary>
        /// Name of the lowest-numbered checked channel, set by SetSelectedChannel. It starts empty
        /// and is not cleared when every channel is unchecked.
        /// </summary>
        public string SelectedChannel
        {
            get
            {
                if (IsDesignTime)
                    return "Design Time";
                else
                    return _SelectedChannel;
            }
            set { SetProperty(ref _SelectedChannel, value); }
        }

        /// <summary>
        /// Holds a byte from 0 to 255, and 255 is the divisor SetPercentOpen uses. A change is
        /// copied into the checked channel's DAC by ManualViewModel_PropertyChanged.
        /// </summary>
        public byte SelectedDAC
        {
            get { return _SelectedDAC; }
            set { SetProperty(ref _SelectedDAC, value); }
        }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// The channel DAC properties hold nothing here: they read and write the shared instrument
        /// model, so any other holder of that model sees these values.
        /// </summary>
        private byte Channel1DAC
        {
            get { return InstrumentInternalModel.Channel1DAC; }
            set { InstrumentInternalModel.Channel1DAC = value; }
        }
        private byte Channel2DAC
        {
            get { return InstrumentInternalModel.Channel2DAC; }
            set { InstrumentInternalModel.Channel2DAC = value; }
        }
        private byte Channel3DAC
        {
            get { return InstrumentInternalModel.Channel3DAC; }
            set { InstrumentInternalModel.Channel3DAC = value; }
        }
        private byte Channel4DAC
        {
            get { return InstrumentInternalModel.Channel4DAC; }
            set { InstrumentInternalModel.Channel4DAC = value; }
        }
        private byte Channel5DAC
        {
            get { return InstrumentInternalModel.Channel5DAC; }
            set { InstrumentInternalModel.Channel5DAC = value; }
        }
        private byte Channel6DAC
        {
            get { return InstrumentInternalModel.Channel6DAC; }
            set { InstrumentInternalModel.Channel6DAC = value; }
        }
   
        private ConfigurationViewModel ConfigurationViewModel
        {
            get { return _ConfigurationViewModel; }
        }

        private InstrumentInternalModel InstrumentInternalModel
        {
            get { return _InstrumentInternalModel; }
        }

        private bool IsDesignTime { get; set; }

        #endregion Private Properties

        #endregion Properties


        #region Fields

        private ConfigurationViewModel _ConfigurationViewModel;
        private InstrumentInternalModel _InstrumentInternalModel;
        private bool _IsChannel1Checked;
        private bool _IsChannel2Checked;
        private bool _IsChannel3Checked;
        private bool _IsChannel4Checked;
        private bool _IsChannel5Checked;
        private bool _IsChannel6Checked;
        private bool _IsEnabled;
        /// <summary>
        /// Null until Initialize runs; EnforceIsAChannelSelected dereferences it without a check.
        /// </summary>
        private ManualErrorHandler _ManualErrorHandler;
        private string _PercentOpen;
        private string _SelectedChannel;
        private byte _SelectedDAC;

        internal ManualErrorHandler ManualErrorHandler
        {
            get { return _ManualErrorHandler; }
        }

        #endregion Fields


        #region Methods

        #region Public Methods

        /// <summary>
        /// Called on every channel check change, so a newly selected channel starts at 0 and no
        /// earlier setting remains on another channel.
        /// </summary>
        public void ResetAllChannelsTo0DAC()
        {
            Channel1DAC = 0;
            Channel2DAC = 0;
            Channel3DAC = 0;
            Channel4DAC = 0;
            Channel5DAC = 0;
            Channel6DAC = 0;
        }

        /// <summary>
        /// Each channel that was checked raises a change, so the DAC reset runs once per changed
        /// channel and the error flag ends up true. Channels that are already false raise nothing.
        /// </summary>
        public void SetAllChannelsSelectedToFalse()
        {
            IsChannel1Checked = false;
            IsChannel2Checked = false;
            IsChannel3Checked = false;
            IsChannel4Checked = false;
            IsChannel5Checked = false;
            IsChannel6Checked = false;
        }

        #endregion Public Methods

        #region Internal Methods

        internal void ValidateManualProcess()
        {
            EnforceIsAChannelSelected();
        }

        #endregion Internal Methods

        #region Private Methods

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

        private void EnforceIsAChannelSelected()
        {
            if (IsAnyChannelSelected())
            {
                ManualErrorHandler.IsNoChannelSelectedError = false;
            }
            else
            {
                ManualErrorHandler.IsNoChannelSelectedError = true;
            }
        }

        private void Initialize(InstrumentInternalModel instrumentInternalModel,
                                ConfigurationViewModel configurationViewModel)
        {
            _InstrumentInternalModel = instrumentInternalModel;
            _ConfigurationViewModel = configurationViewModel;

            if (InstrumentInternalModel != null)
            {
                InstrumentInternalModel.PropertyChanged += InstrumentInternalModel_PropertyChanged;
            }

            if (ConfigurationViewModel != null)
            {
                ConfigurationViewModel.PropertyChanged += ConfigurationViewModel_PropertyChanged;
            }

            PropertyChanged += ManualViewModel_PropertyChanged;
            // The channel fields already hold false, so SetProperty reports no change and neither
            // the DAC reset nor EnforceIsAChannelSelected runs. This is why the call can come
            // before _ManualErrorHandler is created.
            SetAllChannelsSelectedToFalse();
            _ManualErrorHandler = new ManualErrorHandler();
            // The change to "" reaches ManualViewModel_PropertyChanged but matches neither branch.
            // SelectedDAC already holds 0, so assigning 0 raises nothing and no channel DAC is
            // written.
            SelectedChannel = "";
            PercentOpen = "0";
            SelectedDAC = 0;
        }

        /// <summary>
        /// Re-raises instrument model changes under their own names. Because these go through this
        /// class's PropertyChanged, a relayed name equal to SelectedDAC or ending in "Checked" also
        /// triggers the branches of ManualViewModel_PropertyChanged.
        /// </summary>
        private void InstrumentInternalModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        private bool IsAnyChannelSelected()
        {
            if (IsChannel1Checked)
                return true;
            else if (IsChannel2Checked)
                return true;
            else if (IsChannel3Checked)
                return true;
            else if (IsChannel4Checked)
                return true;
            else if (IsChannel5Checked)
                return true;
            else if (IsChannel6Checked)
                return true;

            return false;
        }

        private void ManualViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => SelectedDAC)))
            {
                // The value is stored in the DAC first, then the percentage is rebuilt from the
                // same SelectedDAC.
                SetSelectedChannelDAC();
                SetPercentOpen();
            }
            else if (e.PropertyName.EndsWith("Checked"))
            {
                // Any name ending in "Checked" lands here, for any channel, whether it was checked
                // or unchecked.
                ResetAllChannelsTo0DAC();
                // If SelectedDAC was non-zero, this raises its own change and re-enters this
                // handler, which writes 0 to the checked channel and sets PercentOpen to "0%". If
                // it was already 0, nothing fires and PercentOpen keeps its earlier text.
                SelectedDAC = 0;
                SetSelectedChannel();
            }
        }

        private void SetPercentOpen()
        {
            // SelectedDAC is scaled to a share of 255 and rounded to a whole number. For example,
            // 128 / 255 × 100 = 50.196…, which rounds to 50 and gives "50%"; 255 gives "100%" and
            // 0 gives "0%".
            PercentOpen = string.Format("{0}%", Math.Round((SelectedDAC / 255d) * 100), 2);
        }

        private void SetSelectedChannel()
        {
            // Only the lowest-numbered checked channel is named; if none is checked,
            // SelectedChannel keeps its previous value.
            if (IsChannel1Checked)
                SelectedChannel = Channel1Name;
            else if (IsChannel2Checked)
                SelectedChannel = Channel2Name;
            else if (IsChannel3Checked)
                SelectedChannel = Channel3Name;
            else if (IsChannel4Checked)
                SelectedChannel = Channel4Name;
            else if (IsChannel5Checked)
                SelectedChannel = Channel5Name;
            else if (IsChannel6Checked)
                SelectedChannel = Channel6Name;
        }

        private void SetSelectedChannelDAC()
        {
            // Writes to the lowest-numbered checked channel only. With no channel checked, the
            // value is stored nowhere, but PercentOpen still updates.
            if (IsChannel1Checked)
                Channel1DAC = SelectedDAC;
            else if (IsChannel2Checked)
                Channel2DAC = SelectedDAC;
            else if (IsChannel3Checked)
                Channel3DAC = SelectedDAC;
            else if (IsChannel4Checked)
                Channel4DAC = SelectedDAC;
            else if (IsChannel5Checked)
                Channel5DAC = SelectedDAC;
            else if (IsChannel6Checked)
                Channel6DAC = SelectedDAC;
        }        

        #endregion Private Methods

        #endregion Methods
    }
}

/*
 * Builds the dilution plan for a seven-channel method and tracks the method's file and save state.
 * It wraps a MethodModel whose Collection holds the channels by position, and Channel7 mirrors
 * configuration channel 1. CalculateDilutionSequence reads CurrentPsia and TargetFinalPsia, sets
 * the start and target error flags on the shared DilutionErrorHandler, and runs
 * UpdateDilutionCalculations to give every channel a target pressure. It then runs the checks that
 * depend on those results. Configuration edits are copied into channel titles and concentrations,
 * and file loads reset all channel results. Property changes mark the method as needing a save,
 * and a completed channel 7 triggers the final dilution factors.
 */
using System;
using System.Xml.Serialization;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows;

using System.Collections.ObjectModel;

using Telerik.Windows.Controls;

using ValleTor.Models.Methods;
using Belrador.MVVM.ViewModels.Base;
using Belrador.Common.SharedObjects;
using Belrador.MVVM.ViewModels;
using ValleTor.Enums;
using ValleTor.Constants;
using ValleTor.ViewModels.Configuration;
using Prism;
using System.Linq.Expressions;


namespace ValleTor.ViewModels.Methods
{
	/// <summary>
	/// View model for one method file: it mirrors configuration into the channels, computes target
	/// pressures and error flags, and re-raises model property changes as its own.
	/// </summary>
	[Serializable]
	public class MethodViewModel : IOViewModelBase<MethodModel>, IFileViewModel<MethodModel>
	{
		#region Constants
		private const double MIN_ELAPSED_SECS_BETWEEN_CALCULATIONS = 1;

		#endregion
		#region Fields

		/// <summary>
		/// Stays null when built with the parameterless constructor, and then configuration changes
		/// are not copied into the channels.
		/// </summary>
		private ConfigurationViewModel _ConfigurationViewModel;
		/// <summary>
		/// Start pressure for CalculateDilutionSequence. It starts at the sea-level atmosphere
		/// constant and is set to 0 by UpdateAllMethodChannelModels.
		/// </summary>
		private double _CurrentPsia;
		/// <summary>
		/// Created once in Initialize and kept for the object's life; every Enforce method writes
		/// its flags here.
		/// </summary>
		private DilutionErrorHandler	_DilutionErrorHandler;
		/// <summary>
		/// Backing store for Model; the Model setter moves the PropertyChanged subscription
		/// whenever this is replaced.
		/// </summary>
		private MethodModel _Model;

		#endregion Fields
		#region Constructors

		public MethodViewModel()
			: base()
		{
			// In the designer this returns before Initialize, so no model is created and the Model
			// getter supplies a throwaway instance.
			if (DesignerProperties.GetIsInDesignMode(new DependencyObject())) 
				return;
			Initialize(null);
		}

		public MethodViewModel(ConfigurationViewModel configurationViewModel)
			: base()
		{
			// Hooks configuration change events so channel titles and concentrations follow the
			// configuration.
			Initialize(configurationViewModel);
		}
		#endregion Constructors
		#region DataProperties
		/// <summary>
		/// Channel1 to Channel7 are fixed positions 0 to 6 of Collection, so Collection must hold
		/// at least seven items. They are XmlIgnore because the data is already serialized through
		/// Collection.
		/// </summary>
		[XmlIgnore]
		public ChannelMethodModel Channel1
		{
			get { return Collection[0]; }
		}

		[XmlIgnore]
		public ChannelMethodModel Channel2
		{
			get { return Collection[1]; }
		}

		[XmlIgnore]
		public ChannelMethodModel Channel3
		{
			get { return Collection[2]; }
		}

		[XmlIgnore]
		public ChannelMethodModel Channel4
		{
			get { return Collection[3]; }
		}

		[XmlIgnore]
		public ChannelMethodModel Channel5
		{
			get { return Collection[4]; }
		}

		[XmlIgnore]
		public ChannelMethodModel Channel6
		{
			get { return Collection[5]; }
		}

		[XmlIgnore]
		public ChannelMethodModel Channel7
		{
			get { return Collection[6]; }
		}
		/// <summary>
		/// Passes straight through to the model, so replacing Model changes what every ChannelN
		/// property returns.
		/// </summary>
		public MethodCollection Collection
		{
			get { return Model.Collection; }
		}

		[XmlIgnore]
		public double CurrentPsia
		{
			get { return _CurrentPsia; }
			set { SetProperty(ref _CurrentPsia, value, "CurrentPsia"); }
		}

		[XmlIgnore]
		public string FileNameNoPath
		{
			get
			{
				// The methods folder text is removed wherever it appears in FileName, not only as
				// a prefix.
				string FIXED_PATH = BelradorPaths.Methods4700;

				if (string.IsNullOrEmpty(FileName))	
					return String.Empty; 
				
				var pathlessFileName = FileName.Replace(FIXED_PATH, "");

				// Remove extension + decimal point leaving base file name
				int extensionPlusDecimalLength = (DefaultExtension.Length + 1);

				var baseFileNameOnly = pathlessFileName.Remove(pathlessFileName.Length - extensionPlusDecimalLength);

				return baseFileNameOnly;
			}
		}

		public ChannelMethodModel LastCompletedChannel
		{
			get
			{
				// Returns the completed channel nearest the end of Collection. When none is
				// complete, a new unattached channel is returned, so callers never receive null.
				if (Collection.Any(t => t.IsComplete))
					return Collection.Last(t => t.IsComplete);

				return new ChannelMethodModel();
			}
		}

		public double TargetFinalPsia
		{
			get
			{
				// In design time reads give a fixed 35 and writes are dropped, so designers work
				// without a model.
				if (IsDesignTime)
				{
					return 35;
				}
				else
				{
					return Model.TargetFinalPsia;
				}
			}
			set
			{
				if (IsDesignTime)
				{
				}
				else
				{
					Model.TargetFinalPsia = value;
				}
			} // end -- set
		} // end -- TargetFinalPsia
		#endregion DataProperties

		#region Model
		internal DilutionErrorHandler DilutionErrorHandler
		{
			get { return _DilutionErrorHandler; }
		}
		protected override MethodModel Model
		{
			get
			{
				// Each designer read without a model returns a fresh instance, so changes made
				// through it are not kept.
				if (_Model == null && DesignerProperties.GetIsInDesignMode(new DependencyObject()))
					return new MethodModel();

				return _Model;
			}
			set
			{
				// The old model is unhooked before replacement so its later changes no longer
				// reach Model_PropertyChanged.
				if (_Model != null)
					_Model.PropertyChanged -= new PropertyChangedEventHandler(Model_PropertyChanged);

				_Model = value;

				if (_Model != null)
					_Model.PropertyChanged += new PropertyChangedEventHandler(Model_PropertyChanged);
			}
		}

		#endregion Model
//<><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><>
		#region Other Model Properties
		private ConfigurationViewModel ConfigurationViewModel
		{
			get { return _ConfigurationViewModel; }
		}

		#endregion Other Model Properties
//<><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><><>
		#region Methods

		public void CalculateDilutionSequence(bool isTopOff)
		{
			// The pressure is read once so every check and calculation below uses the same start
			// value.
			var dilutionStartPsia = CurrentPsia;

			EnforceCurrentPsiaLessThanTargetPsia(dilutionStartPsia);

			// In top-off mode only the top-off range flag is updated, and IsStartPsiaAboveMaxError
			// keeps whatever value it had before.
			if(isTopOff)
			{
				EnforceCurrentPsiaWithinTopOffRange(dilutionStartPsia);
			}
			else
			{
				EnforceCurrentPsiaMaximum(dilutionStartPsia);
			}
			
			EnforceTargetFinalPsiaMinimum();
			EnforceTargetFinalPsiaMaximum();

			// This must come after the start and target checks and before the two checks below.
			// Those two read the TargetPsid values computed here, so running them earlier would
			// judge stale numbers.
			UpdateDilutionCalculations();

			EnforceNoDiluentOnlyMethod();
			EnforceMinimumDilutionFactor();
		}
		public void ClearAllChannelMethodData()
		{
		    // Reuses the full reset: it zeroes results on every channel and also sets CurrentPsia
		    // to 0.
		    UpdateAllMethodChannelModels();
		}
		public ChannelMethodModel GetChannel(E4700Channels channel)
		{
			// Each enum value maps to a fixed Collection position, and any value outside the seven
			// channels throws.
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
					return Channel7;
				default:
					// Should never get here, but just in case
					throw new Exception("Invalid E4700 Channel value provided");
			}
		}

		public void LoadDefaultFile()
		{
			try
			{
				// if there is a saved default method, load it. 
				if (DoesDefaultFileExist())
				{
					// Loads the saved default through the base class, which also raises FileLoaded
					// and so resets channel results.
					LoadDefaultExecute(null);
				}
				// load a default method.
				else
				{
					// With no saved default, defaults are filled in and immediately saved, so the
					// next call takes the load branch.
					Model.SetDefaultValues();
					Collection.InitializeItems();
					SaveDefaultExecute(null);
				}
			}
			catch (Exception exc)
			{
				// if something goes wrong, show exc
				Trace.WriteLine(exc.Message);
			}
		}
		public void NewMethod()
		{
			// Copies configuration entries by position. This needs a non-null configuration with
			// no more entries than Collection holds.
			for (int i = 0; i < ConfigurationViewModel.Collection.Count(); i++)
			{
				Collection[i].Title = ConfigurationViewModel.Collection[i].Name;
				Collection[i].InitialConcentration = ConfigurationViewModel.Collection[i].InitialConcentration;
				Collection[i].InitialConcentrationLevel = ConfigurationViewModel.Collection[i].ConcentrationLevel;
			}
			// Channel 7 always takes channel 1's configuration, even if the loop above wrote
			// something else to it.
			Channel7.Title = ConfigurationViewModel.Channel1.Name;
			Channel7.InitialConcentration = ConfigurationViewModel.Channel1.InitialConcentration;
			Channel7.InitialConcentrationLevel = ConfigurationViewModel.Channel1.ConcentrationLevel;
			UpdateAllMethodChannelModels();
		}

		public bool ProcessFinalDilutionForAllChannels()
		{
			// Stops at the first channel that fails, and channels already processed keep their new
			// FinalDilution values.
			foreach (var channel in Collection)
			{
				// The channel whose ValveNumberAlias is 1 is skipped and gets no final dilution.
				if (channel.ValveNumberAlias.Equals(1))
					continue;

				var successful = TryCalculateAndSetFinalDilutionFactor(channel);
				if (successful == false)
					return false;
			}
			return true;
		}

		public MethodModel ShallowCloneOfUnderLyingModel()
		{
			return Model.ShallowClone();
		}

		internal MethodModel DeepCloneOfUnderLyingModel()
		{
			return Model.DeepClone();
		}

		#endregion Methods
		#region ConviencenceMethods
		private void ConfigurationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Property names arrive as "ChannelN:Property". Names not listed here are ignored, and
			// there is no Channel7 case because channel 7 follows Channel1's entries.
			switch (e.PropertyName)
			{
				case "Channel1:Name":
					Channel1.Title = ConfigurationViewModel.Channel1.Name;
					Channel7.Title = ConfigurationViewModel.Channel1.Name;
					break;

				case "Channel2:Name":
					Channel2.Title = ConfigurationViewModel.Channel2.Name;
					break;

				case "Channel3:Name":
					Channel3.Title = ConfigurationViewModel.Channel3.Name;
					break;

				case "Channel4:Name":
					Channel4.Title = ConfigurationViewModel.Channel4.Name;
					break;

				case "Channel5:Name":
					Channel5.Title = ConfigurationViewModel.Channel5.Name;
					break;

				case "Channel6:Name":
					Channel6.Title = ConfigurationViewModel.Channel6.Name;
					break;

				case "Channel1:ConcentrationLevel":
					Channel1.InitialConcentrationLevel = ConfigurationViewModel.Channel1.ConcentrationLevel;
					Channel7.InitialConcentrationLevel = ConfigurationViewModel.Channel1.ConcentrationLevel;
					break;

				case "Channel2:ConcentrationLevel":
					Channel2.InitialConcentrationLevel = ConfigurationViewModel.Channel2.ConcentrationLevel;
					break;

				case "Channel3:ConcentrationLevel":
					Channel3.InitialConcentrationLevel = ConfigurationViewModel.Channel3.ConcentrationLevel;
					break;

				case "Channel4:ConcentrationLevel":
					Channel4.InitialConcentrationLevel = ConfigurationViewModel.Channel4.ConcentrationLevel;
					break;

				case "Channel5:ConcentrationLevel":
					Channel5.InitialConcentrationLevel = ConfigurationViewModel.Channel5.ConcentrationLevel;
					break;

				case "Channel6:ConcentrationLevel":
					Channel6.InitialConcentrationLevel = ConfigurationViewModel.Channel6.ConcentrationLevel;
					break;

				case "Channel1:InitialConcentration":
					Channel1.InitialConcentration = ConfigurationViewModel.Channel1.InitialConcentration;
					Channel7.InitialConcentration = ConfigurationViewModel.Channel1.InitialConcentration;
					break;

				case "Channel2:InitialConcentration":
					Channel2.InitialConcentration = ConfigurationViewModel.Channel2.InitialConcentration;
					break;

				case "Channel3:InitialConcentration":
					Channel3.InitialConcentration = ConfigurationViewModel.Channel3.InitialConcentration;
					break;

				case "Channel4:InitialConcentration":
					Channel4.InitialConcentration = ConfigurationViewModel.Channel4.InitialConcentration;
					break;

				case "Channel5:InitialConcentration":
					Channel5.InitialConcentration = ConfigurationViewModel.Channel5.InitialConcentration;
					break;

				case "Channel6:InitialConcentration":
					Channel6.InitialConcentration = ConfigurationViewModel.Channel6.InitialConcentration;
					break;
			}
		}
		private void EnforceCurrentPsiaLessThanTargetPsia(double dilutionStartPsia)
		{
			// Equal pressures also raise the flag: a start of 35 with a target of 35 is an error.
			if (dilutionStartPsia < TargetFinalPsia)
			{
				this.DilutionErrorHandler.IsStartPsiaAboveTargetPsiaError = false;
			}
			else
			{
				this.DilutionErrorHandler.IsStartPsiaAboveTargetPsiaError = true;
			}
		}
		private void EnforceCurrentPsiaMaximum(double currentPsia)
		{
			// Only a value strictly above MAX_START_PSIA is an error.
			if (currentPsia > E4700PressureConstants.MAX_START_PSIA)
			{
				this.DilutionErrorHandler.IsStartPsiaAboveMaxError = true;
			}
			else
			{
				this.DilutionErrorHandler.IsStartPsiaAboveMaxError = false;
			}
		}
		private void EnforceCurrentPsiaWithinTopOffRange(double currentPsia)
		{
			// Both bounds are inclusive, so values exactly at MIN_TOP_OFF_PSIA or MAX_TOP_OFF_PSIA
			// pass.
			if (currentPsia > E4700PressureConstants.MAX_TOP_OFF_PSIA)
			{
				DilutionErrorHandler.IsStartPsiaOutsideTopOffRangeError = true;
			}
			else if (currentPsia < E4700PressureConstants.MIN_TOP_OFF_PSIA)
			{
				DilutionErrorHandler.IsStartPsiaOutsideTopOffRangeError = true;
			}
			else
				DilutionErrorHandler.IsStartPsiaOutsideTopOffRangeError = false;
		}
		private void EnforceMinimumTargetPsid(ChannelMethodModel channel)
		{
			// An enabled standard channel below 0.47 psid is flagged. Disabled channels have
			// their flag cleared when they are updated.
			if(channel.TargetPsid < E4700PressureConstants.MIN_PSID)
			{
				channel.IsMinPsidError = true;
			}
			else
			{
				channel.IsMinPsidError = false;
			}

			// The handler flag is recomputed from all channels, so clearing one channel does not
			// hide another channel's error.
			if (this.Collection.Where(c => c.IsMinPsidError).Any())
			{
				this.DilutionErrorHandler.IsMinTargetPsidError = true;
			}
			else
			{
				this.DilutionErrorHandler.IsMinTargetPsidError = false;
			}
		}
		private void EnforceNoDiluentOnlyMethod()
		{
			// With an empty collection the diluent flag keeps its previous value.
			if (!this.Collection.Any()) 
				return;

			//Diluent only error if no active standard channel V2 - V6 adds any pressure
			double totalActiveStandardChannelPsid = 0;

			// Indexes 1 to 5 are channels 2 to 6, so Collection needs at least six items. For
			// example, if every one of them is disabled, the total is 0 and the error is set.
			for (int i = 1; i < 6; i++)
			{
				var currentChannel = this.Collection[i];

				if(currentChannel.IsEnabled)
					totalActiveStandardChannelPsid = totalActiveStandardChannelPsid + currentChannel.TargetPsid;
			}

			var diluentError = false;

			if(totalActiveStandardChannelPsid <= 0)
				diluentError = true;

			if(diluentError == true)
			{
				DilutionErrorHandler.IsDiluentOnlyError = true;
			}
			else
			{
				DilutionErrorHandler.IsDiluentOnlyError = false;
			}
		}

		private void EnforceMinimumDilutionFactor()
		{
			// Reads channel 7's TargetPsid as left by UpdateChannel7FinalPressurize during the
			// last calculation.
			var channel7 = this.GetChannel(E4700Channels.Channel7);
			var finalPsid = channel7.TargetPsid;

			// finalPsid is channel 7's TargetPsid, the final top-off pressure. A value below 1
			// flags the dilution factor error, and this can only be judged after
			// UpdateDilutionCalculations has set it.
			if(finalPsid < E4700PressureConstants.MIN_FINAL_PSID_TARGET)
				DilutionErrorHandler.IsDilutionFactorTooLowError = true;
			else
				DilutionErrorHandler.IsDilutionFactorTooLowError = false;
		}
		private void EnforceTargetFinalPsiaMaximum()
		{
			// Only values strictly above MAX_TARGET_FINAL_PSIA flag an error.
			if (TargetFinalPsia > E4700PressureConstants.MAX_TARGET_FINAL_PSIA)
			{
				DilutionErrorHandler.IsMaxFinalPsiaError = true;
			}
			else
			{
				DilutionErrorHandler.IsMaxFinalPsiaError = false;
			}

		}
		private void EnforceTargetFinalPsiaMinimum()
		{
			// Only values strictly below MIN_TARGET_FINAL_PSIA flag an error.
			if (TargetFinalPsia < E4700PressureConstants.MIN_TARGET_FINAL_PSIA)
			{
				DilutionErrorHandler.IsMinFinalPsiaError = true;
			}
			else
			{
				DilutionErrorHandler.IsMinFinalPsiaError = false;
			}
		}
		private double GetFinalPsia()
		{
			return Channel7.FinalPsia;
		}
		private double GetInitialPsia()
		{
			return Channel1.InitialPsia;
		}
		private double GetTotalPsid()
		{
			// Result is channel 7's final pressure minus channel 1's initial pressure, clamped at
			// 0. For example, 35 final and 14.7 initial give 20.3.
			if (GetFinalPsia() <= GetInitialPsia())
				return 0;
			else
				return Math.Abs(GetFinalPsia() - GetInitialPsia());

		}
		private void Initialize(ConfigurationViewModel configurationViewModel)
		{
			DefaultExtension = "4700";
			DefaultSelectedExportFormat = "4700";
			DefaultFolder = Belrador.Common.SharedObjects.BelradorPaths.Methods4700;


			// Model is set before TargetFinalPsia below, because that setter writes into Model.
			Model = new MethodModel();

			_ConfigurationViewModel = configurationViewModel;
			if (ConfigurationViewModel != null)
				ConfigurationViewModel.PropertyChanged += new PropertyChangedEventHandler(ConfigurationViewModel_PropertyChanged);

			_DilutionErrorHandler = new DilutionErrorHandler();

			TargetFinalPsia = 35;
			CurrentPsia = E4700PressureConstants.ATMOSPHERE_SEA_LEVEL;

			// These handlers are attached after the initial TargetFinalPsia and CurrentPsia
			// assignments, so those assignments do not reach MethodViewModel_PropertyChanged and
			// do not mark the method as needing a save.
			this.FileLoaded += new FileLoadedHandler(MethodViewModel_FileLoaded);
			this.FileSaved += new FileSavedHandler(MethodViewModel_FileSaved);
			this.PropertyChanged += new PropertyChangedEventHandler(MethodViewModel_PropertyChanged);
		}

		private bool IsChannelParameterValid(ChannelMethodModel channel)
		{
			// Valid means non-null with FinalPsia at least InitialPsia.
			if (channel == null)
				return false;
			else if (channel.FinalPsia < channel.InitialPsia)
				return false;

			return true;
		}
		private void MethodViewModel_FileLoaded(object sender, string fileName)
		{
			// Channel results are reset first, and the loaded path is saved in the settings as the
			// default method.
			UpdateAllMethodChannelModels();

			ValleTor.Properties.Settings.Default.DefaultMethodPath = fileName;
			ValleTor.Properties.Settings.Default.Save();

			// Force an update of the Collection after a file load so bindings refresh properly
			OnPropertyChanged(() => Collection);
			// Cleared last so that any save marking raised by the resets above is undone.
			RequireSave = false;
		}

		private void MethodViewModel_FileSaved(object sender, string fileName)
		{
			// A blank file name leaves RequireSave as it was.
			if (!string.IsNullOrWhiteSpace(fileName))
			{
				RequireSave = false;
			}
		}

		private void MethodViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any change not in the ignore list marks the method as needing a save and clears the
			// saved-at text, unless a file is loading.
			if(IsFileLoading == false && RequiredSaveIgnoreList.Contains(e.PropertyName) == false)
			{
				RequireSave = true;
				FileSavedAt = string.Empty;
			}

			// When channel 7 becomes complete, final dilution factors are computed for all
			// channels, and the success result is not used.
			if (e.PropertyName.Equals("Channel7:IsComplete"))
			{
				if(Channel7.IsComplete)
				{
					ProcessFinalDilutionForAllChannels();
				}
			}
		}
		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Model change names are re-raised unchanged, so model events also reach
			// MethodViewModel_PropertyChanged.
			RaisePropertyChanged(e.PropertyName);
		}
		private bool TryCalculateAndSetFinalDilutionFactor(ChannelMethodModel channel)
		{
			if(IsChannelParameterValid(channel) == false)
				return false;

			// For example, a total of 20.3 psid and a channel FinalPsid of 2.03 give 10. A
			// FinalPsid of 0 gives infinity in double arithmetic.
			channel.FinalDilution = this.GetTotalPsid() / channel.FinalPsid;
			return true;
		}
		private void UpdateAllMethodChannelModels()
		{
			if (this.Model == null)
				return;

			if (!Collection.Any())
				return;


			// Every channel's measured and computed values are zeroed. Each channel takes the
			// current FileName and recalculates its target concentration.
			foreach (ChannelMethodModel channel in Collection)
			{
				channel.IsComplete = false;
				channel.IsLocked = false;
				channel.InitialPsia = 0;
				channel.TargetPsia = 0;
				channel.TargetPsid = 0;
				channel.FinalPsia = 0;
				channel.FinalPsid = 0;
				channel.FinalDilution = 0;
				channel.FinalConcentration = 0;
				channel.ErrorRatio = 0;
				channel.Duration = TimeSpan.Zero;
				channel.DurationHours = string.Empty;
				channel.DurationMinutes = string.Empty;
				channel.DurationSeconds = string.Empty;
				channel.FileName = FileName;
				channel.ReCalculateTargetConcentration();
			}

			CurrentPsia = 0;

		}
		private double UpdateChannel1PrePressurize(ChannelMethodModel channel1, double currentPsia, double currentPsidTotal)
		{
			// Channel 1 starts at the current tank pressure.
			channel1.InitialPsia = currentPsia;

			// Above the pre-pressurize target, channel 1 adds nothing and its target equals its
			// start.
			if (channel1.InitialPsia > E4700PressureConstants.PRE_PRESSURIZE_PSIA_TARGET)
			{
				channel1.TargetPsid = 0;
				channel1.TargetPsia = channel1.InitialPsia;
			}
			else
			{
				if (channel1.TargetPsia > E4700PressureConstants.PRE_PRESSURIZE_PSIA_TARGET)
					channel1.TargetPsid = 12;

				double diluentPsiaTotal = GetTotalDiluentPsid(currentPsia);

				// Channel 1 adds half of the diluent pressure. For example, a start of 14.7, a
				// target of 35 and one standard with factor 10 give a diluent of 18.27, so channel
				// 1 adds 9.135 to reach 23.835.
				channel1.TargetPsid = (diluentPsiaTotal / 2); //<-- half of total standard play in the tank
				channel1.TargetPsia = channel1.InitialPsia + channel1.TargetPsid;

				// The addition is capped so channel 1 never targets more than
				// PRE_PRESSURIZE_PSIA_TARGET.
				if (channel1.TargetPsia > E4700PressureConstants.PRE_PRESSURIZE_PSIA_TARGET)
				{
						channel1.TargetPsid = E4700PressureConstants.PRE_PRESSURIZE_PSIA_TARGET - channel1.InitialPsia;
						channel1.TargetPsia = channel1.InitialPsia + channel1.TargetPsid;
				}
			}

			// The returned absolute pressure becomes the running total for the next channel.
			return channel1.TargetPsia;
		}
		private void UpdateChannel7FinalPressurize(ChannelMethodModel channel7, double currentPsidTotal)
		{
			// Channel 7 fills the gap from the last running absolute pressure up to the final
			// target. For example, 35 minus 25.865 gives 9.135.
			channel7.TargetPsid = (TargetFinalPsia - currentPsidTotal);
			channel7.TargetPsia = TargetFinalPsia;
		}
		private double GetTotalDiluentPsid(double startingPsia)
		{
			// Diluent pressure is the total rise minus each enabled standard's share of total /
			// DilutionFactor. A DilutionFactor of 0 gives an infinite share.
			double totalPressure = TargetFinalPsia - startingPsia;
			double totalStandardPsid = 0;

			// Calculate standard psid for all enabled standard channels.
			Collection.Where(q => q.ValveNumber != 1 && q.ValveNumber != 7 && q.IsEnabled).ToList().ForEach(q => totalStandardPsid += totalPressure / q.DilutionFactor);

			
			return totalPressure - totalStandardPsid;
		}

		private void UpdateDilutionCalculations()
		{
			var startingPsia = CurrentPsia;
			var intendedFinalPsidToBeMade = TargetFinalPsia - startingPsia;
			var diluentPsiaTotal = 0.0;

			// Channels are taken in Collection order, and diluentPsiaTotal carries the absolute
			// pressure reached so far. This relies on channel 1 coming first and channel 7 last,
			// and disabled channels leave the running value unchanged.
			foreach(var channel in this.Collection)
			{
				if (channel.ValveNumber == 1)
				{
					diluentPsiaTotal = UpdateChannel1PrePressurize(channel, startingPsia, diluentPsiaTotal);
				}
				else if (channel.ValveNumber == 7)
				{
					UpdateChannel7FinalPressurize(channel, diluentPsiaTotal);
				}
				else if (channel.IsEnabled)
				{
					// Continuing the example, channel 2 with factor 10 adds 2.03, taking the
					// running pressure from 23.835 to 25.865.
					diluentPsiaTotal = UpdateEnabledChannels(channel, diluentPsiaTotal, intendedFinalPsidToBeMade);
					EnforceMinimumTargetPsid(channel);
				}
				else
				{
					UpdateDisabledChannels(channel);
				}
			}
		}

		private void UpdateDisabledChannels(ChannelMethodModel disabledChannel)
		{
			// Disabled channels are zeroed, and the shared minimum psid flag is recomputed without
			// them.
			disabledChannel.TargetPsid = 0;
			disabledChannel.TargetPsia = 0;
			disabledChannel.IsMinPsidError = false;
			this.DilutionErrorHandler.IsMinTargetPsidError = this.Collection.Any(c => c.IsMinPsidError);
		}

		private double UpdateEnabledChannels(ChannelMethodModel enabledChannel, double runningPsidTotal, double totalPsid)
		{
			// Each standard adds its fraction of the full intended rise. The sum of its own psid
			// and the previous running pressure becomes the new running pressure.
			enabledChannel.TargetPsid = totalPsid / enabledChannel.DilutionFactor;
			var channelPsia = enabledChannel.TargetPsid + runningPsidTotal;
			enabledChannel.TargetPsia = channelPsia;
			return channelPsia;
		}

		#endregion ConviencenceMethods
	} // end -- class
} // end -- namespace

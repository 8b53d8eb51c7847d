using ValleTor.Models.Channels;
using Prism.Mvvm;

namespace ValleTor.Models.Instruments
{
	/// <summary>
	/// Calibration settings shared across channels. The channel-tagged changes from the collection
	/// are re-raised as this model's own.
	/// </summary>
	public class CalibrationModel : BindableBase
	{
		//To handle changes, update these models first then update the Administration Model as this is is treated a reference
		#region Private

		private double _HighFlowCutoff;
		private double _InitialFillDuration;
		private double _MediumFlowCutoff;
		private ChannelCalibrationCollection _MyCollection;
		private double _SlowFlowCutoff;

		#endregion

		#region Construction

		/// <summary>
		/// Defaults are set before the subscription, so they raise no forwarded change.
		/// </summary>
		public CalibrationModel()
		{
			SetDefaultValues();

			// assigns the property changed handler to the collection.
			Collection.CollectionItemPropertyChanged += MyCollection_PropertyChanged;
		}

		#endregion

		#region Public

		public ChannelCalibrationCollection Collection
		{
			get
			{
				// Created lazily, so the constructor can subscribe to it.
				if (_MyCollection == null)
				{
					_MyCollection = new ChannelCalibrationCollection();
				}
				return _MyCollection;
			}
		}

		public double HighFlowCutoff
		{
			// this is what the flow speed for this channel must meet or exceed to proceed with calibration
			get { return _HighFlowCutoff; }
			set { SetProperty(ref _HighFlowCutoff, value); }
		}

		public double InitialFillDuration
		{
			// time that the instrument will run the pump and recirculate the gas to ensure the correct calibration gas is read by instrument.
			get { return _InitialFillDuration; }
			set { SetProperty(ref _InitialFillDuration, value); }
		}

		public double MediumFlowCutoff
		{
			// this is what the flow speed for this channel must meet or exceed to proceed with calibration
			get { return _MediumFlowCutoff; }
			set { SetProperty(ref _MediumFlowCutoff, value); }
		}

		public double SlowFlowCutoff
		{
			// this is what the flow speed for this channel must meet or exceed to proceed with calibration
			get { return _SlowFlowCutoff; }
			set { SetProperty(ref _SlowFlowCutoff, value); }
		}

		#endregion

		#region Methods - Public

		public void SetDefaultValues()
		{
			// The cutoff defaults fall in order: high 1, medium 0.5, slow 0.1.
			InitialFillDuration = 12; //user selectable parameters
			HighFlowCutoff = 1; //user selectable parameters
			MediumFlowCutoff = 0.5;
			SlowFlowCutoff = 0.1;
		}

		#endregion

		#region Methods - Private

		private void MyCollection_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Passes the collection's property name on without changing it.
			OnPropertyChanged(e.PropertyName);
		}

		#endregion
	}

}

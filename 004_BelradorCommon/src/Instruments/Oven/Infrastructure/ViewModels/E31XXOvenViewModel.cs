/*
 * View model showing one oven's current value and setpoint. Both are updated by OnChangeCallBack
 * from OvenChangedEventArgs payloads whose Id matches this instance. Status combines the two
 * numbers into one display string. The parameterless constructor fills in sample values and leaves
 * _Loaded false, so payloads are then ignored.
 */
using Belrador.Common.Instruments.Oven.Infrastructure.Events;
using Belrador.Common.Instruments.Oven.Infrastructure.Interfaces;
using Belrador.MVVM.ViewModels.Base;
using Prism.Events;

namespace Belrador.Common.Instruments.Oven.Infrastructure.ViewModels
    {
    public sealed class E31XXOvenViewModel : SubViewModelBase<OvenChangedEvent, OvenChangedEventArgs>, IE31XXOven
        {
        public E31XXOvenViewModel() : base(null, true)
            {
            this.SetDesignTimeValues();
            }

        public E31XXOvenViewModel(EventAggregator eventAggregator, int id) : base(eventAggregator, true)
            {
            this.Id = id;
            _Loaded = true;
            }

        public int Id { get; private set; }

        public double Setpoint
            {
            get { return this._Setpoint; }
            private set
                {
                SetProperty(ref this._Setpoint, value, nameof(this.Setpoint));
                }
            }

        /// <summary>
        /// N0 rounds to whole numbers, so Value 123.45 and Setpoint 200 give "123°C (200°C)".
        /// </summary>
        public string Status => $"{this.Value.ToString("N0")}°C ({this.Setpoint.ToString("N0")}°C)";

        public double Value
            {
            get { return this._Value; }
            private set
                {
                SetProperty(ref this._Value, value, nameof(this.Value));
                }
            }

        protected override void OnChangeCallBack(OvenChangedEventArgs e)
            {
            if (!_Loaded)
                return;

            if (e.Id != this.Id)
                return;

            // PropertyName picks the target. Any other name changes nothing, but Status is still
            // re-raised.
            if (e.PropertyName == nameof(this.Value))
                this.Value = e.Value;
            else if (e.PropertyName == nameof(this.Setpoint))
                this.Setpoint = e.Value;

            this.OnPropertyChanged(nameof(this.Status));
            }

        private void SetDesignTimeValues()
            {
            this.Value = 123.45;
            this.Setpoint = 200.0;
            this.OnPropertyChanged(nameof(this.Status));
            }

        /// <summary>
        /// Set only by the constructor that takes an aggregator; design-time instances stay false.
        /// </summary>
        private bool _Loaded;

        private double _Setpoint;

        private double _Value;
        }
    }

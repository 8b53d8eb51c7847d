/*
 * Estimates flow rate and delivered volume from reservoir pressure samples, and steers a
 * proportional valve DAC byte toward a flow-rate setpoint. A caller starts a run with
 * StartFlowing, or with StartFlowingStaticDAC for a fixed DAC. It then feeds pressure through
 * TakeReservoirPressureSamples and asks GetProportionalValveDAC for each next valve output;
 * StopFlowing and Clear end or reset the run. Pressure samples, flow-rate estimates and DAC
 * targets are kept in three LinQAverage instances shared across these calls. Changes of the
 * flowing state, each sample taken while flowing, and Clear publish a FlowData snapshot when an
 * event aggregator was supplied.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using Belrador.Common.Linq;
using Belrador.Common.Modules.FlowRate.Events;
using Prism.Events;
using Prism.Mvvm;

namespace Belrador.Common.Modules.FlowRate
{
    [Obsolete("Use Belrador.Common.FlowControl")]
    public sealed class FlowController : BindableBase
    {
        /// <summary>
        /// Canister volume that scales each pressure change into a volume in
        /// CalculateFlowRateAndVolume.
        /// </summary>
        public double _CanisterVolume = 0;
        /// <summary>
        /// Multiplier applied to the pressure-based flow estimate in CalculateFlowRateAndVolume.
        /// </summary>
        private const byte _FlowRateTimeIntervalInSeconds = 30;

        /// <summary>
        /// Last valve output computed by AdjustmentFlowRate; StopFlowing and Clear zero it.
        /// </summary>
        private byte _CalculatedProportionalValveDAC = 0;
        /// <summary>
        /// Volume carried over from earlier runs; StopFlowing adds the current Volume into it.
        /// </summary>
        private double _ExtendedVolume;
        private double _FlowRate;
        private LinQAverage _FlowRateReadingsOver2Seconds;
        private double _FlowRateSetpoint;
        private bool _IsFlowing;
        private bool _IsStaticDAC;
        private LinQAverage _ReservoirPressureReadingsOver2Seconds;
        /// <summary>
        /// Averager of DAC targets: StartFlowing seeds it, and AdjustmentFlowRate adds to it and
        /// reads its mean.
        /// </summary>
        private LinQAverage _DAC;
        /// <summary>
        /// Offset added to every Volume calculation; SetData limits how negative it can be.
        /// </summary>
        private double _TotalVolumeOffset;
        private double _Volume;
        private double _VolumeSetpoint;
        private EventAggregator _EventAggregator;

        public FlowController(EventAggregator eventAggregator, double canisterVolume)
        {
            // A null aggregator leaves the field null, which turns off all event publishing.
            if (eventAggregator != null)
                _EventAggregator = eventAggregator;
            _CanisterVolume = canisterVolume;
        }

        public string DACStatus
        {
            get
            {
                double dac = 0;
                // Percentage of full scale: 128 gives 128 / 255 * 100 ≈ 50.2, shown as "128 50
                // DAC".
                if (_CalculatedProportionalValveDAC != 0)
                    dac = Convert.ToDouble(_CalculatedProportionalValveDAC) / Convert.ToDouble(byte.MaxValue) * 100;

                return string.Format("{0} {1} DAC", _CalculatedProportionalValveDAC.ToString("N0"), dac.ToString("N0"));
            }
        }

        public double ExtendedVolume
        {
            get { return _ExtendedVolume; }
            private set
            {
                SetProperty(ref _ExtendedVolume, value);
            }
        }

        public double FinalReservoirPressure { get; private set; }
        public double FinalSystemPressure { get; private set; }

        public double FlowRate
        {
            get { return _FlowRate; }
            private set
            {
                SetProperty(ref _FlowRate, value);
            }
        }

        private void RaiseEventAggregator()
        {
            if (_EventAggregator == null)
                return;

            byte dac = 0;
            // In static mode the fixed starting DAC is reported, because the calculated DAC is not
            // updated then.
            if (_IsStaticDAC)
                dac = StartingDAC;
            else
                dac = _CalculatedProportionalValveDAC;

            // The volume slot carries TotalVolume, so subscribers see the current run plus the
            // carried-over volume.
            FlowData data = new FlowData(IsFlowing, dac, FlowRate, FlowRateSetpoint, TotalVolume, VolumeSetpoint);
            _EventAggregator.GetEvent<FlowEvent>().Publish(new FlowChanged(data));
        }

        private void RaiseClearFlowRateDisplay()
        {
            if (_EventAggregator != null)
                _EventAggregator.GetEvent<ClearFlowRateDisplayEvent>().Publish(new ClearFlowRateDisplayEventArgs(true));
        }

        public double FlowRateSetpoint
        {
            get { return _FlowRateSetpoint; }
            private set
            {
                SetProperty(ref _FlowRateSetpoint, value);
            }
        }

        public string FlowRateStatus
        {
            get { return string.Format("{0} ({1}) cc/m", FlowRate.ToString("N1"), FlowRateSetpoint.ToString("N1")); }
        }

        public double InitialReservoirPressure { get; private set; }
        public double InitialSystemPressure { get; private set; }

        public bool IsFlowing
        {
            get { return _IsFlowing; }
            private set
            {
                // Publishes only when the flag actually changes, so calling StartFlowing while
                // already flowing publishes nothing here.
                if (SetProperty(ref _IsFlowing, value))
                {
                    RaiseEventAggregator();
                }
            }
        }

        public byte FinalDAC { get; private set; }
        public byte StartingDAC { get; private set; }

        public double TotalVolume { get { return Volume + ExtendedVolume; } }

        public double TotalVolumeOffset
        {
            get { return _TotalVolumeOffset; }
            private set
            {
                SetProperty(ref _TotalVolumeOffset, value);
            }
        }

        public double Volume
        {
            get { return _Volume; }
            private set
            {
                // TotalVolume derives from Volume, so its change notification is raised by hand.
                if (SetProperty(ref _Volume, value))
                    OnPropertyChanged(() => TotalVolume);
            }
        }

        public double VolumeSetpoint
        {
            get { return _VolumeSetpoint; }
            private set
            {
                SetProperty(ref _VolumeSetpoint, value);
            }
        }

        public string VolumeStatus
        {
            get { return string.Format("{0} ({1}) cc", TotalVolume.ToString("N0"), VolumeSetpoint.ToString("N0")); }
        }

        public void CalculateFlowRateAndVolume(double reservoirPressure)
        {
            // The averagers are created on first use, so this can run before any start call.
            InitializeReadings();

            _ReservoirPressureReadingsOver2Seconds.Add(reservoirPressure);

            // With fewer than five samples no estimate is made, and FlowRate and Volume keep their
            // previous values.
            if (_ReservoirPressureReadingsOver2Seconds.Count < 5)
            {
                return;
            }

            // Pressure rise between the oldest and newest sample held, rounded to three decimals.
            var deltaPressure = Math.Round(_ReservoirPressureReadingsOver2Seconds.Last - _ReservoirPressureReadingsOver2Seconds.First, 3);

            // Example: a rise of 0.147 with a canister volume of 10 gives 0.147 / 14.7 * 10 * 30 =
            // 3.
            var flowRate = (deltaPressure / 14.7) * _CanisterVolume * _FlowRateTimeIntervalInSeconds;
            _FlowRateReadingsOver2Seconds.Add(flowRate);
            // The reported rate is the mean of the stored flow estimates, rounded to two decimals.
            FlowRate = Math.Round(_FlowRateReadingsOver2Seconds.Average, 2);
            // Volume is measured against the pressure captured at the start of the run, not
            // against the window. For example, a rise of 1.47 with canister volume 10 gives 1,
            // plus the offset.
            Volume = ((_ReservoirPressureReadingsOver2Seconds.Last - InitialReservoirPressure) / 14.7) * _CanisterVolume + TotalVolumeOffset;
            
        }

        public void ClearFlowRateReadings()
        {
            if (_FlowRateReadingsOver2Seconds != null)
                _FlowRateReadingsOver2Seconds.Clear();
        }

        public void ClearReservoirPressureSamples()
        {
            if (_ReservoirPressureReadingsOver2Seconds != null)
                _ReservoirPressureReadingsOver2Seconds.Clear();
        }

        public byte GetProportionalValveDAC()
        {
            // Static mode skips regulation and returns the fixed DAC. Otherwise each call runs one
            // adjustment step, so the calling rate sets how fast the valve output moves.
            if (_IsStaticDAC)
                return StartingDAC;
            else
            {
                AdjustmentFlowRate();
                return _CalculatedProportionalValveDAC;
            }
        }

        public void SetFinalSystemPressure(double value)
        {
            FinalSystemPressure = value;
        }

        public void SetData(double flowRateSetpoint, double volumeSetpoint, byte startingDAC, double totalVolumeOffset, double reservoirPressure, double systemPressure)
        {
            VolumeSetpoint = volumeSetpoint;
            StartingDAC = startingDAC;
            // Initial and final values both start at the given readings; StopFlowing later
            // replaces the final reservoir pressure with the last sample.
            InitialReservoirPressure = reservoirPressure;
            FinalReservoirPressure = reservoirPressure;
            InitialSystemPressure = systemPressure;
            FinalSystemPressure = systemPressure;

            // Negative offsets are divided by three and then floored at -5, while positive ones
            // pass unchanged. For example, -9 becomes -3, and -30 becomes -10 and then -5.
            if (totalVolumeOffset < 0)
                totalVolumeOffset /= 3;

            // Writes the field directly, so no change notification for TotalVolumeOffset is raised
            // here.
            if (totalVolumeOffset < -5)
                _TotalVolumeOffset = -5;
            else
                _TotalVolumeOffset = totalVolumeOffset;
        }

        public void StartFlowing(double flowRateSetpoint, double volumeSetpoint, byte startingDAC, double totalVolumeOffset, double reservoirPressure, double systemPressure)
        {
            SetData(flowRateSetpoint, volumeSetpoint, startingDAC, totalVolumeOffset, reservoirPressure, systemPressure);
            _IsStaticDAC = false;

            // The setpoint is clamped to 10..250, and AdjustmentFlowRate divides by it.
            if (flowRateSetpoint >= 250)
            {
                FlowRateSetpoint = 250;
            }
            else if (flowRateSetpoint <= 10)
            {
                FlowRateSetpoint = 10;
            }
            else
            {
                FlowRateSetpoint = flowRateSetpoint;
            }

            // Five copies of the starting DAC fill the averager, so regulation begins from the
            // starting value.
            _DAC = new LinQAverage(5, 5);
            _DAC.Add(StartingDAC);
            _DAC.Add(StartingDAC);
            _DAC.Add(StartingDAC);
            _DAC.Add(StartingDAC);
            _DAC.Add(StartingDAC);

            // Old pressure samples are dropped so the first flow estimate uses only this run's
            // readings.
            if (_ReservoirPressureReadingsOver2Seconds != null)
                _ReservoirPressureReadingsOver2Seconds.Clear();

            // Set last so that the snapshot published on this change already carries the new
            // setpoints.
            IsFlowing = true;
        }

        public void StartFlowingStaticDAC(byte startingDAC)
        {
            // Stopping first folds the current Volume into ExtendedVolume and captures the last
            // pressure sample.
            StopFlowing();
            // The new baseline is the pressure where the previous run ended, so Volume restarts
            // from that point.
            InitialReservoirPressure = FinalReservoirPressure;
            TotalVolumeOffset = 0;
            StartingDAC = startingDAC;
            _IsStaticDAC = true;
            IsFlowing = true;
        }

        public void StopFlowing()
        {
            // The snapshot published here is taken before the volume fold below; TotalVolume is
            // the same before and after it.
            IsFlowing = false;
            // Moving Volume into ExtendedVolume and zeroing Volume leaves TotalVolume unchanged:
            // 40 + 10 becomes 50 + 0.
            ExtendedVolume += Volume;
            Volume = 0;
            // The last output is kept in FinalDAC before the working value is reset.
            FinalDAC = _CalculatedProportionalValveDAC;
            _CalculatedProportionalValveDAC = 0;

            // Without any samples, the final reservoir pressure stays at the value from SetData or
            // from the previous stop.
            if (_ReservoirPressureReadingsOver2Seconds != null)
                FinalReservoirPressure = _ReservoirPressureReadingsOver2Seconds.Last;
        }

        public void Clear()
        {
            // TotalVolumeOffset and the pressure baselines are not reset here.
            _CalculatedProportionalValveDAC = 0;
            FinalDAC = 0;
            FlowRate = 0;
            FlowRateSetpoint = 0;
            ExtendedVolume = 0;
            Volume = 0;
            VolumeSetpoint = 0;
            _IsStaticDAC = false;
            ClearReservoirPressureSamples();
            ClearFlowRateReadings();
            if (_DAC != null)
                _DAC.Clear();

            // Clear does not change IsFlowing, so the zeroed state is published explicitly,
            // followed by the display-clear event.
            RaiseEventAggregator();
            RaiseClearFlowRateDisplay();
        }

        public void TakeReservoirPressureSamples(double reservoirPressure)
        {
            try
            {
                // Samples are ignored outside a run.
                if (!IsFlowing)
                    return;

                CalculateFlowRateAndVolume(reservoirPressure);
                // Publishes after every accepted sample, including the first four, which produce
                // no estimate.
                RaiseEventAggregator();
            }
            catch (Exception ex)
            {
                // Any exception from the calculation is written to debug output and swallowed,
                // leaving the previous values in place.
                Debug.WriteLine(string.Format("{0} Error: {1}", "TakeReservoirPressureSamples", ex.Message));
            }
        }

        private void AdjustmentFlowRate()
        {
            // Outside a run the calculated DAC is returned unchanged.
            if (!IsFlowing)
                return;

            double newDAC = 0;
            double dacAverage = _DAC.Average;

            // The error is the shortfall as a percentage of the setpoint: setpoint 100 and flow 85
            // give 0.85 and an error of 15. A positive error means the flow is too slow; zero or
            // negative means at or above target.
            double PercentageOfFlowRateSetpoint = this.FlowRate / FlowRateSetpoint;
            double PercentageError = 100.0 - (PercentageOfFlowRateSetpoint * 100.0);

            // Setpoints from 10 to 19 inclusive use smaller steps and a 10% dead band. Other
            // setpoints, including fractional ones such as 19.5, use the branch below with a 5%
            // dead band.
            if (FlowRateSetpoint >= 10 && FlowRateSetpoint <= 19)
            {
                if (PercentageError > 0)
                {
                    if (Math.Abs(PercentageError) < 5)
                    {
                        newDAC = dacAverage;
                    }
                    else if (Math.Abs(PercentageError) < 10)
                    {
                        newDAC = dacAverage;
                    }
                    else if (Math.Abs(PercentageError) < 20)
                    {
                        newDAC = dacAverage + 0.25;
                    }
                    else if (Math.Abs(PercentageError) < 30)
                    {
                        newDAC = dacAverage + 0.3;
                    }
                    else if (Math.Abs(PercentageError) < 40)
                    {
                        newDAC = dacAverage + 0.4;
                    }
                    else if (Math.Abs(PercentageError) < 50)
                    {
                        newDAC = dacAverage + 0.5;
                    }
                    else
                    {
                        newDAC = dacAverage + 1;
                    }
                }
                else
                {
                    if (Math.Abs(PercentageError) < 5)
                    {
                        newDAC = dacAverage;
                    }
                    else if (Math.Abs(PercentageError) < 10)
                    {
                        newDAC = dacAverage;
                    }
                    else if (Math.Abs(PercentageError) < 20)
                    {
                        newDAC = dacAverage - 0.2;
                    }
                    else if (Math.Abs(PercentageError) < 30)
                    {
                        newDAC = dacAverage - 0.4;
                    }
                    else if (Math.Abs(PercentageError) < 40)
                    {
                        newDAC = dacAverage - 0.4;
                    }
                    else if (Math.Abs(PercentageError) < 50)
                    {
                        newDAC = dacAverage - 0.5;
                    }
                    else
                    {
                        newDAC = dacAverage - 1;
                    }
                }
            }
            else
            {
                // Example: an error of 15 falls in the 10 to 20 band and adds 1 to the DAC
                // average. For setpoints of 60 and above, errors of 20% or more add 2; below 60
                // they add 1.
                if (PercentageError > 0)
                {
                    if (Math.Abs(PercentageError) < 5)
                    {
                        newDAC = dacAverage;
                    }
                    else if (Math.Abs(PercentageError) < 10)
                    {
                        newDAC = dacAverage + 0.5;
                    }
                    else if (Math.Abs(PercentageError) < 20)
                    {
                        newDAC = dacAverage + 1;
                    }
                    else if (Math.Abs(PercentageError) >= 20 && FlowRateSetpoint >= 60)
                    {
                        newDAC = dacAverage + 2;
                    }
                    else if (Math.Abs(PercentageError) > 80 && FlowRateSetpoint >= 60)
                    {
                        newDAC = dacAverage + 3;
                    }
                    else
                    {
                        newDAC = dacAverage + 1;
                    }
                }
                else
                {
                    // Overshoot steps the DAC down by 0.5 within 10% of the setpoint and by 1
                    // beyond that.
                    if (Math.Abs(PercentageError) < 5)
                    {
                        newDAC = dacAverage;
                    }
                    else if (Math.Abs(PercentageError) < 10)
                    {
                        newDAC = dacAverage - 0.5;
                    }
                    else if (Math.Abs(PercentageError) < 20)
                    {
                        newDAC = dacAverage - 1;
                    }
                    else
                    {
                        newDAC = dacAverage - 1;
                    }
                }
            }

            // The target joins the averager, and the output is the averager's mean afterwards, not
            // newDAC itself.
            _DAC.Add(newDAC);

            var dacvalue = _DAC.Average;

            // The mean is clamped to 0..255 and then truncated by the cast, so 127.9 becomes 127.
            if (dacvalue > byte.MaxValue)
                dacvalue = byte.MaxValue;

            if (dacvalue < 0)
                dacvalue = 0;

            _CalculatedProportionalValveDAC = (byte)dacvalue;
        }

        private void InitializeReadings()
        {
            if (_ReservoirPressureReadingsOver2Seconds == null)
                _ReservoirPressureReadingsOver2Seconds = new LinQAverage(5, 5);           

            if (_FlowRateReadingsOver2Seconds == null)
                _FlowRateReadingsOver2Seconds = new LinQAverage(5, 5);
        }
    }
}

/*
 * Holds the state of one channel's flow calibration loop. A DAC setting is nudged up or down after
 * each fill-and-settle cycle until the measured pressure rise lands in a narrow pass window. The
 * constructor runs Initialize, which marks the model as filling and enabled and pushes the
 * starting DAC through the range-checked setter. A caller alternates IsFilling and IsStablizing,
 * each of which clears the other and stamps its own start time. It then sets PressureInitial and
 * PressureEnd and calls IsComplete, which classifies the rise and adjusts DAC for the next pass.
 */
using Belrador.Common.Extensions.Logical;
 
using ValleTor.EnumConverters;
using ValleTor.Enums;
using System;
using System.Linq;
using System.Diagnostics;

namespace ValleTor.ViewModels.Steps.Calibration
{
   public class CalibrateFlowModel
    {
        /// <summary>
        /// Outcomes of classifying one rounded pressure rise. Error is returned only when none of
        /// the ordered checks in GetPressureDeltaResult matched.
        /// </summary>
        private enum PressureDeltaResults { Error,
            NoChange,
            Decreased,
            TooSlow, TooFast,
            Success

        };

        /// <summary>
        /// Step used when the rise is positive but just outside the pass window. The larger step
        /// below is used when pressure did not rise at all.
        /// </summary>
        private const byte FINE_TRICKLE_DAC_INCREASE = 1;

        private const byte QUICK_TRICKLE_DAC_INCREASE = 10;
        private E4700Channels _Channel;
        private byte _DAC;
        private string _ErrorMessage;
        private double _FillDurationInSeconds;
        private byte _InitialDAC;
        private bool _IsEnabled;
        private bool _IsErrored;
        private bool _IsFilling;
        private bool _IsStablizing;
        private double _PassFailCriteria;
        private double _PressureEnd;
        private double _PressureInitial;
        private DateTime _StartFillingTime;
        private DateTime _StartStablizationTime;



        public CalibrateFlowModel(E4700Channels channel , byte initialDAC, double passfailCriteria, double fillDurationInSeconds)

        {
            _Channel = channel;
            _PressureInitial = 0;
            _InitialDAC = initialDAC;
            _PassFailCriteria = passfailCriteria;
            _FillDurationInSeconds = fillDurationInSeconds;
           

            Initialize();

        }

        public E4700Channels Channel
        {
            get { return _Channel; }
            set { _Channel = value; }
        }

        /// <summary>
        /// Accepts only 1 through 254. A value of 0 or 255 leaves _DAC as it was, sets IsErrored
        /// and writes a range message. So when IsComplete pushes DAC to 255 (for example 250 + 10,
        /// capped at 255) or down to 0, the model ends in the error state rather than storing the
        /// value.
        /// </summary>
        public byte DAC
        {
            get { return _DAC; }
            set
            {
                if (!(value < byte.MaxValue))
                {
                    IsErrored = true;
                    ErrorMessage = $"Channel {E4700ChannelsConverter.ToInt32(Channel)} Error 1: DAC out of max range.";
                    return;
                }
                if (!(value > 0))
                {
                    IsErrored = true;
                    ErrorMessage = $"Channel {E4700ChannelsConverter.ToInt32(Channel)} Error 1: DAC out of min range.";
                    return;
                }

            
                    _DAC = value;
            }
        }

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        /// <summary>
        /// Rounded to two places: a 15 s fill gives 0.25 min and a 7 s fill gives 0.12 min, which
        /// stretches the 7 s fill to about 7.2 s of elapsed time.
        /// </summary>
        public double FillDurationInMinutes
        {
            get { return Math.Round((FillDurationInSeconds/60), 2); }
    
        }

        public double FillDurationInSeconds
        {
            get { return _FillDurationInSeconds; }
            set { _FillDurationInSeconds = value; }
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { _IsEnabled = value; }
        }

        public bool IsErrored
        {
            get { return _IsErrored; }
            set { _IsErrored = value; }
        }

        /// <summary>
        /// Setting true also forces IsStablizing false and restarts the fill clock; setting false
        /// changes only this flag. The two setters do not loop, because the false value each passes
        /// to the other skips that branch.
        /// </summary>
        public bool IsFilling
        {
            get { return _IsFilling; }
            set
            {
                _IsFilling = value;

                if (value)
                {
                    IsStablizing = !value;
                    
                    StartFillingTime = DateTime.Now;
                }
                
            }
        }

        /// <summary>
        /// Mirror of IsFilling: true clears IsFilling and stamps StartStablizationTime.
        /// </summary>
        public bool IsStablizing
        {
            get { return _IsStablizing; }
            set
            {
                _IsStablizing = value;

                if (value)
                {
                    IsFilling = !value;
                   
                    StartStablizationTime = DateTime.Now;
                }



            }
        }

        public double PressureEnd
        {
            get { return _PressureEnd; }
            set { _PressureEnd = value; }
        }

        public double PressureInitial
        {
            get { return _PressureInitial; }
            set { _PressureInitial = value; }
        }

        public DateTime StartFillingTime
        {
            get { return _StartFillingTime; }
            set { _StartFillingTime = value; }
        }

        public DateTime StartStablizationTime
        {
            get { return _StartStablizationTime; }
            set { _StartStablizationTime = value; }
        }

        /// <summary>
        /// IsFilling = true stamps StartFillingTime again, so the fill window counts from this
        /// call. If _InitialDAC is 0 or 255, the DAC setter flags the model as errored.
        /// </summary>
        public void Initialize()
        {

            StartFillingTime = DateTime.Now;
            IsFilling = true;
            IsEnabled = true;
            DAC = _InitialDAC;

        }


        /// <summary>
        /// Returns true only when the rise is inside the pass window. Every other outcome returns
        /// false, and all but Error also change DAC for the next fill. With DAC 11: no change or a
        /// drop gives 21, too slow gives 12, too fast gives 10.
        /// </summary>
        public bool IsComplete()
        {
            // Rounding to two places matches the precision of the pass window, so a rise of 0.0649
            // counts as 0.06.
            var delta = Math.Round((PressureEnd - PressureInitial), 2);

            Debug.WriteLine("Channel: {0} DAC: {1} Psid:{2}", E4700ChannelsConverter.ToInt32(Channel),DAC,delta);

            switch (GetPressureDeltaResult(delta))
            {
                case PressureDeltaResults.NoChange:
                {
                    DAC = (System.Byte)Math.Min(DAC + QUICK_TRICKLE_DAC_INCREASE, byte.MaxValue);
                    return false;
                }
                   
                    
                case PressureDeltaResults.Decreased:
                {
                     DAC = (System.Byte)Math.Min(DAC + QUICK_TRICKLE_DAC_INCREASE, byte.MaxValue);
                    return false;
                }
                case PressureDeltaResults.TooSlow:
                {
                    DAC = (System.Byte)(DAC + FINE_TRICKLE_DAC_INCREASE);
                    return false;
                }
                    
                case PressureDeltaResults.TooFast:
                {
                    DAC = (System.Byte)(DAC - FINE_TRICKLE_DAC_INCREASE);
                    return false;
                }
                   
                case PressureDeltaResults.Success:
                {
                    return true;
                }
                default:
                    return false;
            }

            
        }

        public void UpdateInitialPressure(double pressure)
        {
            _PressureInitial = pressure;
        }

        /// <summary>
        /// Checks run in this order: a negative rise, exactly zero, below the criteria, above
        /// criteria plus 0.01, then the inclusive window. With criteria 0.06 the window is 0.06 to
        /// 0.07: 0.05 is TooSlow, 0.08 is TooFast, and 0.06 and 0.07 are Success.
        /// </summary>
        private PressureDeltaResults GetPressureDeltaResult(double pressureDelta)
        {
          
            // Adding in decimal keeps the sum at exactly two places before converting back. A
            // delta rounded to 0.07 then equals the limit instead of missing it by binary
            // rounding.
            var  upperLimit = (double)((decimal)_PassFailCriteria + 0.01m);

            if (pressureDelta < 0)
            {
                return PressureDeltaResults.Decreased;
            }

            if (pressureDelta.Equals(0))
            {
                return PressureDeltaResults.NoChange;
            }

            if (pressureDelta < _PassFailCriteria)
            {
                return PressureDeltaResults.TooSlow;
            }



            if (pressureDelta > upperLimit)
            {
                return PressureDeltaResults.TooFast;
            }

            if (pressureDelta.IsBetweenInclusive(_PassFailCriteria, upperLimit))
            {
                return PressureDeltaResults.Success;
            }

            return PressureDeltaResults.Error;
        }
    }
}

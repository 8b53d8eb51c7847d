/*
 * Presents two single-board unicard models, A and B, as one IUnicardModelMethods instance; most
 * commands fan out to both boards in turn. The disabled constructor builds placeholder boards with
 * empty names and zero ports, and switches their solenoids, MFCs and heaters off, with no timer or
 * event wiring. The other constructors open each board on an explicit COM port, or search FTDI
 * ports A and B when the port is 0. They also forward the boards' property changes and
 * communication errors, and optionally start a 400 ms timer that polls both boards. The boards'
 * own timers are always created disabled, so this class alone drives polling.
 */
using Belrador.Common.Instruments.Unicard;
using Belrador.Common.Models.SL2;
using Prism.Mvvm;
using System;
using System.Threading;

namespace Belrador.Common.Instruments.Duocard
{
    public class DuoUnicardModel : BindableBase, IUnicardModelMethods
    {
        private AutoResetEvent _AutoEvent;

        /// <summary>
        /// Polling period in milliseconds, fixed at 400 during initialization. It stays 0 after the
        /// disabled constructor.
        /// </summary>
        private int _Interval;

        private bool _IsCommunicationTimerEnabled;

        /// <summary>
        /// Created only when the communication timer is enabled. Keeping it in a field keeps the
        /// System.Threading.Timer referenced for the model's lifetime.
        /// </summary>
        private Timer _Tmr;

        private UnicardAModel _UnicardAModel;

        private UnicardBModel _UnicardBModel;

        /// <summary>
        /// Set while a tick is running. Timer callbacks run on pool threads and can overlap if
        /// Communicate takes longer than the interval.
        /// </summary>
        private bool _Working;

        /// <summary>
        /// Builds placeholder boards with the outputs switched off. No timer is started and no
        /// board events are forwarded, so CommunicationError and PropertyChanged are never raised
        /// on behalf of the boards.
        /// </summary>
        public DuoUnicardModel(string instrumentName, bool isDisabled)
        {
            Initialize(instrumentName, isDisabled);
        }

        /// <summary>
        /// Enables the timer and finds both boards by searching FTDI ports A and B.
        /// </summary>
        public DuoUnicardModel(string instrumentName, byte boardANumber, byte boardBNumber)
        {
            Initialize(instrumentName, boardANumber, boardBNumber, true);
        }

        public DuoUnicardModel(string instrumentName, byte boardANumber, byte boardBNumber,
            bool isCommunicationTimerEnabled)
        {
            Initialize(instrumentName, boardANumber, boardBNumber, isCommunicationTimerEnabled);
        }

        /// <summary>
        /// A port number of 0 for either board falls back to the FTDI search for that board.
        /// </summary>
        public DuoUnicardModel(string instrumentName, byte boardANumber, byte boardBNumber, byte unicardComportA,
            byte unicardComportB, bool isCommunicationTimerEnabled)
        {
            Initialize(instrumentName, boardANumber, boardBNumber, isCommunicationTimerEnabled, unicardComportA,
                unicardComportB);
        }

        public delegate void CommunicationErrorHandler(object sender, string callerMemberName, Exception ex);

        public event CommunicationErrorHandler CommunicationError;

        public byte ComportA
        {
            get
            {
                return _UnicardAModel.Comport;
            }
        }

        public byte ComportB
        {
            get
            {
                return _UnicardBModel.Comport;
            }
        }

        public int Interval
        {
            get
            {
                return _Interval;
            }
        }

        /// <summary>
        /// True only when both boards communicate. If either one fails, the pair reports false.
        /// </summary>
        public bool IsCommunicating
        {
            get
            {
                if (_UnicardAModel.IsCommunicating && _UnicardBModel.IsCommunicating)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The setter records the flag and raises a change only. The timer is created once, during
        /// initialization, and is not started or stopped here.
        /// </summary>
        public bool IsCommunicationTimerEnabled
        {
            get
            {
                return _IsCommunicationTimerEnabled;
            }
            set
            {
                SetProperty(ref _IsCommunicationTimerEnabled, value);
            }
        }

        public bool IsUnicardACommunicating
        {
            get
            {
                return _UnicardAModel.IsCommunicating;
            }
        }

        public bool IsUnicardBCommunicating
        {
            get
            {
                return _UnicardBModel.IsCommunicating;
            }
        }

        public UnicardModel UnicardA
        {
            get
            {
                return _UnicardAModel.UnicardA;
            }
        }

        public UnicardModel UnicardB
        {
            get
            {
                return _UnicardBModel.UnicardB;
            }
        }

        /// <summary>
        /// Polls board A and then board B on the calling thread. When the timer is enabled, this
        /// runs on a pool thread every 400 ms.
        /// </summary>
        public void Communicate()
        {
            _UnicardAModel.Communicate();
            _UnicardBModel.Communicate();
        }

        /// <summary>
        /// The parameterless board constructors pass an empty name, board 0, port 0 and a disabled
        /// timer.
        /// </summary>
        private void Initialize(string instrumentName, bool isDisabled)
        {
            _UnicardAModel = new UnicardAModel();
            UnicardA.SolenoidsOff();
            UnicardA.MFCsOff();
            UnicardA.HeatersOff();

            _UnicardBModel = new UnicardBModel();
            UnicardB.SolenoidsOff();
            UnicardB.MFCsOff();
            UnicardB.HeatersOff();
        }

        private void Initialize(string instrumentName, byte boardANumber, byte boardBNumber,
            bool isCommunicationTimerEnabled, byte unicardComportA = 0, byte unicardComportB = 0)
        {
            _AutoEvent = new AutoResetEvent(false);

            IsCommunicationTimerEnabled = isCommunicationTimerEnabled;

            // The final false disables the board's own timer, so the two boards are polled only
            // through Communicate here.
            if (unicardComportA == 0)
            {
                _UnicardAModel = new UnicardAModel(instrumentName, boardANumber, Common.Models.Communications.FTDI.Ports.A, false);
            }
            else
            {
                _UnicardAModel = new UnicardAModel(instrumentName, boardANumber, unicardComportA, false);
            }

            if (unicardComportB == 0)
            {
                _UnicardBModel = new UnicardBModel(instrumentName, boardBNumber, Common.Models.Communications.FTDI.Ports.B, false);
            }
            else
            {
                _UnicardBModel = new UnicardBModel(instrumentName, boardBNumber, unicardComportB, false);
            }

            // A change named P on board A is re-raised as "UnicardA:P", which lets listeners tell
            // the two boards apart.
            _UnicardAModel.PropertyChanged += UnicardAModel_PropertyChanged;
            _UnicardBModel.PropertyChanged += UnicardBModel_PropertyChanged;

            _UnicardAModel.CommunicationError += UnicardAModel_CommunicationError;
            _UnicardBModel.CommunicationError += UnicardBModel_CommunicationError;

            _Interval = 400;
            // A due time of 0 makes the first tick fire immediately. After that it repeats every
            // _Interval ms.
            if (isCommunicationTimerEnabled) _Tmr = new Timer(MainRunTime, _AutoEvent, 0, _Interval);
        }

        private void UnicardBModel_CommunicationError(object sender, string callerMemberName, Exception ex)
        {
            RaiseCommunicationError(sender, ex, callerMemberName);
        }

        private void UnicardAModel_CommunicationError(object sender, string callerMemberName, Exception ex)
        {
            RaiseCommunicationError(sender, ex, callerMemberName);
        }

        /// <summary>
        /// The sender passed on is the board model that failed, not this instance. The arguments
        /// are reordered to fit the handler's (sender, callerMemberName, ex) signature.
        /// </summary>
        private void RaiseCommunicationError(object sender, Exception ex, string callerMemberName)
        {
            if (CommunicationError != null) CommunicationError(sender, callerMemberName, ex);
        }

        private void MainRunTime(Object stateInfo)
        {
            // A tick that arrives while a previous one is still running is skipped rather than
            // queued.
            if (_Working) return;

            _Working = true;
            Communicate();
            // Raised after every completed poll, so listeners can refresh once per cycle.
            OnPropertyChanged("Tick");
            _Working = false;
        }

        private void UnicardAModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged($"{nameof(UnicardA)}:{e.PropertyName}");
        }

        private void UnicardBModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged($"{nameof(UnicardB)}:{e.PropertyName}");
        }

        public void HeatersOff()
        {
            UnicardA.HeatersOff();
            UnicardB.HeatersOff();
        }

        public void MFCsOff()
        {
            UnicardA.MFCsOff();
            UnicardB.MFCsOff();
        }

        public void SendLinkActive()
        {
            // Sent only when both boards communicate; otherwise neither board gets the link
            // message.
            if(IsCommunicating)
            {
                UnicardA.SendLinkActive();
                UnicardB.SendLinkActive();
            }            
        }

        public void SolenoidsOff()
        {
            UnicardA.SolenoidsOff();
            UnicardB.SolenoidsOff();
        }

        public void StartGC()
        {
            // Both GC flags are set on board A only; board B is not touched.
            UnicardA.GC_A = true;
            UnicardA.GC_B = true;
        }

        public void StopGC()
        {
            // Clears the same two flags on board A that StartGC sets.
            UnicardA.GC_A = false;
            UnicardA.GC_B = false;
        }

        public void SaveCalibrationData()
        {
            UnicardA.SaveCalibrationData();
            UnicardB.SaveCalibrationData();
        }

        /// <summary>
        /// Exposes the base model's Unicard as UnicardA. The parameterless constructor makes a
        /// placeholder with an empty name, board 0 and port 0.
        /// </summary>
        private class UnicardAModel : SingleUnicardModel
        {
            public UnicardAModel()
                : base("", 0, (byte)0, false)
            {
            }

            public UnicardAModel(string instrumentName, byte boardNumber, byte comport, bool isCommunicationTimerEnabled)
                : base(instrumentName, boardNumber, comport, isCommunicationTimerEnabled)
            {
            }

            public UnicardAModel(string instrumentName, byte boardNumber, Common.Models.Communications.FTDI.Ports portToSearch, bool isCommunicationTimerEnabled)
                : base(instrumentName, boardNumber, portToSearch, isCommunicationTimerEnabled)
            {
            }

            public UnicardModel UnicardA
            {
                get
                {
                    return Unicard;
                }
            }
        }

        /// <summary>
        /// Board B counterpart, exposing the base Unicard as UnicardB, with the same placeholder
        /// constructor.
        /// </summary>
        private class UnicardBModel : SingleUnicardModel
        {
            public UnicardBModel()
                : base("", 0, (byte)0, false)
            {
            }

            public UnicardBModel(string instrumentName, byte boardNumber, byte comport, bool isCommunicationTimerEnabled)
                : base(instrumentName, boardNumber, comport, isCommunicationTimerEnabled)
            {
            }

            public UnicardBModel(string instrumentName, byte boardNumber, Common.Models.Communications.FTDI.Ports portToSearch, bool isCommunicationTimerEnabled)
                : base(instrumentName, boardNumber, portToSearch, isCommunicationTimerEnabled)
            {
            }

            public UnicardModel UnicardB
            {
                get
                {
                    return Unicard;
                }
            }
        }
    }
}

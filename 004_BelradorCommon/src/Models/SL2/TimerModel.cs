/*
 * Runs a tick action repeatedly on a System.Timers.Timer and tracks cancel, abort, error and
 * timeout flags around it. Derived classes call StartTimer, which resets the timeout reference and
 * start time, and then each Elapsed tick handles the run. A tick first checks the cancel and abort
 * flags, then runs the action, then compares the elapsed minutes since TimeOutDate with
 * TimeOutMinutes. Those flags are set from outside and read on thread-pool threads.
 */
using System;
using System.Timers;

namespace Belrador.Common.Models.SL2 {
    public abstract class TimerModel : Prism.Mvvm.BindableBase {
        double _Interval;
        bool _IsAborted;
        Action _MyTickAction;
        bool _IsTickRunning;
        int _TimeOutMinutes;
        DateTime _TimerStartTime;
        Timer _Tmr;
        bool _IsCancelled = false;
        bool _IsErrored = false;
        bool _IsTimedOut = false;
        bool _IsTimeOutEnabled = true;
        bool _IsTimerRunning = false;
        /// <summary>
        /// This initial value is replaced by StartTimer, so the timeout is measured from the start
        /// of the timer and not from construction.
        /// </summary>
        DateTime _TimeOutDate = DateTime.Now;
        public TimerModel(double interval = 500) {
            Interval = interval;
            Initialize();
        }
        public TimerModel(Action action, double interval = 500) {
            SetTickAction(action);
            Interval = interval;
            Initialize();
        }
        /// <summary>
        /// The int interval is widened to double; otherwise this behaves like the double overload.
        /// </summary>
        public TimerModel(Action action, int interval = 500) {
            SetTickAction(action);
            Interval = interval;
            Initialize();
        }
        public double Interval {
            get {
                return _Interval;
            }
            private set {
                _Interval = value;
            }
        }
        public bool IsAborted {
            get {
                return _IsAborted;
            }
            set {
                _IsAborted = value;
            }
        }

        public bool IsCancelled {
            get {
                return _IsCancelled;
            }
            set {
                _IsCancelled = value;
            }
        }
        public bool IsEnabled {
            get {
                if (Tmr != null)
                    return Tmr.Enabled;
                else
                    return false;
            }
        }
        public bool IsErrored {
            get {
                return _IsErrored;
            }
            set {
                _IsErrored = value;
            }
        }
        public bool IsTimedOut {
            get {
                return _IsTimedOut;
            }
            set {
                _IsTimedOut = value;
            }
        }
        public bool IsTimeOutEnabled {
            get {
                return _IsTimeOutEnabled;
            }
            set {
                _IsTimeOutEnabled = value;
            }
        }
        public bool IsTimerRunning {
            get {
                return _IsTimerRunning;
            }
        }
        public DateTime TimeOutDate {
            get {
                return _TimeOutDate;
            }
            set {
                _TimeOutDate = value;
            }
        }
        public int TimeOutMinutes {
            get {
                return _TimeOutMinutes;
            }
            set {
                _TimeOutMinutes = value;
            }
        }
        public DateTime TimerStartTime {
            get {
                return _TimerStartTime;
            }
        }
        /// <summary>
        /// The setter moves the Elapsed subscription, so a replaced timer no longer calls
        /// Tmr_Elapsed.
        /// </summary>
        Timer Tmr {
            get {
                return _Tmr;
            }
            set {
                if (_Tmr != null)
                    _Tmr.Elapsed -= Tmr_Elapsed;
                _Tmr = value;
                if (_Tmr != null)
                    _Tmr.Elapsed += Tmr_Elapsed;
            }
        }
        public void ResetTimerStartTime() {
            _TimerStartTime = DateTime.Now;
        }
        public void SetTickAction(Action action) {
            _MyTickAction = action;
        }
        protected void StartTimer() {
            _IsTimerRunning = true;
            // Resetting this restarts the timeout window; with TimeOutMinutes at 60, the first
            // tick 60 or more minutes after this call stops the timer.
            _TimeOutDate = DateTime.Now;
            _TimerStartTime = DateTime.Now;
            Tmr.Start();
        }
        /// <summary>
        /// Only the underlying timer is stopped; _IsTimerRunning is cleared only inside the tick
        /// handler.
        /// </summary>
        protected void StopTimer() {
            Tmr.Stop();
        }
        private void Initialize() {
            _TimeOutMinutes = 60;
            // The timer is built from Interval, so each constructor sets Interval before calling
            // Initialize. Interval has no other setter path that reaches the timer afterwards.
            Tmr = new Timer(Interval);
        }

        /// <summary>
        /// Re-entry guard: System.Timers.Timer raises Elapsed on thread-pool threads, so a slow
        /// tick action can overlap the next tick; a tick that finds _IsTickRunning set returns
        /// without running the action.
        /// </summary>
        void Tmr_Elapsed(object sender, ElapsedEventArgs e) {
            if (_IsTickRunning)
                return;
            _IsTickRunning = true;
            _IsTimerRunning = true;
            // The flags are only read on a tick, so after IsCancelled or IsAborted is set, the
            // next tick stops the timer without running the action.
            if (IsCancelled | IsAborted) {
                Tmr.Stop();
                _IsTickRunning = false;
                _IsTimerRunning = false;
            } else {
                if (_MyTickAction != null) {
                    try {
                        _MyTickAction();
                    } catch {
                        IsErrored = true;
                    }
                }
                if (IsTimeOutEnabled) {
                    // With TimeOutMinutes at 60, a tick 59.9 minutes after TimeOutDate continues
                    // and a tick at 60.0 stops. A TimeOutMinutes of 0 stops on the first tick,
                    // after the action has run once.
                    if (DateTime.Now.Subtract(TimeOutDate).TotalMinutes >= TimeOutMinutes) {
                        Tmr.Stop();
                        _IsTickRunning = false;
                        _IsTimerRunning = false;
                        _IsTimedOut = true;
                        return;
                    }
                }
                // Clearing the guard lets the next Elapsed event run the action again.
                _IsTickRunning = false;
            }
        }
    }
}

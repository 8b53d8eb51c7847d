/*
 * Runs an optional action on each tick of a System.Timers.Timer and stops itself on skip, stop or
 * timeout, recording the outcome in flags a polling caller reads. Derived classes set the action,
 * call StartTimer, then watch IsTimerRunning, IsTimedOut and IsErrored while the tick handler does
 * the stopping. A guard flag drops a tick that arrives while the previous one is still running.
 * Timeout is measured from TimeOutDate, which StartTimer resets, against TimeOutMinutes, which
 * Initialize sets to 60.
 */
using Prism.Mvvm;
using System;
using System.Threading;
using System.Timers;
namespace Belrador.Common.Timers
{
	[Obsolete ("Use Belrador.MVVM.Timers")]
    public abstract class InvokeTimer : BindableBase
    {
      
        /// <summary>
        /// Set for the length of a tick so an Elapsed callback that arrives on another thread-pool
        /// thread meanwhile returns at once.
        /// </summary>
        private bool _IsTickRunning;
        // integer property to define the iteration value
        private int _Interval;

        private bool _IsStopped;                          

        private bool _IsSkipped = false;             

        /// <summary>
        /// Set when the tick action throws and not cleared by this class; while set, ticks skip the
        /// timeout check.
        /// </summary>
        private bool _IsErrored = false;                
       
        private bool _IsTimedOut = false;                

        private bool _IsTimeOutEnabled = true;         

        /// <summary>
        /// Becomes true in StartTimer and on each tick, and false only when a tick stops the timer;
        /// StopTimer leaves it as it is.
        /// </summary>
        private bool _IsTimerRunning = false;  

        // datetime to take at construction
        private DateTime _TimeOutDate = DateTime.Now;   

        private double _TimeOutMinutes;

        // datetime to take when a timed function starts

        private DateTime _TimerStartTime;

        // action to run in a timed event

        private Action _MyTickAction;

        private System.Timers.Timer _Tmr;

        #region Constructors
        public InvokeTimer(int interval = 500)
        {
            Interval = interval;
            Initialize();
        }

        /// <summary>
        /// SetTickAction runs before Initialize, so the action is in place before the timer is
        /// created; nothing ticks until StartTimer.
        /// </summary>
        public InvokeTimer(Action action, int interval = 500)
        {
            SetTickAction(action);
            Interval = interval;
          
            Initialize();
        }
        #endregion
        #region Properties


        public int Interval
        {
            get { return _Interval; }
            private set { _Interval = value; }
        }


        /// <summary>
        /// Reads the timer's own Enabled flag, which Start and Stop change, so after StopTimer it
        /// can be false while IsTimerRunning is still true.
        /// </summary>
        public bool IsEnabled
        {
            get { if (Tmr != null) return Tmr.Enabled; else return false; }
        }

        public bool IsErrored
        {
            get { return _IsErrored; }
            set { _IsErrored = value; }
        }

        public bool IsSkipped
        {
            get { return _IsSkipped; }
            set { _IsSkipped = value; }
        }

        public bool IsStopped
        {
            get { return _IsStopped; }
            set { _IsStopped = value; }
        }

        public bool IsTimedOut
        {
            get { return _IsTimedOut; }
            set { _IsTimedOut = value; }
        }

        public bool IsTimeOutEnabled
        {
            get { return _IsTimeOutEnabled; }
            set { _IsTimeOutEnabled = value; }
        }
        public bool IsTimerRunning
        {
            get { return _IsTimerRunning; }
        }

        public DateTime TimeOutDate
        {
            get { return _TimeOutDate; }
            set { _TimeOutDate = value; }
        }

        public double TimeOutMinutes
        {
            get { return _TimeOutMinutes; }
            set { _TimeOutMinutes = value; }
        }

        public DateTime TimerStartTime
        {
            get { return _TimerStartTime;}
         
        }

        private System.Timers.Timer Tmr
        {
            get { return _Tmr; }
            // Detaches the handler from the old timer before attaching it to the new one, so a
            // replaced timer no longer calls Tmr_Elapsed.
            set
            {
                if (_Tmr != null) _Tmr.Elapsed -= new ElapsedEventHandler(Tmr_Elapsed);
                _Tmr = value;
                if (_Tmr != null) _Tmr.Elapsed += new ElapsedEventHandler(Tmr_Elapsed);
            }
        }
    #endregion


    public void ResetTimerStartTime()
    {
        _TimerStartTime = DateTime.Now;
    }
        protected void SetTickAction(Action action)
        {
            _MyTickAction = action;
        }

        /// <summary>
        /// Resets both timestamps so the timeout window starts now; with TimeOutMinutes at 60, the
        /// first tick 60 or more minutes after this call stops the timer.
        /// </summary>
        protected void StartTimer()
        {
            _IsTimerRunning = true;
            _TimeOutDate = System.DateTime.Now;
            _TimerStartTime = System.DateTime.Now;
            Tmr.Start();
        }

        protected void StopTimer()
        {
            Tmr.Stop();
        }

        /// <summary>
        /// The timer takes Interval in milliseconds and is created with Enabled false, so it only
        /// runs once StartTimer calls Start.
        /// </summary>
        void Initialize()
        {
            _TimeOutMinutes = 60;
            Tmr = new System.Timers.Timer(Interval);
        }




        void Tmr_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_IsTickRunning) return;
            _IsTickRunning = true;
            _IsTimerRunning = true;
            // A skip or stop requested between ticks takes effect here: the timer stops and the
            // action is not run.
            if (IsSkipped || IsStopped)
            {
                Tmr.Stop();
                _IsTickRunning = false;
                _IsTimerRunning = false;
            }
            else
            {

                if (_MyTickAction != null)
                {
                    try
                    {
                        _MyTickAction();
                    }
                    catch
                    {
                        // The exception is swallowed and only this flag records it; the timer is
                        // not stopped, so the action runs again on the next tick.
                        IsErrored = true;
                    }
                }
                if (IsTimeOutEnabled)
                {
                    if (!IsErrored)
                    {
                        // Example: StartTimer at 10:00 with TimeOutMinutes 60; the first tick at
                        // or after 11:00 runs the action, then stops the timer and sets
                        // IsTimedOut.
                        if (System.DateTime.Now.Subtract(TimeOutDate).TotalMinutes >= TimeOutMinutes)
                        {
                            Tmr.Stop();
                            _IsTickRunning = false;
                            _IsTimerRunning = false;
                            _IsTimedOut = true;
                            return;
                        }
                    }
                }
                _IsTickRunning = false;
            }



        }
    }





}

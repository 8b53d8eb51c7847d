using System;
using System.Threading;
using Prism.Mvvm;
using Belrador.Common.Properties;
namespace Belrador.Common.Timers
{
	[Obsolete("Use Belrador.MVVM.Timers")]
    // an abstract base class which implements a timed work loop.
    // this class uses the non-UI thread-based timer functionality
    public abstract class TimerModelBase :InvokeTimer
    {

        // stores the name used when logging the results
        private string _Name;

        // stores the error of this timed work
        // specific derivations should set this value when the method is complete
        private string _Error;

        // store the is this device communicating
        private bool _LostCommunication;

        // stores the status of the this timed file (OK, timed out, ErrorCaptureList)
        // specific derivations should set this value when the method is complete
        private string _Status;

        // for miscellaneous use
        private object _Tag;

     
        #region Constructors
        public TimerModelBase(int interval = 500)
            : base(interval)
        {  

        }

        public TimerModelBase(Action action, int interval = 500)
            : base(action, interval)
        {
         

        }

        #endregion

        #region Properties


        public virtual string Name
        {
            get
            {
                return _Name;
            }
            protected set
            {
                SetProperty(ref _Name, value);

            }
        }


        public virtual TimeSpan Elapsed
        {
            get
            {
                return DateTime.Now.Subtract(TimerStartTime);
            }

        }


        public virtual string Error
        {
            get
            {
                return _Error;
            }
            private set
            {
                SetProperty(ref _Error, value);

            }
        }

        public bool LostCommunication
        {
            get
            {
                return _LostCommunication;
            }
            protected set
            {
                SetProperty(ref _LostCommunication, value);

            }
        }
      

        public virtual string Status
        {
            get
            {
                return _Status;
            }
            private set
            {
                SetProperty(ref _Status, value);


            }
        }

        protected virtual void SetStatus(string value)
        {
            Status = value;
        }
        protected virtual void SetError(string value)
        {
            Error = value;

        }

        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }




        #endregion
     
        // initiate the event
       public virtual bool DoWork()
        {

            // If Start returns false, the timer never starts and neither Skip nor Finish is
            // called.
            bool retval = Start();      // call derived method, if successful begin the timer

            if (retval)
            {
                StartTimer();           // start the timer

                // IsTimerRunning is set true by StartTimer and cleared only when a tick stops the
                // timer, so the checks below are what end the loop in the other cases.
                while (IsTimerRunning)                          // broken out of by timer event or a skip or a stop
                {
                    if (IsStopped)
                    {
                        break;
                    }
                    if (IsSkipped)
                    {
                        break;
                    }

                    if (IsTimedOut)
                    {
                        break;
                    }
                    if (IsErrored)
                    {
                        break;
                    }

                    if (!IsEnabled)
                    {
                        break;
                    }

                    // The wait adds up to one Interval of latency before a skip, stop or error is
                    // noticed.
                    Thread.Sleep(Interval);

                }  // end while

                StopTimer();// the while loop above terminated.............stopping this event

                // Timeout, error and lost communication all return false without calling Finish or
                // Skip.
                if (IsTimedOut)
                    return false;               // return fail since an error occurred
                else if (IsErrored)
                    return false;               // return fail since an error occurred

                else if (LostCommunication)
                    return false;               // return fail since an error occurred
                else
                {
                    // Skip runs before Finish, and Finish still runs after a skip or a stop. A
                    // stop then forces false, whatever Finish returns.
                    if (IsSkipped)
                        Skip();

                    bool isFinished = Finish();   // perform sucess or fail procedures in the derived class based on outcome

                    if (IsStopped)
                        return false;                   // a stop is a shortcut to abort my abstract base class and derivations
                    else
                        return isFinished;
                }

            }

            else
                return retval;

        }




        protected bool IsErroredOrSkipped()
        {
            if (IsErrored)
                return true;
            else if (IsSkipped)
                return true;
            else
                return false;
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(Name))
                return base.ToString();
            else
            return Name;

        }



        #region Abstract and Virtual

        // user supplied code that performs the final success or fail procedures
        protected abstract bool Finish();

        // user supplied code that cancels the operation
        protected abstract bool Skip();

        // user supplied code that executes once before the timer is started
        // returns true if success, false otherwise

        protected abstract bool Start();
        #endregion






    }





}

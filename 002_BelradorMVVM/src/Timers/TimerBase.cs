using System;
using System.Threading;
using Belrador.MVVM.Process;
using Prism.Mvvm;

namespace Belrador.MVVM.Timers
{
    /// <summary>
    /// A periodic step engine. StartTimer calls Start(), then Tick() every interval on a pool
    /// thread, until StopTimer (finished), an error (SetError or the time-out), Skip or Abort;
    /// Finish() then runs once. Elapsed, status and error go out through the publisher.
    /// A step succeeds when it finishes or is skipped, and fails on error, time-out or abort.
    /// </summary>
    public abstract class TimerBase : BindableBase, IDisposable
    {
        #region Fields
        private readonly object _Sync = new object();
        private readonly ManualResetEvent _Stopped = new ManualResetEvent(true);
        private readonly IProcessStatusPublisher _Publisher;
        private readonly int _Interval;
        private Timer _Timer;
        private DateTime _StartTime;
        private TimeSpan _Elapsed;
        private string _Error;
        private bool _IsRunning;
        private bool _IsSkipped;
        private bool _IsAborted;
        private bool _IsSucceeded;
        private bool _Disposed;
        #endregion

        #region Ctor
        protected TimerBase(IProcessStatusPublisher publisher, int interval)
        {
            _Publisher = publisher;
            _Interval = interval;
            IsTimeOutEnabled = true;
            TimeOut = TimeSpan.FromMinutes(1);
        }
        #endregion

        #region Properties
        public TimeSpan Elapsed
        {
            get { return _Elapsed; }
            private set { SetProperty(ref _Elapsed, value); }
        }

        public bool IsTimeOutEnabled { get; set; }

        public string Name { get; set; }

        public TimeSpan TimeOut { get; set; }
        #endregion

        #region Methods
        protected abstract void Tick();

        protected virtual bool Start()
        {
            return true;
        }

        protected virtual bool Finish()
        {
            return true;
        }

        public void StartTimer()
        {
            lock (_Sync)
            {
                if (_IsRunning || _Disposed) return;

                _Error = null;
                _IsSkipped = _IsAborted = _IsSucceeded = false;
                _IsRunning = true;
                _Stopped.Reset();
                _Publisher.ClearError();
                _StartTime = DateTime.Now;
                Elapsed = TimeSpan.Zero;

                if (!Start())
                {
                    if (string.IsNullOrEmpty(_Error)) SetError(string.Format("Step {0} did not start", Name));
                    End();
                    return;
                }
                _Timer = new Timer(OnTimer, null, _Interval, _Interval);
            }
        }

        /// <summary>
        /// Ends the run as finished (a step calls it from Tick when its work is done).
        /// </summary>
        public void StopTimer()
        {
            lock (_Sync) End();
        }

        /// <summary>
        /// Ends the run at the next tick, as skipped.
        /// </summary>
        public void Skip()
        {
            _IsSkipped = true;
        }

        /// <summary>
        /// Ends the run at the next tick, as failed.
        /// </summary>
        public void Abort()
        {
            _IsAborted = true;
        }

        public bool IsErroredOrSkipped()
        {
            return !string.IsNullOrEmpty(_Error) || _IsSkipped || _IsAborted;
        }

        protected void SetStatus(string status)
        {
            _Publisher.SetStatus(status);
        }

        protected void SetError(string error)
        {
            _Error = error;
            _Publisher.SetError(error);
        }

        /// <summary>
        /// Starts the timer and blocks until the run ends; true when it succeeded.
        /// </summary>
        internal bool Run()
        {
            StartTimer();
            _Stopped.WaitOne();
            return _IsSucceeded;
        }

        private void OnTimer(object state)
        {
            // A tick still running (or a stop in progress) makes this one pass.
            if (!Monitor.TryEnter(_Sync)) return;
            try
            {
                if (!_IsRunning) return;

                Elapsed = DateTime.Now - _StartTime;
                _Publisher.SetElapsed(Elapsed);

                if (IsTimeOutEnabled && Elapsed > TimeOut)
                    SetError(string.Format("Step {0} timed out after {1}", Name, TimeOut));

                if (!IsErroredOrSkipped())
                {
                    try
                    {
                        Tick();
                    }
                    catch (Exception ex)
                    {
                        SetError(ex.Message);
                    }
                }

                if (IsErroredOrSkipped()) End();
            }
            finally
            {
                Monitor.Exit(_Sync);
            }
        }

        // Called under _Sync.
        private void End()
        {
            if (!_IsRunning) return;

            _IsRunning = false;
            if (_Timer != null)
            {
                _Timer.Dispose();
                _Timer = null;
            }
            bool isFinished = Finish();
            _IsSucceeded = isFinished && string.IsNullOrEmpty(_Error) && !_IsAborted;
            _Stopped.Set();
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A run still going ends as aborted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed) return;

            if (disposing)
            {
                lock (_Sync)
                {
                    _IsAborted = true;
                    End();
                }
            }
            _Disposed = true;
        }
        #endregion

        #endregion
    }
}

/*
 * Measures UTC wall-clock time between a start and a stop timestamp. The watch is running while
 * only the start is set, and Reset clears both timestamps.
 */
namespace Belrador.Common.Support.Timers
{
    using System;

    public sealed class BelradorStopwatch
    {
        private DateTimeOffset? _StartTime;

        private DateTimeOffset? _StopTime;

        public BelradorStopwatch()
        {
            Reset();
        }

        public TimeSpan Elapsed
        {
            get
            {
                // If the stop watch has not been started yet our elapsed time is zero...
                if (this.IsRunning)
                {
                    // While running, the start is always set, so this is now minus start.
                    return DateTimeOffset.UtcNow.Subtract(_StartTime.GetValueOrDefault(DateTimeOffset.UtcNow));
                }
                else
                {
                    // If the watch was never started, both values fall back to separate readings
                    // of now and the result is near zero; after Stop it is the fixed stop minus
                    // start.
                    return _StopTime.GetValueOrDefault(DateTimeOffset.UtcNow)
                        .Subtract(_StartTime.GetValueOrDefault(DateTimeOffset.UtcNow));
                }
            }
        }

        public bool IsRunning
        {
            get
            {
                if (_StartTime != null && _StopTime == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public void Reset()
        {
            _StartTime = null;
            _StopTime = null;
        }

        public void Restart()
        {
            Reset();
            Start();
        }

        public void Start()
        {
            // Starting again replaces the start time rather than adding to earlier runs, and
            // clears any stop.
            _StartTime = DateTimeOffset.UtcNow;
            _StopTime = null;
        }

        public void Stop()
        {
            // Each call overwrites the stop time, so a second Stop moves the end later.
            _StopTime = DateTimeOffset.UtcNow;
        }
    }
}

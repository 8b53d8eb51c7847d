using System;

namespace Belrador.MVVM.Process
{
    /// <summary>
    /// Publishes the status, error and elapsed time of one process (see ProcessStatusPublisher).
    /// </summary>
    public interface IProcessStatusPublisher
    {
        TimeSpan Elapsed { get; }
        string Error { get; }
        string Status { get; }
        string ProcessGroup { get; }
        string ProcessName { get; }

        void ClearAll();
        void ClearElapsed();
        void ClearError();
        void ClearStatus();
        bool SetElapsed(TimeSpan value);
        bool SetError(string value);
        bool SetStatus(string value);
    }
}

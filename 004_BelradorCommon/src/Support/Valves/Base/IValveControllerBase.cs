/*
 * Stepping valve controller: move by a step count, poll the finished and error flags, reset
 * counters, and read the status message and max attempts.
 */
namespace Belrador.Common.Support.Valves.Base
{
    public interface IValveControllerBase
    {
        bool IsValveErrored { get; }

        void MoveValveXSteps(int steps);

        bool IsValveMoveFinished { get; }

        void ResetValveCounters();

        string ValveStatusMessage { get; }

        byte MaxAttemptsCount { get; }
    }
}

/*
 * Declares the Start, Stop and Skip commands of one process, and events raised after the Stop and
 * Skip commands execute.
 */
using System;
using Belrador.MVVM.Commands;

namespace Belrador.MVVM.Process.Commands
{
    /// <summary>
    /// The Start/Stop/Skip commands of one process.
    /// </summary>
    public interface IProcessCommands
    {
        BelradorCommand StartCommand { get; }
        BelradorCommand StopCommand { get; }
        BelradorCommand SkipCommand { get; }

        event EventHandler StopCommandExecuted;
        event EventHandler SkipCommandExecuted;
    }
}

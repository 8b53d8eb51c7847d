using Belrador.MVVM.Commands;
using Belrador.MVVM.Process.Commands;

namespace Belrador.MVVM.Process
{
    /// <summary>
    /// A process run on a file the user selects: its Start/Stop/Skip commands, the command that
    /// selects the file, and the file.
    /// </summary>
    public interface IFileSelectProcess : IProcessCommands
    {
        BelradorCommand SelectFileCommand { get; }
        string SelectedFile { get; set; }
    }
}

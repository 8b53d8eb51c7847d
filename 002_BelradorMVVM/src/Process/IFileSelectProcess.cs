using Belrador.MVVM.Process.Commands;

namespace Belrador.MVVM.Process
{
    /// <summary>
    /// A process run on a file the user selects: its Start/Stop/Skip commands and the file.
    /// </summary>
    public interface IFileSelectProcess : IProcessCommands
    {
        string SelectedFile { get; set; }
    }
}

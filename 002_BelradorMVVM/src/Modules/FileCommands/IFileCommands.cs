using Belrador.MVVM.Commands;

namespace Belrador.MVVM.Modules.FileCommands
{
    /// <summary>
    /// The file commands of a file view model, for FileCommandsInjector to hand on.
    /// </summary>
    public interface IFileCommands
    {
        BelradorCommand LoadCommand { get; }
        BelradorCommand LoadDefaultCommand { get; }
        BelradorCommand SaveCommand { get; }
        BelradorCommand SaveDefaultCommand { get; }
    }
}

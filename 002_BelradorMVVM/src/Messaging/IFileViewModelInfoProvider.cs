namespace Belrador.MVVM.Messaging
{
    /// <summary>
    /// The name and group a file view model's commands are published under.
    /// </summary>
    public interface IFileViewModelInfoProvider
    {
        string GetGroupName();
        string GetViewModelName();
    }
}

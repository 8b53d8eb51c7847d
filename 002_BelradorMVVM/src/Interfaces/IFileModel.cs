namespace Belrador.MVVM.Interfaces
{
    /// <summary>
    /// A model kept in a file, which can reset itself to its defaults.
    /// </summary>
    public interface IFileModel<T>
    {
        void SetDefaultValues();
    }
}

namespace Belrador.MVVM.ViewModels
{
    /// <summary>
    /// A file view model that hands out a shallow copy of the model it edits.
    /// </summary>
    public interface IFileViewModel<TModel>
    {
        TModel ShallowCloneOfUnderLyingModel();
    }
}

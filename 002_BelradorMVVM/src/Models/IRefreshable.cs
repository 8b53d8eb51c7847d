/*
 * Declares a single Refresh operation for objects that can reload their state.
 */
namespace Belrador.MVVM.Models
{
    public interface IRefreshable
    {
        void Refresh();
    }
}

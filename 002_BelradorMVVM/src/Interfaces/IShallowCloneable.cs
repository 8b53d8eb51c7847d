/*
 * Declares a contract for types that can produce a shallow copy of themselves.
 */
namespace Belrador.MVVM.Interfaces
{
    public interface IShallowCloneable<T>
    {
        T ShallowClone();
    }
}

/*
 * Lets generic code test a value for its type's NaN marker and set that marker through a ref
 * parameter.
 */
namespace BRIRETO.Domain.Common.Structures
{
    public interface ILazyValueTypeTrait<T>
    {
        bool IsNaN(T value);
        void SetNaN(ref T value);
    }
}

/*
 * Holds a result of type T together with two flags, ShiftLeft and ShiftRight.
 */
namespace BRIRETO.Domain.FuturesPairer
{
    internal struct ZipResult<T>
    {
        public bool ShiftLeft;
        public bool ShiftRight;
        public T Result;
    }
}

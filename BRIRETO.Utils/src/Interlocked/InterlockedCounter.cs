using System.Threading;

namespace BRIRETO.Utils.Interlocked
{
    /// <summary>An int shared between threads, changed only by interlocked operations.</summary>
    public class InterlockedCounter
    {
        private int _value;

        public InterlockedCounter()
        {
        }

        public InterlockedCounter(int value)
        {
            _value = value;
        }

        public bool Zero => Volatile.Read(ref _value) == 0;

        public int Increment() => System.Threading.Interlocked.Increment(ref _value);

        public int Decrement() => System.Threading.Interlocked.Decrement(ref _value);

        public void Reset() => System.Threading.Interlocked.Exchange(ref _value, 0);
    }
}

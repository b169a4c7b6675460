using System.Threading;

namespace BRIRETO.Utils.Interlocked
{
    /// <summary>A bool shared between threads, set and reset by interlocked operations.</summary>
    public class InterlockedFlag
    {
        private int _value;

        public InterlockedFlag(bool value)
        {
            _value = value ? 1 : 0;
        }

        public bool Value => Volatile.Read(ref _value) != 0;

        public void Set() => System.Threading.Interlocked.Exchange(ref _value, 1);

        public void Reset() => System.Threading.Interlocked.Exchange(ref _value, 0);

        public static implicit operator bool(InterlockedFlag flag) => flag.Value;
    }
}

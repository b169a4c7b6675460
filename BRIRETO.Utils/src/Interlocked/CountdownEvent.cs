/*
 * Tracks outstanding work in an interlocked counter mirrored by a manual-reset event. AddCount
 * raises the count and unsignals the event; each Signal lowers it, and the Signal that reaches
 * zero or below clears the count and sets the event, releasing Wait callers.
 */
using System;
using System.Threading;

namespace BRIRETO.Utils.Interlocked
{
    public class CountdownEvent : IDisposable
    {
        private readonly ManualResetEvent _event;
        private volatile int _counter;
        private volatile bool _isDisposed;
        private readonly object _sync = new object();

        public CountdownEvent()
        {
            // Starting signalled means Wait returns at once until AddCount is first called.
            _event = new ManualResetEvent(true);
            Reset();
        }

        public bool IsSet
        {
            // A zero timeout polls the event without blocking.
            get { return _event.WaitOne(0, false); }
        }

        public WaitHandle WaitHandle
        {
            get
            {
                CheckDisposed();
                return _event;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void AddCount(int count = 1)
        {
            if (count <= 0)
                throw new ArgumentOutOfRangeException();

            CheckDisposed();
            lock (_sync)
            {
                System.Threading.Interlocked.Add(ref _counter, count);
                _event.Reset();
            }
        }

        public bool Signal()
        {
            CheckDisposed();

            // After AddCount(2), the first Signal leaves 1 and returns false, and the second
            // reaches 0, returns true and sets the event.
            lock (_sync)
            {
                if (System.Threading.Interlocked.Decrement(ref _counter) <= 0)
                {
                    Reset();
                    _event.Set();
                    return true;
                }
                return false;
            }
        }

        public void Reset()
        {
            // Only the counter is zeroed; the event keeps its current state.
            System.Threading.Interlocked.Exchange(ref _counter, 0);
        }

        public void Wait()
        {
            if (!_isDisposed)
                _event.WaitOne();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _isDisposed = true;
                _event.Close();
            }
        }

        private void CheckDisposed()
        {
            if (_isDisposed)
                throw new ObjectDisposedException("CountdownEvent");
        }
    }
}

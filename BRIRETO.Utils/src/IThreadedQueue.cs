using System;
using System.Threading;

namespace BRIRETO.Utils
{
    public interface IThreadedQueue<T>
    {
        bool IsBackground { get; set; }
        int ThreadId { get; }
        DateTime LastEnqueued { get; }
        int Count { get; }

        void Start();
        void Stop();
        void Join();
        void SignalStop();
        void Enqueue(T item);
        void EnqueueHighPriority(T item, EventWaitHandle handle);
    }
}

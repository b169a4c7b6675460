using System.Collections.Generic;
using System.Threading;
using BRIRETO.Utils;
using Xunit;

namespace BRIRETO.Tests.Utils
{
    public class ThreadedQueueTests
    {
        [Fact]
        public void ItemsRunOnTheWorkerWhenAllowedAndUrgentOnesGoFirstAndSignal()
        {
            var seen = new List<int>();
            var threads = new HashSet<int>();
            var allowed = false;
            var queue = new ThreadedQueue<int>(i => { lock (seen) { seen.Add(i); threads.Add(Thread.CurrentThread.ManagedThreadId); } }, () => allowed, "test");
            queue.Start();
            queue.Enqueue(1);
            queue.Enqueue(2);
            Thread.Sleep(100);
            lock (seen) Assert.Empty(seen);   // refused: the items stay queued

            allowed = true;
            using (var done = new ManualResetEvent(false))
            {
                queue.EnqueueHighPriority(3, done);
                Assert.True(done.WaitOne(5000));
            }
            queue.Stop();
            Assert.Equal(new[] { 1, 3, 2 }, seen);   // the urgent item runs before the next normal one
            Assert.Equal(new[] { queue.ThreadId }, threads);
        }

        [Fact]
        public void UrgentItemThatFailsStillReleasesItsCaller()
        {
            var queue = new ThreadedQueue<int>(i => throw new System.InvalidOperationException("bad item"), null, "test");
            queue.Start();
            using (var done = new ManualResetEvent(false))
            {
                queue.EnqueueHighPriority(1, done);
                Assert.True(done.WaitOne(5000));
            }
            queue.Stop();
        }

        [Fact]
        public void ServerQueueUrgentItemThatFailsStillReleasesItsCaller()
        {
            var queue = new ServerThreadedQueue<int>(i => throw new System.InvalidOperationException("bad item"), null, "test");
            queue.Start();
            using (var done = new ManualResetEvent(false))
            {
                queue.EnqueueHighPriority(1, done);
                Assert.True(done.WaitOne(5000));
            }
            queue.Stop();
        }
    }
}

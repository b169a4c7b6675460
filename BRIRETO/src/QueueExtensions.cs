/*
 * Queue helpers: a dequeue that yields None on an empty queue instead of throwing, and draining
 * every queued item at once.
 */
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO
{
    public static class QueueExtensions
    {
        public static Option<T> OptionDequeue<T>(this Queue<T> queue)
        {
            return queue.Count > 0 ? queue.Dequeue() : Option<T>.None;
        }

        public static IReadOnlyList<T> TakeAll<T>(this Queue<T> queue)
        {
            var result = queue.ToReadOnlyList();
            queue.Clear();
            return result;
        }
    }
}

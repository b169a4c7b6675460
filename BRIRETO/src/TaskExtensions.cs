/*
 * Task helpers: block until a task finishes, or await it in the background and discard any
 * exception.
 */
using System;
using System.Threading.Tasks;

namespace BRIRETO
{
    public static class TaskExtensions
    {
        public static void ResultVoid(this Task task)
        {
            // Wait rethrows a failure wrapped in AggregateException.
            Task.Run(async () => await task).Wait();
        }

        public static async void FireAndForget(this Task task)
        {
            try
            {
                await task;
            }
            catch
            {
                // We don't do anything with it
            }
        }
    }
}

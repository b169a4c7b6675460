/*
 * Runs several actions at the same time through the injected thread launcher and blocks the caller
 * until all of them have finished.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public class RunParallel : IRunParallel
    {
        private readonly ILaunchThread _launchThread;

        public RunParallel(ILaunchThread launchThread)
        {
            _launchThread = launchThread;
        }

        public void Run(params Action[] actions)
        {
            var events = new List<ManualResetEvent>();
            foreach (var action in actions)
            {
                // Each action gets its own gate, set in a finally block, so a throwing action
                // still releases the wait.
                var gate = new ManualResetEvent(false);
                events.Add(gate);
                _launchThread.Launch(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        gate.Set();
                    }
                });
            }
            // With no actions this returns at once; each handle is disposed right after its wait.
            foreach (var handle in events)
            {
                handle.WaitOne();
                handle.Dispose();
            }
        }
    }
}

/*
 * Starts each action on a new thread and returns at once, without waiting.
 */
using System;
using System.Threading;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public class LaunchThread : ILaunchThread
    {
        public void Launch(Action action)
        {
            var thread = new Thread(() => action());
            thread.Start();
        }
    }
}

/*
 * Starts a process and blocks the calling thread until it exits, then returns the finished
 * Process.
 */
using System.Diagnostics;
using System.Threading;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface IRunProcessSynchronous
    {
        Process Run(ProcessStartInfo processStartInfo);
    }

    public class RunProcessSynchronous : IRunProcessSynchronous
    {
        public System.Diagnostics.Process Run(System.Diagnostics.ProcessStartInfo processStartInfo)
        {
            var gate = new ManualResetEvent(false);
            var process = System.Diagnostics.Process.Start(processStartInfo);
            process.EnableRaisingEvents = true;

            process.Exited += (procSender, _) => { gate.Set(); };
            // Checked after subscribing, to cover a process that exited before the handler was
            // attached and so never raises Exited to it.
            if (process.HasExited) gate.Set();

            gate.WaitOne();

            return process;
        }
    }

}

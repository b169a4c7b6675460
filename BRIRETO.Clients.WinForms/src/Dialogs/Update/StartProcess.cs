/*
 * Launches a process without waiting; the Process object returned by Process.Start is discarded.
 */
using System.Diagnostics;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface IStartProcess
    {
        void Start(ProcessStartInfo processStartInfo);
    }

    public class StartProcess : IStartProcess
    {
        public void Start(ProcessStartInfo processStartInfo)
        {
            Process.Start(processStartInfo);
        }
    }
}

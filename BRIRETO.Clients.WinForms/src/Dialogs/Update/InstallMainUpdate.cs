/*
 * Launches a downloaded main installer through the shell and returns without waiting for it to
 * finish.
 */
using System.Diagnostics;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface IInstallMainUpdate
    {
        void Install(string filePath, bool isCritical);
        void Install(string filePath, string arg);
    }

    public class InstallMainUpdate : IInstallMainUpdate
    {
        public readonly IStartProcess _startProcess;

        public InstallMainUpdate(IStartProcess startProcess)
        {
            _startProcess = startProcess;
        }

        /// <summary>
        /// Critical updates run with no arguments, while non-critical ones get "/verysilent".
        /// </summary>
        public void Install(string filePath, bool isCritical)
        {
            Install(filePath, isCritical ? null : "/verysilent");
        }

        public void Install(string filePath, string arg)
        {
            _startProcess.Start(GetProcessStartInfo(filePath, arg));
        }

        ProcessStartInfo GetProcessStartInfo(string fileName, string args)
        {
            // UseShellExecute lets the file be opened by path through the shell rather than
            // started as a bare executable.
            return new ProcessStartInfo
            {
                UseShellExecute = true,
                FileName = fileName,
                Arguments = args
            };
        }
    }
}

/*
 * Runs a downloaded plugin installer once its signature has been checked, and reports each stage
 * through the progress callback. Install checks the signature first, so a rejected file throws
 * before any process starts. RunProcess then launches the file through the shell with /verysilent,
 * waits for it to finish, and treats exit code 0 as success.
 */
using System;
using System.Diagnostics;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public class InstallPluginUpdate : IInstallPluginUpdate
    {
        private readonly IVerifySignature _verifySignature;
        private readonly IRunProcessSynchronous _runProcessSynchronous;

        public InstallPluginUpdate(IVerifySignature verifySignature, IRunProcessSynchronous runProcessSynchronous)
        {
            if (verifySignature == null) throw new ArgumentNullException(nameof(verifySignature));
            if (runProcessSynchronous == null) throw new ArgumentNullException(nameof(runProcessSynchronous));
            _verifySignature = verifySignature;
            _runProcessSynchronous = runProcessSynchronous;
        }

        public bool Install(string filePath, LocalizingHandler reportProgress)
        {
            try
            {
                reportProgress("Checking signature");
                // Verify rejects a file by throwing. The catch below turns that into a false
                // result and reports the exception's message.
                _verifySignature.Verify(filePath);
                reportProgress("Installing...");
                return RunProcess(filePath, reportProgress);
            }
            catch (Exception e)
            {
                reportProgress("Failed to run ({0})", e.Message);
                return false;
            }
        }

        private bool RunProcess(string filePath, LocalizingHandler reportProgress)
        {
            var startInfo = GetProcessStartInfo(filePath);
            int exitCode;
            // The result is disposed as soon as its exit code is read, so only the int outlives
            // the using block.
            using (var result = _runProcessSynchronous.Run(startInfo))
            {
                exitCode = result.ExitCode;
            }
            // Any nonzero code, such as 1, is reported as "Failed,Code:1" and returns false.
            var processWasFinished = exitCode == 0;
            if (processWasFinished)
            {
                reportProgress("Completed");
            }
            else
            {
                reportProgress("Failed,Code:{0}", exitCode);
            }
            return processWasFinished;
        }

        private ProcessStartInfo GetProcessStartInfo(string fileName)
        {
            return new ProcessStartInfo
            {
                UseShellExecute = true,
                FileName = fileName,
                Arguments = "/verysilent"
            };
        }
    }
}

using System;
using System.Configuration;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    /// <summary> Shows an unhandled error to the user </summary>
    public interface IErrorAlertDialog
    {
        DialogResult ShowError(Exception e);
    }

    /// <summary> The standard handler of unhandled errors: the error dialog </summary>
    public class ErrorAlertHandler : IErrorAlertDialog
    {
        public DialogResult ShowError(Exception e) => ErrorAlertDialog.ShowError(e);
    }

    /// <summary>
    /// Runs the application: routes unhandled errors to <typeparamref name="TErrorAlertDialog"/>, runs the
    /// update check (which may ask to exit), creates the main window and runs the message loop.
    /// </summary>
    public static class Starter<TMainForm, TErrorAlertDialog>
        where TMainForm : Form, new()
        where TErrorAlertDialog : IErrorAlertDialog, new()
    {
        private static readonly TErrorAlertDialog _errorAlert = new TErrorAlertDialog();
        private static int _showingError;

        public static void Run(Func<bool> shouldContinue, ApplicationSettingsBase appSettings)
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => ShowError(e.Exception);
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                Log.WriteLine(Severity.Crt, "Unhandled exception: {0}", e.ExceptionObject);

            bool run;
            try
            {
                run = shouldContinue();
            }
            catch (Exception e)
            {
                Log.WriteLine(Severity.Err, "Update check failed: {0}", e);
                run = true;
            }
            if (!run)
                return;

            var mainForm = new TMainForm();
            UIGlobal.MainForm = mainForm;
            Application.Run(mainForm);
            appSettings?.Save();
        }

        private static void ShowError(Exception e)
        {
            Log.WriteLine(Severity.Err, "Unhandled exception: {0}", e);
            // one error dialog at a time: errors raised while it shows are only logged
            if (Interlocked.Exchange(ref _showingError, 1) == 1)
                return;
            try
            {
                if (_errorAlert.ShowError(e) == DialogResult.Abort)
                    Application.Exit();
            }
            finally
            {
                _showingError = 0;
            }
        }
    }
}

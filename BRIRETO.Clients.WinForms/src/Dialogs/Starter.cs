/*
 * Starts a WinForms application with a given main form; each Run overload funnels into the generic
 * Starter<TMainForm, TErrorAlertDialog>.Run, passing a predicate about whether to proceed with the
 * launch and optional application settings.
 */
using System.Configuration;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Dialogs.Update;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class Starter
    {
        private readonly ICheckUpdates _checkUpdates;

        public Starter(ICheckUpdates checkUpdates)
        {
            _checkUpdates = checkUpdates;
        }

        public void Run<TMainForm>(bool shouldCheckUpdate)
            where TMainForm : Form, new()
        {
            Run<TMainForm>(shouldCheckUpdate, null);
        }

        public void Run<TMainForm>(
            bool shouldCheckUpdate,
            ApplicationSettingsBase appSettings)
            where TMainForm : Form, new()
        {
            // Overloads without an alert-dialog type use ErrorAlertHandler.
            Run<TMainForm, ErrorAlertHandler>(shouldCheckUpdate, appSettings);
        }

        public void Run<TMainForm, TErrorAlertDialog>(
            bool shouldCheckUpdate,
            ApplicationSettingsBase appSettings = null)
            where TMainForm : Form, new()
            where TErrorAlertDialog : IErrorAlertDialog, new()
        {
            // The predicate yields true without calling Check when shouldCheckUpdate is false;
            // otherwise it yields true only if the update check does not report ShouldExit.
            Starter<TMainForm, TErrorAlertDialog>.Run(() =>
                !shouldCheckUpdate || !_checkUpdates.Check().ShouldExit,
                appSettings);
        }
    }
}

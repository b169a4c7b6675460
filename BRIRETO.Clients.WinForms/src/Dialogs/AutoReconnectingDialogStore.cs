/*
 * Keeps at most one reconnecting dialog in a static field: Show does nothing while one is open,
 * Hide closes and forgets it, and IncAttempt is ignored when none exists.
 */
using System;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public static class AutoReconnectingDialogStore
    {
        private static AutoReconnectingDialog _dlg;

        public static void Show(Action cancelAction)
        {
            if (_dlg != null) return;

            _dlg = new AutoReconnectingDialog();
            _dlg.Init(cancelAction);
            _dlg.Show();
        }

        public static void Hide()
        {
            if (_dlg == null) return;

            _dlg.Close();
            _dlg = null;
        }

        public static void IncAttempt() => _dlg?.IncAttempt();
    }
}

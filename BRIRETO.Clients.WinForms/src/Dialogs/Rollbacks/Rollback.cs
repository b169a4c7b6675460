/*
 * Runs a rollback: while the client is connected it refuses and shows an alert, and otherwise it
 * opens a freshly created rollback dialog modally and disposes it once it closes.
 */
using System;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks
{
    public class Rollback : IRollback
    {
        private readonly ICreateRollbackDialog _createRollbackDialog;

        public Rollback(ICreateRollbackDialog createRollbackDialog)
        {
            _createRollbackDialog = createRollbackDialog ?? throw new ArgumentNullException(nameof(createRollbackDialog));
        }

        public void Execute()
        {
            if (Global.Client.Connection.Aggregate.IsConnected)
            {
                MessageDialog.Alert(OwnerStyle.MainForm, "Please disconnect the application first");
                return;
            }

            // A new dialog is built on each call, so no dialog state carries over between rollback
            // attempts.
            using (var rollBackDialog = _createRollbackDialog.Create())
            {
                rollBackDialog.ShowDialog();
            }
        }
    }
}

/*
 * Asks the user to confirm a rollback in a dialog owned by the main form, using localized text
 * built from the short and full application titles, and returns the user's answer.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks
{
    public class ShowRollbackAlert : IShowRollbackAlert
    {
        public bool Show()
        {
            return MessageDialog.Confirm(
                OwnerStyle.MainForm,
                Resources.Localize("{0} will be rolled back. Do you want to proceed?", UIGlobal.Labeling.ShortAppTitle),
                Resources.Localize(UIGlobal.Labeling.AppTitle),
                true
            );
        }
    }
}

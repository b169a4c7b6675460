/*
 * Implements IShowMessageDialog by forwarding ConfirmLocalized, with its arguments unchanged, to
 * the static MessageDialog.ConfirmLocalized.
 */
using System.Windows.Forms;

namespace BRIRETO.WinForms.Dialogs.Messages
{
    public class ShowMessageDialog : IShowMessageDialog
    {
        public bool ConfirmLocalized(OwnerStyle ownerStyle, string text, string header = null, bool hasYesNoButtons = true, bool showInTaskbar = false, params string[] args) =>
            MessageDialog.ConfirmLocalized(ownerStyle, text, header, hasYesNoButtons, showInTaskbar, args);
    }
}

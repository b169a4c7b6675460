/*
 * Asks the trader to confirm the orders about to be sent, each described as the API spells a draft,
 * with a "do not ask again" box that clears the caller's confirmation setting.
 */
using System.Linq;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public static class OrderConfirmationDialog
    {
        /// <summary>True when the orders may go: confirmed, or confirmation switched off.</summary>
        public static bool Confirm(ref bool confirm, string type, params UIOrderDraft[] drafts)
        {
            if (!confirm)
                return true;

            var client = Classes.Global.Global.Client;
            var orders = drafts.Select(draft => client?.Strings.DraftToString(draft.ToApiUnsafe()) ?? draft.ToString());
            var text = Resources.Localize("Send the following order(s)?") + "\n\n" + string.Join("\n", orders);
            var header = string.IsNullOrEmpty(type) ? Resources.Localize("Order Confirmation") : type;
            return MessageDialog.Confirm(OwnerStyle.MainForm, ref confirm, text, header, true);
        }
    }
}

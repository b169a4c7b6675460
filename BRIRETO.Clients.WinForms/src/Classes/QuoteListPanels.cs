/*
 * The open Quotes (watch list) panels: the one used last, the check that a name is not taken by
 * another panel, and adding a contract to a panel (one in the given window first, else the last
 * used, else any, else a new one).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class QuoteListPanels
    {
        public static QuoteListPanel LastActivePanel { get; set; }

        public static IEnumerable<QuoteListPanel> GetQuoteListPanels() =>
            ViewManager.Manager?.GetPanels<QuoteListPanel>() ?? Enumerable.Empty<QuoteListPanel>();

        public static bool IsAlreadyExists(string name, QuoteListPanel except, bool showMessage)
        {
            var exists = GetQuoteListPanels().Any(p => p != except && string.Equals(p.HeaderText, name, StringComparison.OrdinalIgnoreCase));
            if (exists && showMessage)
                MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "{0} already exists.", name);
            return exists;
        }

        public static void AddQuote(Form form, IContract contract)
        {
            if (contract == null)
                return;
            var panels = GetQuoteListPanels().Where(p => !p.IsDisposed).ToList();
            var panel = panels.FirstOrDefault(p => form != null && p.FindForm() == form)
                        ?? (panels.Contains(LastActivePanel) ? LastActivePanel : panels.FirstOrDefault())
                        ?? ViewManager.Manager.Activate<QuoteListPanel>();
            panel.InsertContract(contract, true);
            ViewManager.Manager.Activate(panel);
        }
    }
}

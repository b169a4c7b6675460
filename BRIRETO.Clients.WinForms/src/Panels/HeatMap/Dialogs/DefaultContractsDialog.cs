/*
 * Shows the volatility contract list for a subscription manager in a modal dialog that ShowDialog
 * creates and disposes. The constructor links the list to the manager and subscribes to
 * ListChanged; Dispose in the designer part unsubscribes. On close, OK writes the excluded symbols
 * back to the manager. Abort, which the reset button sets after confirmation, clears the manager,
 * and Cancel leaves it unchanged.
 */
using System;
using System.Linq;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Dialogs;

public partial class DefaultContractsDialog : BRIRETO.WinForms.Dialogs.DialogBase
{
    readonly VolatilitySubscriptionManager _subscriptionManager;

    DefaultContractsDialog(VolatilitySubscriptionManager manager)
    {
        InitializeComponent();
        _subscriptionManager = manager;
        DefaultContracts.SetSubscriptionManager(_subscriptionManager);
        DefaultContracts.ListChanged += OnListChanged;
    }

    Views.DefaultContractsList DefaultContracts => lvDefaultContracts.List;

    DefaultContractsStateManager StateManager => lvDefaultContracts.StateManager;

    public static void ShowDialog(VolatilitySubscriptionManager manager,
        System.Windows.Forms.IWin32Window owner = null)
    {
        using var fm = new DefaultContractsDialog(manager);
        fm.ShowDialog(owner);
    }

    protected override void OnClosed(EventArgs e)
    {
        base.OnClosed(e);
        if (DialogResult == System.Windows.Forms.DialogResult.OK)
        {
            // Only the exclusion set is written back from the dialog's state.
            _subscriptionManager.ExcludedContracts = StateManager.GetExcludedSymbols();
        }
        else if (DialogResult == System.Windows.Forms.DialogResult.Abort)
        {
            _subscriptionManager.Clear();
        }
    }

    private void OnListChanged(BRIRETO.WinForms.ExtList.BaseExtList<VolatilityState> sender,
        BRIRETO.WinForms.ExtList.ListEventActions.ListEventArgs<VolatilityState> args)
    {
        // Reset is enabled only when at least one contract is non-default or excluded, so it stays
        // disabled when nothing differs from the default.
        btnDefaultSubscription.Enabled =
            DefaultContracts.Any(s => !s.ContractVolatility.IsDefault || StateManager.IsExcluded(s));
    }

    void btnDefaultSubscription_Click(object sender, EventArgs e)
    {
        var result = MessageDialog.ConfirmLocalized(this,
            "Are you sure you'd like to reset subscription to default?\n" +
            "All custom contracts will be removed\n" +
            "All default contracts will be visible");
        // Abort serves as the reset signal: setting DialogResult on the modal form closes it, and
        // OnClosed then clears the manager.
        if (result) DialogResult = System.Windows.Forms.DialogResult.Abort;
    }
}

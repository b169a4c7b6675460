using System.Linq;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;

namespace BRIRETO.Clients.WinForms.Classes
{
    public partial class AccountsHub
    {
        /// <summary>
        /// With no account selected (as after login), the one saved in GlobalConfig.SelectedAccount
        /// is taken again, or else the first available account of each asset class.
        /// </summary>
        private void SelectedMultiAssetAobPropertyDefaulted()
        {
            if (!_client.Connection.Aggregate.IsConnected) return;

            var selected = new MultiAssetAccountOrBlock();
            var specs = (Global.Global.GlobalConfig.SelectedAccount ?? string.Empty).Split(new[] { ", " }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var spec in specs)
            {
                var account = _client.Accounts.Get(spec);
                if (account != null)
                    selected.Add(new AccountOrBlocks.AccountOrBlock(account));
                else if (_client.Allocation.Get(spec) is var template && template != null)
                    selected.Add(new AccountOrBlocks.AccountOrBlock(_client.Allocation.Create(template)));
            }

            if (!selected.AccountOrBlocks.Any())
                foreach (var group in GetAvailableAccountGroups.Skip(1))
                    group.Take(1).ToList().ForEach(selected.Add);

            if (selected.AccountOrBlocks.Any())
                SelectedMultiAssetAob.Value = selected;
        }
    }
}

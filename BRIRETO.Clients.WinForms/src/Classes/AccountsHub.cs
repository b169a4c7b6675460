/*
 * Gathers the accounts and allocation blocks a user can pick from and keeps the selected
 * multi-asset account or block in step with them. Initialize must run first, since it creates both
 * tracked properties and hooks login and disconnect. Each login subscribes to allocation-block
 * changes until the next disconnect, and every non-null selection is saved to the global config as
 * specs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes
{
    public partial class AccountsHub
    {
        private readonly ITalriTia _client;

        public AccountsHub(ITalriTia client)
        {
            _client = client;
        }

        public void Initialize()
        {
            _client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            _client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;

            AllocationBlocks = new TrackedProperty<IReadOnlyList<IAllocationBlock>>();
            // The event payload is discarded, so any change to the block list just refreshes the
            // current selection.
            AllocationBlocks.PropertyChanged += _ => AllocationBlocks_OnPropertyChanged();

            SelectedMultiAssetAob = new TrackedProperty<IMultiAssetAccountOrBlock>();
            SelectedMultiAssetAob.PropertyDefaulted += SelectedMultiAssetAobPropertyDefaulted;
            SelectedMultiAssetAob.PropertyChanged += SelectedMultiAssetAobPropertyChanged;
        }

        public TrackedProperty<IReadOnlyList<IAllocationBlock>> AllocationBlocks { get; private set; }

        /// <summary>
        /// Bind flattens the groups into one sequence in group order, with no separators.
        /// </summary>
        public IEnumerable<IAccountOrBlock> AvailableAccounts =>
            GetAvailableAccountGroups.Bind(aobs => aobs);

        public TrackedProperty<IMultiAssetAccountOrBlock> SelectedMultiAssetAob { get; private set; }

        public IEnumerable<IAccountOrBlock> AvailableAccountsSeparated =>
            GetAvailableAccountsSeparated(_ => true);

        /// <summary>
        /// Filters inside each group, drops groups left empty, and joins the rest with a null
        /// between neighbours. For example, groups [A, B], [] and [C] give A, B, null, C, so
        /// callers must expect null entries as separators.
        /// </summary>
        public IEnumerable<IAccountOrBlock> GetAvailableAccountsSeparated(Func<IAccountOrBlock, bool> isMatch) =>
            GetAvailableAccountGroups
                .Select(aobs => aobs.Where(isMatch))
                .Where(accounts => accounts.Any())
                .AggregateIfAny((a, b) => a.Concat((IAccountOrBlock)null!).Concat(b));

        public IEnumerable<IEnumerable<IAccountOrBlock>> GetAvailableAccountGroups
        {
            get
            {
                // While not connected there are no groups, so every list built from them is empty.
                if (!_client.Connection.Aggregate.IsConnected) return new List<IAccountOrBlock>[] { };

                // Group order sets display order: allocation blocks, then wash accounts with
                // post-allocation permission plus futures accounts, then forex accounts, then
                // accounts whose asset class is All.
                return new[]
                {
                    GetAllocationBlocks(),
                    GetWashAccounts().Concat(GetAccounts(AssetClasses.Futures)),
                    GetAccounts(AssetClasses.Forex),
                    GetAccounts(AssetClasses.All),
                };
            }
        }

        private IEnumerable<IAccountOrBlock> GetAllocationBlocks()
        {
            // Optional turns a null block list into None, which Bind maps to an empty sequence.
            return Optional(AllocationBlocks.Value)
                .Bind(aobs => aobs.Select(aob => (IAccountOrBlock)new AccountOrBlock(aob)));
        }

        private IEnumerable<IAccountOrBlock> GetWashAccounts() =>
            _client.Accounts.Wash
                .Get()
                .Where(account => account.PostAllocationPermission != BRIRETO.Api.Values.Accounts.PostAllocationPermission.None)
                .Select(account => (IAccountOrBlock)new AccountOrBlock(account));

        public IEnumerable<IAccountOrBlock> GetAccounts(AssetClasses assetClass)
        {
            // Reads from the global client, not the injected one, and keeps only accounts whose
            // computed asset class equals the argument exactly.
            return Global.Global.Client.Accounts.Get()
                .Where(account => AssetClassConditions.GetAssetClass(account) == assetClass)
                .Select(account => (IAccountOrBlock)new AccountOrBlock(account));
        }

        /// <summary>
        /// Tries an account spec first, then an allocation-block template, which creates a new
        /// block on each call. If neither matches, it returns the selection's First value read with
        /// ValueUnsafe, which is null when that option is None.
        /// </summary>
        public IAccountOrBlock? FindAccount(string? spec)
        {
            var account = _client.Accounts.Get(spec);
            if (account != null)
                return new AccountOrBlock(account);

            var allocationBlockTemplate = _client.Allocation.Get(spec);
            if (allocationBlockTemplate != null)
                return new AccountOrBlock(_client.Allocation.Create(allocationBlockTemplate));

            return SelectedMultiAssetAob.Value.First.ValueUnsafe();
        }

        #region EventHandlers

        private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs e)
        {
            // A fresh login clears the previous selection before block-change notifications are
            // subscribed again.
            SelectedMultiAssetAob.Value = null;
            client.Allocation.AllocationBlocksChanged += TalriTia_OnAllocationBlocksChanged;
        }

        private void TalriTia_OnDisconnected(ITalriTia client, DisconnectedEventArgs e)
        {
            client.Allocation.AllocationBlocksChanged -= TalriTia_OnAllocationBlocksChanged;
        }

        private void TalriTia_OnAllocationBlocksChanged(ITalriTia a, AllocationBlocksChangedEventArgs __)
        {
            AllocationBlocks_OnPropertyChanged();
        }

        #endregion

        #region Property methods

        private void AllocationBlocks_OnPropertyChanged()
        {
            // RefreshAB rebuilds the selection against the current blocks; with nothing selected
            // there is nothing to refresh.
            if (SelectedMultiAssetAob.Value != null)
                SelectedMultiAssetAob.Set(SelectedMultiAssetAob.Value.RefreshAB(), true);
        }

        private static void SelectedMultiAssetAobPropertyChanged(IMultiAssetAccountOrBlock? value)
        {
            // A null selection leaves the stored account specs untouched.
            if (value != null)
                Global.Global.GlobalConfig.SelectedAccount = value.ToSpecs();
        }

        #endregion
    }
}

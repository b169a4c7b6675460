/*
 * Keeps an ordered list of position wrappers for one account, with at most one per contract
 * symbol, and finds positions by string key. Setting Account to a different value reloads the list
 * from that account's SummaryPositions. TryAdd rejects duplicates by checking a sorted list keyed
 * by symbol. The indexer either reads from the list by one-based number or, for other keys, looks
 * the position up live from the named account.
 */
using System.Collections;
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.DdeApi.Classes;

class PositionList
{
    readonly List<IPositionWrapper> _list = new List<IPositionWrapper>();
	/// <summary>
	/// Keyed by contract symbol and used only to reject a second position with the same symbol.
	/// </summary>
	readonly SortedList _contracts = new SortedList();

    public void Load() {
        _list.Clear();
        _contracts.Clear();
        // With no account the list stays empty after clearing.
        if (Account is null)
            return;

        foreach (var position in Account.SummaryPositions)
            TryAdd(position);
    }

    bool Filter(IPositionWrapper pos) {
        return true;
    }

    public bool TryAdd(IPositionWrapper pos) {
        // Filter accepts every position, so only a repeated symbol is rejected and the first
        // position seen for a symbol is kept.
        if (!Filter(pos) || _contracts.Contains(pos.Contract.Symbol))
            return false;

        _list.Add(pos);
        _contracts.Add(pos.Contract.Symbol, pos);
        return true;
    }

    public int Count => _list.Count;

    public IPositionWrapper this[string id] {
        get {
            // For example, "id3" gives index 2 and returns the third item, while "id0" or a number
            // past Count returns null; text after "id" that is not a number makes int.Parse throw.
            if (id.StartsWith("id")) {
                var index = int.Parse(id.Substring(2)) - 1;
                return index >= 0 && index < _list.Count ? _list[index] : null;
            }
            else {
                // Other keys are split at the first underscore into account id and symbol, and the
                // result comes from the account's AvgPositions, not from _list.
                var pos = id.IndexOf("_");
                if (pos == -1)
                    return null;

                var accountId = id.Substring(0, pos);
                var account = Hub.Accounts.FindAccount(accountId);
                if (account is not null) {
                    var symbol = id.Substring(pos + 1);
                    var contract = Global.Client.Contracts.Get(symbol);
                    if (contract is not null)
                        return account.AvgPositions.GetPosition(contract);
                }
            }
            return null;
        }
    }

    IMultiAssetAccountOrBlock _account;
    public IMultiAssetAccountOrBlock Account {
        get => _account;
        set {
            // Assigning the same account again does not reload.
            if (_account == value) return;
            _account = value;
            Load();
        }
    }
}

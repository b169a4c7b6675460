/*
 * Keeps a list of contracts in step with price subscriptions and raises change notifications for
 * bound views. When a global client exists, the constructor hooks price-change and
 * custom-price-format events, then loads every contract from the client; Dispose unhooks the same
 * events. Adds and inserts subscribe a contract's ID after the base call, and removals unsubscribe
 * before it. Load unsubscribes the current items before replacing them. Price changes refresh a
 * row only for prices that are neither hidden nor PnL-only, unless PitUpdate is set.
 */
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values;
using BRIRETO.WinForms.ExtList;
using BRIRETO.Filtering;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Clients.WinForms.Views.Contracts;

namespace BRIRETO.Clients.DdeApi.Views.Quotes;

public class QuoteExtList : ExtList<IContract>
{
    public QuoteExtList() {
        // Without a client the list stays empty and no handlers are attached; Dispose checks the
        // client again before detaching.
        if (Client is null)
            return;

        Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
        BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.QuoteCustomPriceFormat.Changed += QuoteCustomPriceFormat_Changed;
        Load(Client.Contracts.Get());
    }

    ITalriTia Client => Global.Client;

    void QuoteCustomPriceFormat_Changed(object sender, CustomPriceFormatEventArgs e) {
        // A null contract format refreshes the whole list; otherwise only that contract's row is
        // refreshed.
        if (e.ContractPriceFormat is null)
            RaiseListChanged();
        else
            Changed(e.ContractPriceFormat.Contract);
    }

	public override void Dispose() {
        if (Client is not null) {
            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig.QuoteCustomPriceFormat.Changed -= QuoteCustomPriceFormat_Changed;
        }

        base.Dispose();
    }

    protected bool PitUpdate;

    void TalriTia_OnPriceChanged(ITalriTia client, PriceChangedEventArgs e) {
        if (PitUpdate || (!e.Price.Hidden && !e.Price.PnLOnly))
            Changed(e.Contract);
    }

    public override void Changed(IContract item) {
        // Contracts not in this list are ignored.
        var idx = IndexOf(item);
        if (idx >= 0) {
            RaiseItemChanged(idx, item);
        }
    }

    public override void Add(IContract item) {
        base.Add(item);
        Subscribe(item);
    }

    public override void AddRange(IEnumerable<IContract> col) {
        base.AddRange(col);
        Subscribe(col);
    }

    public override void Insert(int index, IContract item) {
        base.Insert(index, item);
        Subscribe(item);
    }

    public override bool Remove(IContract item) {
        Unsubscribe(item);
        return base.Remove(item);
    }

    public override void RemoveAt(int index) {
        // The item is read before removal, because afterwards the index refers to the next item.
        Unsubscribe(this[index]);
        base.RemoveAt(index);
    }

    public override void Load(IEnumerable<IContract> list) {
        // The current items are unsubscribed before the base load replaces them, while they can
        // still be enumerated.
        Unsubscribe(this);
        base.Load(list);
        Subscribe(list);
    }

    void Unsubscribe(IEnumerable<IContract> col) {
        foreach (var contract in col)
            Unsubscribe(contract);
    }

    void Unsubscribe(IContract contract) {
        Client.UnsubscribePrice(contract);
    }

    void Subscribe(IEnumerable<IContract> col) {
        foreach (var contract in col)
            Subscribe(contract);
    }

    void Subscribe(IContract contract) {
        Client.Subscriptions.Price.Subscribe(contract.ID);
    }
}

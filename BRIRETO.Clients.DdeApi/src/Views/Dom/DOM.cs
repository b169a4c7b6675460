/*
 * Feeds order-book depth values to advised cells for each contract. Dom wraps one contract,
 * creates a DomCell for each advised value, and holds an optional DOM subscription opened in
 * Subscribe and closed in Unsubscribe. Each DomCell parses its two parameters once in its
 * constructor and, on Refresh, copies one bid or ask size or price level into its data. TableDOM
 * listens for DOM change events from the client, refreshes the matching contract, and removes the
 * handler on Dispose.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.DdeApi.Classes.Contract;
using BRIRETO.Clients.WinForms.Views.Contracts;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.DdeApi.Views.Dom;

public class Dom : ContractSubobject<DomCell>
{
    public Dom(IContract contract) : base(contract) { }

    internal IDom DOM => Contract.DOM;

    ITalriTia Client => Global.Client;

    protected override DomCell Create(AdvisedValue value) => new(this, value);

    /// <summary>
    /// Optional turns a null subscription result into None, so Unsubscribe then does nothing.
    /// </summary>
    protected override void Subscribe() => _subscription = Optional(Client.Subscriptions.Dom.Subscribe(Contract.ID));

    protected override void Unsubscribe() => _subscription.IfSome(subs => subs.Unsubscribe());

    Option<IDomSubscription> _subscription;
}

[AdvisedValueParamsDependent]
public class DomCell : ContractSubobjectCell<Dom>
{
    public DomCell(Dom dom, AdvisedValue advisedValue) : base(dom, advisedValue) {
        // A first parameter of SIZE selects sizes; any other value selects price levels.
        _size = advisedValue.Params[0].ToUpper() == "SIZE";

        // The second parameter is an index with an optional side, uppercased first: "2_ask" gives
        // index 2 on the ask side, while "2" or "2_BID" gives the bid side.
        var p = advisedValue.Params[1].ToUpper();
        var indexAndSide = p.Split('_');
        _index = int.Parse(indexAndSide[0]);
        _ask = indexAndSide.Length > 1 && indexAndSide[1] == "ASK";
    }

    public override void Refresh() {
        if (_size) {
            var list = _ask ? Parent.DOM.AskSizes : Parent.DOM.BidSizes;

            // An index beyond the available depth yields an empty string rather than an error.
            AdvisedValue.Data = _index < list.Count ? list[_index].ToString() : string.Empty;
            return;
        }

        {
            var list = _ask ? Parent.DOM.AskLevels : Parent.DOM.BidLevels;

            // Prices are formatted with the DDE culture, whereas sizes above use the default
            // ToString.
            AdvisedValue.Data = _index < list.Count ? list[_index].ToString(Manager.DDECulture) : string.Empty;
        }
    }

    readonly int _index;
    readonly bool _ask;
    readonly bool _size;
}

public class TableDOM : TableContractSubobjects<Dom>
{
    public TableDOM(string tableName) : base(tableName) {
        Client.Subscriptions.Dom.DomChanged += TalriTia_OnDomChanged;
    }

    ITalriTia Client => Global.Client;

    void TalriTia_OnDomChanged(ITalriTia client, DomChangedEventArgs e) {
        Refresh(e.Contract);
    }

    protected override Dom Create(IContract contract) => new(contract);

    public override void Dispose() {
        // Detaching the handler stops the client from calling into a disposed table.
        Client.Subscriptions.Dom.DomChanged -= TalriTia_OnDomChanged;
        base.Dispose();
    }
}

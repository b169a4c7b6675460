/*
 * Shows base contracts in a list view, keeping only futures whose contract type is Base.
 * BaseSymbolView supplies the symbol, description and exchange columns, and FutureBaseSymbolList
 * loads the client's full base contract set through its filter. FutureBaseSymbolListView joins the
 * list and the view. The list loads once at construction when a global client exists, and loads
 * again after each completed login.
 */
using System;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    public class BaseSymbolView : ExtView<IBaseContract>
    {
        public BaseSymbolView()
            : base(ThisColumn,
                new Column<string>("Symbol", c => c.Symbol),
               new Column<string>("Description", c => c.Description),
                new Column<string>("Exchange", c => c.Exchange.Name))
        {
        }
    }

    public class FutureBaseSymbolList : ExtList<IBaseContract>
    {
        private ITalriTia Client
        {
            get { return BRIRETO.Clients.WinForms.Classes.Global.Global.Client; }
        }

        public FutureBaseSymbolList()
            : base(new FutureBaseContractFilter())
        {
            if (Client != null)
            {
                // When Client is null at construction, this constructor neither subscribes to
                // logins nor loads anything.
                Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
                Load(Source);
            }
        }

        private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs __)
        {
            // Each completed login reloads from the client, so the list follows whatever contracts
            // the new session holds.
            Load(Source);
        }

        private System.Collections.Generic.IEnumerable<IBaseContract> Source
        {
            // Client is read here without a null check; in the code shown, this property is only
            // reached after the constructor found Client to be non-null.
            get { return Client.Contracts.Base.Get(); }
        }

        private class FutureBaseContractFilter : Filter<IBaseContract>
        {
            public override bool Test(IBaseContract contract)
            {
                // Both tests must pass: a future contract kind alone is not enough, and the
                // contract Type must also be Base.
                return contract.ContractKind.IsFuture() && contract.Type == ContractType.Base;                
            }
        }
    }

    public class FutureBaseSymbolListView : ExtListView<IBaseContract, FutureBaseSymbolList, BaseSymbolView>
    {
    }
}

/*
 * Publishes a position wrapper as account fields: contract description, account balance, and
 * position with profit and loss. Position-based numbers fall back to zero when no wrapper is
 * attached, and AccTp can look one up by ID.
 */
using System;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;

namespace BRIRETO.Clients.DdeApi.Classes
{
    [Constant(false)]
    public class AcctHandler : DdeHandler
    {
        internal AcctHandler(AdvisedValue value, Definition def) : base(value, def) { }
        public override bool Valid => true;
        private IPositionWrapper _Position => Core as IPositionWrapper;
        private IAccountOrBlock Account => _Position?.Account;
        private BRIRETO.Api.Contracts.IContract _this => _Position?.Contract;

        public string Symbol => _this.Symbol;
        public string SecType => "FUT";
        public string Expiry => ((DateTime.Now.Year / 10 * 1000 + _this.ExpirationMonth)).ToString();
        public string Strike => String.Empty;
        public string Right => String.Empty;
        public string Exchange => _this.Exchange.Name;
        public string Currency => _this.Currency.Name;
        public string LocalSymbol => _this.BaseSymbol;

        public string AccTv => string.Empty;
        public void AccTp()
        {
            // The lookup runs only while no wrapper is attached, so an existing one is kept.
            if (_Position != null) return;
            Def.Core = Def.Api.FindOpenPosition(ID);
        }

        public string Key => Account.Spec;
        public double Value => Account.TotalBalance.NetLiquidatingValue;
        /// <summary>
        /// Empty when the total balance carries no currency.
        /// </summary>
        public string KeyCurrency => Account.TotalBalance.Currency == null ? String.Empty : Account.TotalBalance.Currency.Name;

        public string AcctTime => DateTime.Now.ToString();
        public int Position => _Position == null ? 0 : _Position.Net.Volume;
        /// <summary>
        /// Zero when the contract has no current price.
        /// </summary>
        public double MarketPrice => _this.CurrentPrice?.LastPrice ?? 0f;
        /// <summary>
        /// Signed by net volume: a price of 4500.25 with a position of -2 gives -9000.5.
        /// </summary>
        public double MarketValue => MarketPrice * Position;
        /// <summary>
        /// Average cost, unrealized (OTE) and realized (NetGain) values each read zero without a
        /// wrapper.
        /// </summary>
        public double AvgCost => _Position == null ? 0f : _Position.Net.Price;
        public double UnrealizedPNL => _Position == null ? 0f : _Position.OTE;
        public double RealizedPNL => _Position == null ? 0f : _Position.NetGain;
    }
}

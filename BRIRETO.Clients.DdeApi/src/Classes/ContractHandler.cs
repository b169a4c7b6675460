/*
 * Publishes contract details read from Core as an IContract, and reports every instance valid.
 */
using System;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.DdeApi.Classes
{
    [Constant(true)]
    public class ContractHandler : DdeHandler
    {
        protected IContract _this => Core as IContract;

        internal ContractHandler(AdvisedValue value, Definition def) : base(value, def) { }

        public override Boolean Valid => true;

        public string MarketName => _this.Symbol;
        /// <summary>
        /// Fields with no contract source are published as empty strings.
        /// </summary>
        public string TradingClass => String.Empty;
        public string ConID => String.Empty;
        public double MinTick => _this.TickSize;
        /// <summary>
        /// Ten raised to PriceMultiplier: a value of 2 gives 100, and -2 gives 0.01.
        /// </summary>
        public double Multiplier => Math.Pow(10, _this.PriceMultiplier);
        public string OrderTypes => String.Empty;
        public string ValidExchanges => _this.Exchange.Name;
    }
}

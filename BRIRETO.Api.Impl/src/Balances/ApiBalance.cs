/*
 * Adapts a domain Balance to the client-facing IBalance by reading every value through from the
 * wrapped balance on each access, so a wrapper always shows the balance's present figures. Nested
 * objects such as the account, allocation block and portfolio margin are converted to their client
 * forms at the moment they are read.
 */
using System;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Allocation;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Margin;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Balances
{
    internal class ApiBalance : IBalance
    {
        private readonly Balance _backing;

        public ICurrency Currency => _backing.Currency;
        /// <summary>
        /// Account and AllocationBlock are optional on the backing balance; each read maps the
        /// present value to its client form and unwraps it with ValueUnsafe, so a missing one comes
        /// back as null rather than as an Option.
        /// </summary>
        public IAccount Account => _backing.Account.Map<IAccount>(DomainToClientTransforms.ToClient).ValueUnsafe();
        public IPortfolioMarginValues PortfolioMargin => _backing.PortfolioMargin.Current.ToClient();
        public IAllocationBlock AllocationBlock => _backing.AllocationBlock.Map<IAllocationBlock>(DomainToClientTransforms.ToClient).ValueUnsafe();
        public double Cash => _backing.Cash;
        public string Spec => _backing.Spec;
        public double SettlePnL => _backing.SettlePnL;
        public double OpenPnL => _backing.OpenPnL;
        public double OptPnL => _backing.OptPnL;
        public double FutPnL => _backing.FutPnL;
        public double RealizedPnL => _backing.RealizedPnL;
        public double HypoPnL => _backing.HypoPnL;
        public double LongCallOptionsValue => _backing.LongCallOptionsValue;
        public double LongPutOptionsValue => _backing.LongPutOptionsValue;
        public double ShortCallOptionsValue => _backing.ShortCallOptionsValue;
        public double ShortPutOptionsValue => _backing.ShortPutOptionsValue;
        public double NetLiq => _backing.NetLiq;
        public double NetLiquidatingValue => _backing.NetLiquidatingValue;
        /// <summary>
        /// BeginningNetLiq is read from the backing's statement net liquidation value and passes
        /// its null straight through when there is none.
        /// </summary>
        public double? BeginningNetLiq => _backing.StatementNetLiq;
        public double CostBasis => _backing.CostBasis;
        public double InitialMargin => _backing.InitialMargin;
        public double MaintenanceMargin => _backing.MaintenanceMargin;
        
        public ApiBalance(Balance backing)
        {
            _backing = backing ?? throw new ArgumentNullException(nameof(backing));
        }

        /// <summary>
        /// Two wrappers are equal only when they wrap the very same Balance instance; GetHashCode
        /// defers to that instance, so equal wrappers also hash alike.
        /// </summary>
        public override bool Equals(object obj) => obj is ApiBalance apiBalance ? ReferenceEquals(_backing, apiBalance._backing) : false;
        public override int GetHashCode() => _backing.GetHashCode();
    }
}

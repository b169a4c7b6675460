/*
 * Money figures for one currency. They cover realized, open, settle and hypo P&L, net liquidation,
 * cash, margins and option values, with links back to an IAccount and an IAllocationBlock.
 * Portfolio margin details sit in a separate IPortfolioMarginValues object.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Margin;

namespace BRIRETO.Api.Balances
{
    public interface IBalance
    {
        ICurrency Currency { get; }
        string Spec { get; }
        IAccount Account { get; }
        IAllocationBlock AllocationBlock { get; }
        double RealizedPnL { get; }
        double OpenPnL { get; }
        double SettlePnL { get; }
        double HypoPnL { get; }
        double NetLiquidatingValue { get; }
        double NetLiq { get; }
        double Cash { get; }
        double MaintenanceMargin { get; }
        double InitialMargin { get; }
        IPortfolioMarginValues PortfolioMargin { get; }
        double FutPnL { get; }
        double OptPnL { get; }
        double LongCallOptionsValue { get; }
        double LongPutOptionsValue { get; }
        double ShortCallOptionsValue { get; }
        double ShortPutOptionsValue { get; }
        /// <summary>
        /// BeginningNetLiq is the only nullable figure here, so it can be absent rather than zero.
        /// </summary>
        double? BeginningNetLiq { get; }
        double CostBasis { get; }
    }
}

using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Formatters;
using BRIRETO.Clients.WinForms.Views.Positions;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    /// <summary>Columns of an average (per account and contract) position row.</summary>
    public class AvgPositionView : BasePositionView
    {
        public AvgPositionView() : this(Singleton<PositionWrapperNetColorer>.Instance) { }

        protected AvgPositionView(ThisColumn<IPositionWrapper> defaultColumn, params IColumn<IPositionWrapper>[] extra)
            : base(defaultColumn,
                new Column<string>("Account", pw => pw.Account.DisplayName),
                new ContractColumn(),
                new KiloIntColumn("Net Pos", pw => pw.Net.Volume),
                new PriceColumn("Avg Price", pw => pw.Net.Price),
                new KiloIntColumn("Long", pw => pw.Long.Volume),
                new PriceColumn("Long Price", pw => pw.Long.Price, false),
                new KiloIntColumn("Short", pw => pw.Short.Volume),
                new PriceColumn("Short Price", pw => pw.Short.Price, false),
                new KiloIntColumn("Prev Pos", pw => pw.Prev.Volume),
                new PriceColumn("Market Price", pw => pw.MarketPrice),
                new MoneyColumn("OTE", pw => pw.OTE),
                new MoneyColumn("Realized P/L", pw => pw.NetGain),
                new MoneyColumn("P/L", pw => pw.Gain),
                new MoneyColumn("Settle P/L", pw => pw.SettlePnL),
                new MoneyColumn("Hypo P/L", pw => pw.HypoPnL),
                new MoneyColumn("Market Value", pw => pw.MarketValue),
                new MoneyColumn("Cost Basis", pw => pw.CostBasis),
                new CurrencyColumn("OTE (Ccy)", pw => pw.CurrencyOTE),
                new CurrencyColumn("P/L (Ccy)", pw => pw.CurrencyGain),
                new MoneyColumn("Initial Margin", pw => pw.InitialMargin),
                new MoneyColumn("Maintenance Margin", pw => pw.MaintenanceMargin),
                new MoneyColumn("Commissions", pw => pw.OpenCommissions + pw.RealizedCommissions),
                new Column<PositionTime>("Time", new ColumnStyle<PositionTime>(Singleton<PositionTimeFormatter>.Instance), pw => pw.Time))
        {
            AddColumns(extra);
        }
    }

    /// <summary>Columns of a detailed (per fill) position row: the average columns and the opening fill.</summary>
    public class DetailedPositionView : AvgPositionView
    {
        public DetailedPositionView()
            : base(Singleton<PositionWrapperNetColorer>.Instance,
                new PriceColumn("Fill Price", pw => IsFillAvailable(pw) ? pw.Fills[0].Price : double.NaN),
                new Column<System.DateTime>("Fill Time", pw => IsFillAvailable(pw) ? pw.Fills[0].SourceFill.Timestamp.ToLocalTime() : pw.Date))
        { }
    }
}

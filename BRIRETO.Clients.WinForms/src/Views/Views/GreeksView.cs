using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.WinForms.Classes.Columns;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    /// <summary>Columns of an option's greeks; a value shows only when its field is valid.</summary>
    public class GreeksView : BRIRETO.WinForms.ExtList.Views.ExtView<IGreeks>
    {
        public GreeksView()
            : base(ThisColumn,
                   Greek("Theo", GreekFields.TheoreticalPrice, g => g.TheoreticalPrice, null),
                   Greek("MIV", GreekFields.ImpliedVolatility, g => g.MarketImpliedVolatility, "0.00"),
                   Greek("Interpolated MIV", GreekFields.MarketInterpolatedVolatility, g => g.MarketInterpolatedVolatility, "0.00"),
                   Greek("BidIV", GreekFields.ImpliedVolatility, g => g.BidImpliedVolatility, "0.00"),
                   Greek("Interpolated BidIV", GreekFields.MarketInterpolatedVolatility, g => g.BidInterpolatedVolatility, "0.00"),
                   Greek("AskIV", GreekFields.ImpliedVolatility, g => g.AskImpliedVolatility, "0.00"),
                   Greek("Interpolated AskIV", GreekFields.MarketInterpolatedVolatility, g => g.AskInterpolatedVolatility, "0.00"),
                   Greek("Delta", GreekFields.Delta, g => g.Delta, "0.0000"),
                   Greek("Gamma", GreekFields.Gamma, g => g.Gamma, "0.0000"),
                   Greek("Vega", GreekFields.Vega, g => g.Vega, "0.0000"),
                   Greek("Theta", GreekFields.Theta, g => g.Theta, "0.0000"),
                   Greek("Rho", GreekFields.Rho, g => g.Rho, "0.0000"))
        {
        }

        static BRIRETO.WinForms.ExtList.Columns.Column<IGreeks, double> Greek(string title, GreekFields field,
            BRIRETO.Filtering.Fields.Field<IGreeks, double>.ReadCallback read, string format)
        {
            var builder = new ColumnBuilder<IGreeks, double>(title)
                .WithCondition(g => g != null && (g.Fields & field) != 0)
                .Read(read)
                .RightAligned();
            return (format == null ? builder : builder.Format(v => v.ToString(format))).Build();
        }
    }
}

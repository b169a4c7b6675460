/*
 * Defines the columns shown for strategies: ID, type, server state, total orders, and root order
 * ID, which is empty when there is no root order. Total orders counts the root as one more, so
 * three orders plus a root show 4.
 */
using System;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Clients.WinForms.Views.Strategy
{
    public class StrategyView : BRIRETO.WinForms.ExtList.Views.ExtView<BRIRETO.Api.Strategies.Strategy>
    {
        public StrategyView()
            : base(ThisColumn,
                new Column<int>("ID", od => od.ID.Value),
                new Column<string>("Type", od => od.Type),
                new Column<ServerStrategyState>("State", od => od.State),
                new Column<int>("Total orders", s => (s.Orders.Count + (s.RootOrder == null ? 0 : 1))),
                new Column<string>("Root ID", s => (s.RootOrder?.ID.ToString() ?? string.Empty)))
        {
        }
    }
}

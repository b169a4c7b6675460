/*
 * Builds a filterable DDE table of order fills. FillList gathers the fills of every order from the
 * client, reloads them after each login and passes each fill reported by OrderFilled to Changed.
 * FillsView defines the columns a cell can name. SmartFilter tells the filter which of those
 * columns a bare expression may refer to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.Filtering;

// ReSharper disable StringLiteralTypo

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	internal class TableFills : FilteredExtTable<IFill, FillList, FillsView>
    {
        public TableFills(string name, string filter) : base(name, filter, SmartFilter)
        {
        }

        private static ITalriTia Client => Global.Client;

        /// <summary>
        /// Yields "Symbol" when the expression names a contract, as typed or in upper case, and
        /// "OrderID" when it is a positive integer matching a known order; it always yields "Type"
        /// and "Active". For example, "15" with order 15 present yields OrderID, Type and Active.
        /// </summary>
        internal static IEnumerable<string> SmartFilter(string expression)
        {
            if ((Client.Contracts.Get(expression) != null) ||
                (Client.Contracts.Get(expression.ToUpper()) != null))
                yield return "Symbol";
            if (int.TryParse(expression, out int id) && (id > 0) &&
                (Client.Orders.Get(OrderID.Create(id)) != null))
            {
                yield return "OrderID";
            }
            yield return "Type";
            yield return "Active";
        }
	}

    public class FillsView : ExtView<IFill>
    {
        /// <summary>
        /// Each column reads one fill property, and its name is the identifier that cells and
        /// filters use to refer to it.
        /// </summary>
        public FillsView() : base(ThisColumn, new IColumn<IFill>[]
        {
            new Column<int>("ID", (Field<IFill, int>.ReadCallback)(f => f.ID.Value)),
            new Column<OrderID>("OrderID", (Field<IFill, OrderID>.ReadCallback)(fill => fill.Order.ID)),
            new Column<int>("Quantity", (Field<IFill, int>.ReadCallback)(f => f.Quantity)),
            new Column<double>("Price", (Field<IFill, double>.ReadCallback)(f => f.Price)),
            new Column<string>("Comments", (Field<IFill, string>.ReadCallback)(f => f.Comments)),
            new Column<DateTime>("Timestamp", (Field<IFill, DateTime>.ReadCallback)(f => f.Timestamp)),
            new Column<bool>("Active", (Field<IFill, bool>.ReadCallback)(f => f.IsActive)),
            new Column<double>("Commission", (Field<IFill, double>.ReadCallback)(f => f.Commission)),
            new Column<FillType>("Type", (Field<IFill, FillType>.ReadCallback)(f => f.Type)),
            new Column<IContract?>("Symbol", (Field<IFill, IContract?>.ReadCallback)(f => f.Contract)),
        })
        {
        }
    }

    internal class FillList : ExtList<IFill>
    {
        public FillList()
        {
            // Without a client, no handlers are attached and nothing is loaded; Dispose checks the
            // client again before detaching.
            if (Client == null) return;
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            Client.Orders.OrderFilled += Global_OnOrderFilled;
            Load(Fills);
        }

        private ITalriTia? Client => Global.Client;

        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __)
        {
            Reload();
        }

        /// <summary>
        /// Flattens the fills of all orders into one sequence.
        /// </summary>
        private IEnumerable<IFill> Fills => Client!.Orders.Get().SelectMany(order => order.Fills);

        public override void Dispose()
        {
            if (Client != null)
            {
                Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
                Client.Orders.OrderFilled -= Global_OnOrderFilled;
            }
            base.Dispose();
        }

        private void Global_OnOrderFilled(ITalriTia a, OrderFilledEventArgs e)
        {
            Changed(e.Fill);
        }
    }
}

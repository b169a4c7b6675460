/*
 * Builds one read-only history row for an order from a command, a fill or a state change. Each
 * constructor fills the common fields (time, ID, action, text, color) and keeps the source object
 * in Command or Fill where there is one. The static Style colors each row from its Color field.
 * CompareTo orders rows by time, then by action, then by ID.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Classes.Tools.ColumnStyles;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Styles;

namespace BRIRETO.Clients.WinForms.Views.Orders
{
    public class OrderDetail : IComparable<OrderDetail>
    {
        public readonly DateTime Timestamp;
        public readonly int ID;
        public readonly DetailAction Action;
        public readonly string Description;
        public readonly string Comments;
        public readonly System.Drawing.Color Color;
        public readonly ICommand Command;
        public readonly IFill Fill;

        public OrderDetail(IOrder order, ICommand cmd)
        {
            Timestamp = cmd.Timestamp;
            ID = cmd.ID.Value;
            Action = GetAction(cmd);
            // Rejected commands are red and Accepted ones black; every other command state is
            // gray.
            Color = cmd.State == CommandState.Rejected ? System.Drawing.Color.Red : cmd.State == CommandState.Accepted ? System.Drawing.Color.Black : System.Drawing.Color.Gray;
            Description = APITools.OrderCommandShort(order, cmd);
            Comments = APITools.CommandComment(cmd);
            Command = cmd;
        }

        /// <summary>
        /// Shared column style whose colorer reads each row's Color field.
        /// </summary>
        public static ColumnStyle<OrderDetail>   Style = new ColumnStyle<OrderDetail>(
            new FieldColorer<OrderDetail>(item => item.Color));

        DetailAction GetAction(ICommand cmd)
        {
            // Command types other than Create, Modify and Cancel fall through to Unknown.
            switch (cmd.Type)
            {
                case CommandType.Create: return DetailAction.Create;
                case CommandType.Modify: return DetailAction.Modify;
                case CommandType.Cancel: return DetailAction.Cancel;
            }

            return DetailAction.Unknown;
        }

        public OrderDetail(IOrder order, IFill fill)
        {
            Timestamp = fill.Timestamp;
            ID = fill.ID.Value;
            Action = DetailAction.Fill;

            // The fill's own contract formats the price when it has one; otherwise the order's
            // contract does.
            var pis = fill.Contract ?? order.Contract;
            Description = fill.Quantity + "@" + pis.PriceToString(fill.Price);
            if (fill.Type != FillType.Regular)
                Description = ((fill.Type == FillType.CompoundLegBuy) ^ ! order.IsBuySide ? "+" : "-") + Description;

            string s = "";
            // The symbol is prefixed only when the fill names a contract whose ID differs from the
            // order's.
            if (fill.Contract != null && fill.Contract.ID != order.Contract.ID)
                s = s + fill.Contract.Symbol + " ";

            s += fill.IsActive ? "" : "Cancelled:".Localize();
            if (fill.Comments != string.Empty)
                s += fill.Comments;

            Comments = s;
            Color = fill.IsActive ? System.Drawing.Color.Black : System.Drawing.Color.Gray;
            Fill = fill;
        }

        /// <summary>
        /// State rows set neither Command nor Fill, so both stay null.
        /// </summary>
        public OrderDetail(IOrder order, IOrderState orderState)
        {
            Timestamp = orderState.Timestamp;
            ID = orderState.ID.Value;
            Action = DetailAction.State;
            Description = orderState.OrderState.ToString();
            Comments = orderState.Comments;
            Color = System.Drawing.Color.Black;
        }

        public int CompareTo(OrderDetail other)
        {
            // Rows with equal ticks are ordered by the DetailAction enum order, and then by ID as
            // the last tie-break.
            int result = Comparer<long>.Default.Compare(Timestamp.Ticks, other.Timestamp.Ticks);

            if (result == 0)
                result = Comparer<DetailAction>.Default.Compare(Action, other.Action);

            if (result == 0)
                result = Comparer<int>.Default.Compare(ID, other.ID);

            return result;
        }
    }
}

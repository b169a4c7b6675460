using System;
using System.Linq;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Panels.Dom
{
    /// <summary>
    /// Places a breakout bracket from the DOM: a buy and a sell entry around the clicked price, each
    /// sending a profit target and a stop loss once it fills.
    /// </summary>
    public class XXXBracketStrategy
    {
        public void Execute(XXXBracket bracket)
        {
            var end = bracket.CancelRelatedTime == System.Windows.Forms.DateTimePicker.MaximumDateTime
                ? null
                : TimePicker.ConvertRelatedToRealTime(bracket.CancelRelatedTime);

            var orders = new[] { OrderSide.Buy, OrderSide.Sell }.Select(side =>
            {
                var main = CreateDraft(bracket, side, bracket.Type, bracket.GetMainPrice(side), end);
                if (bracket.Type == OrderType.StopLimit)
                    main.Price2 = main.Price + (side.IsBuySide() ? 1 : -1) * bracket.StopLimitFactor;
                var exit = side.IsBuySide() ? OrderSide.Sell : OrderSide.Buy;
                var target = CreateDraft(bracket, exit, OrderType.Limit, bracket.GetLegPrice(side, OrderType.Limit), end);
                var stop = CreateDraft(bracket, exit, OrderType.Stop, bracket.GetLegPrice(side, OrderType.Stop), end);
                return new[] { main, target, stop };
            }).ToList();

            if (!Hub.Orders.ConfirmOrders("Breakout Bracket", orders.SelectMany(o => o).Cast<UIOrderDraft>().ToArray()))
                return;

            foreach (var o in orders)
                Hub.Orders.SendLinkedOrders(o[0], OSOGroupingMethod.SingleOCO, new[] { o[1], o[2] });
        }

        private static UINewOrderDraft CreateDraft(XXXBracket bracket, OrderSide side, OrderType type, double price, DateTime? end)
        {
            var draft = new UINewOrderDraft
            {
                Contract = bracket.Contract,
                Side = side,
                Quantity = bracket.Qty,
                Type = type,
                Price = price,
                End = end,
                Comments = "Breakout Bracket",
            };
            Hub.Orders.SetAccount(draft, bracket.Account);
            return draft;
        }
    }
}

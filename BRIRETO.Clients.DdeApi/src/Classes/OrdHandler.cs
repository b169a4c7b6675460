/*
 * Lets a spreadsheet link place, change, cancel or look up one futures order, and reports that
 * order's fields back as read-only properties. The request text arrives in value.Params: Params[0]
 * names the action and Params[1] holds underscore-separated fields that Mutate or Modify parse
 * into an order draft before it is sent through Orders. The handler is tied to an order through
 * Def.Core, which starts empty for a new request. Place fills Def.Core with the order it sends;
 * Modify, Cancel and Open fill it by looking the order up by ID. Every reporting property reads
 * through Order, so they need that order to be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using LanguageExt;
using BRIRETO.Api.Values;

namespace BRIRETO.Clients.DdeApi.Classes
{
    [Constant(false)]
    public class OrdHandler : DdeHandler
    {
        internal OrdHandler(AdvisedValue value, Definition def)
            : base(value, def)
        {
        }

        /// <summary>
        /// The handler reports data only once an order is bound to Def.Core.
        /// </summary>
        public override bool Valid => Order != null;

        /// <summary>
        /// A request counts as new only when the action word is exactly "PLACE".
        /// </summary>
        public override bool IsReq => value.Params[0] == "PLACE";

        private IOrder Order => Core as IOrder;

        private ITalriTia Client => Def.Api.Client;

        private IOrdersApi Orders => Client.Orders;

        [Constant(true)]
        public string Symbol => Order.Contract.Symbol;

        [Constant(true)]
        public string SecType => "FUT";

        [Constant(true)]
        public string Expiry => (((DateTime.Now.Year / 10) * 1000) + Order.Contract.ExpirationMonth).ToString();

        [Constant(true)]
        public string Strike => string.Empty;

        [Constant(true)]
        public string Right => string.Empty;

        [Constant(true)]
        public string Exchange => Order.Contract.Exchange.Name;

        [Constant(true)]
        public string Currency => Order.Contract.Currency.Name;

        [Constant(true)]
        public OrderSide Side => Order.Side;

        public int Size => Order.Quantity;

        public OrderType OrderType => Order.Type;

        public double LimitPrice
        {
            get
            {
                // Only limit and stop-limit orders carry a limit price in Price; all other types
                // report 0.
                if (Order.Type == OrderType.Limit || Order.Type == OrderType.StopLimit)
                {
                    return Order.Price.GetValueOrDefault();
                }

                return 0;
            }
        }

        public double AuxPrice
        {
            get
            {
                // A stop-limit order keeps its second price in Price2, while a plain stop order
                // keeps its only price in Price. This matches how Mutate and Modify fill these
                // fields.
                if (Order.Type == OrderType.StopLimit)
                {
                    return Order.Price2.GetValueOrDefault();
                }

                if (Order.Type == OrderType.Stop)
                {
                    return Order.Price.GetValueOrDefault();
                }

                return 0;
            }
        }

        public OrderState Status => Order.CurrentState;

        public int Filled => Order.Fills.TotalQuantity;

        /// <summary>
        /// Ordered minus filled, so 5 ordered with 2 filled reports 3.
        /// </summary>
        public int Remaining => Order.Quantity - Order.Fills.TotalQuantity;

        public double Price => Order.Fills.AvgPrice;

        /// <summary>
        /// With no fills this returns 0, so Last() never runs on an empty fill list.
        /// </summary>
        public double LastFillPrice => Order.Fills.TotalQuantity > 0 ? Order.Fills.Last().Price : 0;

        public string ParentID => string.Empty;

        [Constant(false)]
        public void Place()
        {
            if (Order == null)
            {
                // placing
                var draft = new UINewOrderDraft();
                Mutate(draft);
                // Tags the new order with the link's name.
                draft.Comments = "DDE:" + value.Name;
                Def.Core = Orders.SendOrder(draft.ToApiUnsafe());

            }
            else
            {
                // modifying
                var draft = new UIModifyOrderDraft(Client, Order);
                Mutate(draft);
                // Sends a change only when some field differs, so repeating the same request sends
                // nothing.
                if (Order.Side != draft.Side || Order.Quantity != draft.Quantity || Order.Account.ID != draft.AccountID
                    || Order.Contract.ID != draft.ContractID || Order.Type != draft.Type || Order.Price != draft.Price ||
                    Order.Price2 != draft.Price2)
                {
                    Orders.ModifyOrder(draft.ToApiUnsafe());
                }
            }
        }

        private void Mutate(UIOrderDraft draft)
        {
            // Field layout: 0 side, 1 quantity, 2 and 4 the contract lookup keys, 3 security type,
            // 6 order type, 7 limit price, 8 stop or second price. The time-in-force index follows
            // the prices.
            var prms = value.Params[1].Split('_');

            if (Order == null)
            {
                // Side matching ignores case, while order type and time-in-force must match
                // exactly.
                draft.Side = (OrderSide)Enum.Parse(typeof(OrderSide), prms[0], true);
                BRIRETO.Clients.WinForms.Classes.Hub.Orders.SetAccount(draft);
                draft.Contract = Def.Api.RawFindContract(prms[2], prms[4]);
            }
            draft.Quantity = int.Parse(prms[1]);
            if (prms[3] != "FUT")
            {
                throw new Exception("TORLAFEN supports only FUT");
            }

            draft.Type = MapOrderType(prms[6]);
            // Time-in-force sits at index 8 for MKT, 9 for LMT or STP, and 10 for STPLMT.
            var i = 8;
            if (draft.Type == OrderType.Limit)
            {
                draft.Price = double.Parse(prms[7], Manager.DDECulture);
                i++;
            }
            else if (draft.Type == OrderType.StopLimit)
            {
                draft.Price = double.Parse(prms[7], Manager.DDECulture);
                draft.Price2 = double.Parse(prms[8], Manager.DDECulture);
                i += 2;
            }
            else if (draft.Type == OrderType.Stop)
            {
                draft.Price = double.Parse(prms[8], Manager.DDECulture);
                i++;
            }
            draft.Flags = MapTimeInForce(prms[i]);
        }

        [Constant(false)]
        public void Modify()
        {
            if (Order == null)
            {
                Def.Core = Def.Api.FindOrder(ID);
            }
            if (Order == null)
            {
                throw new Exception("Unknown original order");
            }
            var draft = new UIModifyOrderDraft(Client, Order);
            // Modify's layout: 0 quantity, 1 order type, 2 limit price, 3 stop or second price, 4
            // time-in-force. Side, account and contract come from the existing order.
            var prms = value.Params[1].Split('_');
            draft.Quantity = int.Parse(prms[0]);
            draft.Type = MapOrderType(prms[1]);
            if (draft.Type == OrderType.Limit || draft.Type == OrderType.StopLimit)
            {
                draft.Price = double.Parse(prms[2], Manager.DDECulture);
            }
            if (draft.Type == OrderType.StopLimit)
            {
                draft.Price2 = double.Parse(prms[3], Manager.DDECulture);
            }
            if (draft.Type == OrderType.Stop)
            {
                draft.Price = double.Parse(prms[3], Manager.DDECulture);
            }
            draft.Flags = MapTimeInForce(prms[4]);

            Orders.ModifyOrder(draft.ToApiUnsafe());
        }

        private OrderFlags MapTimeInForce(string tif)
        {
            // EMPTY and DAY both map to no flags; any other unknown text throws.
            if (tif == "EMPTY")
                return OrderFlags.None;
            if (tif == "DAY")
                return OrderFlags.None;
            if (tif == "GTC")
                return OrderFlags.GTC;
            if (tif == "IOC")
                return OrderFlags.IOC;
            throw new Exception("Unsupported Time In Force: " + tif);
        }

        private OrderType MapOrderType(string value)
        {
            if (value == "LMT") return OrderType.Limit;
            if (value == "MKT") return OrderType.Market;
            if (value == "STP") return OrderType.Stop;
            if (value == "STPLMT") return OrderType.StopLimit;
            throw new Exception("Unsupported Order Type: " + value);
        }

        public void Cancel()
        {
            if (Order == null)
            {
                Def.Core = Def.Api.FindOrder(ID);
            }
            // Does nothing when no order is found or the order has already reached a final state.
            if (Order != null && !Order.IsFinalState)
            {
                Orders.CancelOrder(Order.ID);
            }
        }

        /// <summary>
        /// Binds the handler to an open order with this ID and never sends anything. It does
        /// nothing when an order is already bound.
        /// </summary>
        public void Open()
        {
            if (Order != null) return;

            if (Order == null)
            {
                Def.Core = Def.Api.FindOpenOrder(ID);
            }
        }
    }
}

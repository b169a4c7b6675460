/*
 * Exposes one order fill as broker-style fields. Each property reads the current Core on every
 * access, treating it as a fill, and reaches contract data through the fill's order.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Clients.DdeApi.Classes
{
    [Constant(true)]
    public class ExecHandler : DdeHandler
    {
        internal ExecHandler(AdvisedValue value, Definition def) : base(value, def) { }

        /// <summary>
        /// Reports valid only when Core is a fill; for anything else the cast yields null.
        /// </summary>
        public override Boolean Valid => Fill != null;
        private IFill Fill => Core as IFill;
        private IContract _this => Fill.Order.Contract;

        public String Symbol => _this.BaseSymbol;
        public String SecType => "FUT";
        /// <summary>
        /// Integer division drops the year's last digit, so the result is the current decade times
        /// 1000 plus ExpirationMonth, read from the local clock on each access.
        /// </summary>
        public String Expiry => ((DateTime.Now.Year / 10 * 1000 + _this.ExpirationMonth)).ToString();
        public String Strike => String.Empty;
        public String Right => String.Empty;
        public String Exchange => _this.Exchange.Name;
        public String Currency => _this.Currency.Name;
        /// <summary>
        /// The order's comments text is published as OrderID, while the order's numeric ID is
        /// published as PermID.
        /// </summary>
        public String OrderID => Fill.Order.Comments;
        public FillID ExecID => Fill.ID;
        public DateTime Time => Fill.Timestamp;
        public String AcctNumber => Fill.Order.Account.Spec;
        public String eExchange => Fill.Order.Contract.Exchange.Name;
        public OrderSide Side => Fill.Order.Side;
        public int Shares => Fill.Quantity;
        public double Price => Fill.Price;
        public int PermID => Fill.Order.ID.Value;
    }
}

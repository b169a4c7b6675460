using System;
using System.Linq;
using System.Text;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.DdeApi;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.WinForms.Views.Views;
using Xunit;

namespace BRIRETO.Tests.Plugins
{
    [Collection("Plug-ins")]
    public class DdeApiTests
    {
        /// <summary>A spreadsheet's side of a DDE link (=service|topic!item) through the DDEML calls.</summary>
        private sealed class Link
        {
            private readonly DDECallBackDelegate _callback = (type, format, conv, topic, item, data, d1, d2) => new IntPtr(DDE.DDE_FACK);
            private readonly IntPtr _conversation, _item;
            private uint _instance;

            public Link(string service, string topic, string item)
            {
                DDE.DdeInitialize(ref _instance, _callback, 0, 0);
                _conversation = DDE.DdeConnect(_instance, DDE.DdeCreateStringHandle(_instance, service, DDE.CP_WINANSI),
                    DDE.DdeCreateStringHandle(_instance, topic, DDE.CP_WINANSI), IntPtr.Zero);
                _item = DDE.DdeCreateStringHandle(_instance, item, DDE.CP_WINANSI);
                uint result = 0;
                Assert.NotEqual(IntPtr.Zero, DDE.DdeClientTransaction(IntPtr.Zero, 0, _conversation, _item, DDE.CF_TEXT, DDE.XTYP_ADVSTART, 1000, ref result));
            }

            public string Request()
            {
                uint result = 0;
                var data = DDE.DdeClientTransaction(IntPtr.Zero, 0, _conversation, _item, DDE.CF_TEXT, DDE.XTYP_REQUEST, 1000, ref result);
                var bytes = new byte[DDE.DdeGetData(data, null, 0, 0)];
                DDE.DdeGetData(data, bytes, (uint)bytes.Length, 0);
                return Encoding.ASCII.GetString(bytes);
            }
        }

        private readonly TraderSession _session;

        public DdeApiTests(TraderSession session) => _session = session;

        [Fact]
        public void AQuoteTopicIsAnsweredFromTheLivePriceAndASendCommandPlacesTheOrder() => TraderSession.Run(() =>
        {
            var contract = _session.ES;
            _session.Dde.Enabled = true; // Allow DDE: the service is the logged-in user's name

            var bid = new Link("trader", "quote", contract.Symbol + "?Bid");
            var column = new BaseQuotesView()["Bid"];
            _session.Pump(() => contract.CurrentPrice != null && bid.Request() == Manager.CultureConvert(column.GetString(contract)));
            Assert.Equal(contract.CurrentPrice.BidPrice, double.Parse(bid.Request(), Manager.DDECulture));

            var send = new Link("trader", "send", "Buy_2_" + contract.Symbol + "_Market");
            var order = _session.Client.Orders.Get(OrderID.Create(int.Parse(send.Request())));
            Assert.Equal(OrderSide.Buy, order.Side);
            Assert.Equal(2, order.Quantity);
            Assert.Equal(contract, order.Contract);
            _session.Pump(() => order.CurrentState == OrderState.Filled);
            _session.Dde.Enabled = false;
        });

        [Fact]
        public void AnOrderLinkPlacesItsOrderAndThenReportsIt() => TraderSession.Run(() =>
        {
            var contract = _session.ES;
            _session.Dde.Enabled = true; // the IB-style topics are served under their own service name

            var place = new Link("edemo", "_ord", $"o1?PLACE?Buy_3_{contract.BaseSymbol}_FUT_{contract.ExpirationMonth}_CME_MKT_0_DAY");
            Assert.Equal("OK", place.Request());
            var order = _session.Client.Orders.Get().Single(o => o.Comments == "DDE:o1");
            Assert.Equal("3", new Link("edemo", "_ord", "o1?Size").Request());
            Assert.Equal("Buy", new Link("edemo", "_ord", "o1?Side").Request());
            Assert.Equal("OK", place.Request()); // the same request again changes nothing and sends no second order
            _session.Pump(() => order.CurrentState == OrderState.Filled);
            Assert.Single(_session.Client.Orders.Get(), o => o.Comments == "DDE:o1");
            _session.Dde.Enabled = false;
        });
    }
}

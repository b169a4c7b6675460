using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.AutoX.TS;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Clients.AutoX.Panels.QueuedMessages
{
    public class TSMessageExtView : ExtView<TSMessage>
    {
        private class SendAsMKTColumn : Column<bool>
        {
            public SendAsMKTColumn()
                : base("Send As MKT", m => m.SendAsMarket) { }



            public override string GetString(TSMessage item)
            {
                if (!item.SendAsMarket) return string.Empty;
                return "Y";
            }
        }
    }
}

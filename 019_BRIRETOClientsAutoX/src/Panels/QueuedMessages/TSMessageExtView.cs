using BRIRETO.Api.Contracts;
using BRIRETO.Api.Messages;
using BRIRETO.Api.Orders;
using BRIRETO.WinForms.ExtList.Views.ColumnViews;
using BRIRETO.WinForms.ExtList.Views.ColumnViews.EditViews;
using BRIRETO.Clients.AutoX.TS;
using BRIRETO.Filtering.Snippets.Operators;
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

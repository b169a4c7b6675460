using BRIRETO.Api.Values.Orders;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    /// <summary>How the orders an OSO order sends are grouped (OCO pair, linked, immediate...).</summary>
    public class OrderGroupingMethodCombo : EnumExtCombo<OSOGroupingMethod>
    {
        public OrderGroupingMethodCombo()
            : base(Singleton<CamelFormatter<OSOGroupingMethod>>.Instance)
        {
        }
    }
}

/*
 * An enum combo of order sides reloaded from an asset policy, which also supplies the formatter
 * for the side names; the earlier selection is set again after the load.
 */
using BRIRETO.Api.Values.Orders;
using static BRIRETO.Clients.WinForms.Classes.AssetClassConditions;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class OrderSideCombo : EnumExtCombo<OrderSide>
    {
        public void UpdateAssetClass(IAssetPolicy assetPolicy)
        {
            var oldValue = SelectedValue;
            Load(assetPolicy.OrderSides, assetPolicy.OrderSideFormatter);
            SelectedValue = oldValue;
        }
    }
}

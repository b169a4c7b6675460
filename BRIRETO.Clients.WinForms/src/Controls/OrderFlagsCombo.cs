/*
 * An enum combo of order flags that is reloaded from an asset policy, with either all its flags or
 * only those allowed for one order type. The selection made before a reload is set again
 * afterwards. The nested formatter shows None as the localized word DAY and formats other flags as
 * the base enum formatter does.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.AssetClassConditions;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class OrderFlagsCombo : EnumExtCombo<OrderFlags>
    {
        public OrderFlagsCombo()
            : base(new None2DayFormatter())
        {
        }

        public void UpdateAssetClass(IContract contract)
        {
            UpdateAssetClass(AssetClassConditions.GetPolicy(contract));
        }

        public void UpdateAssetClass(IContract contract, OrderType orderType)
        {
            UpdateAssetClass(AssetClassConditions.GetPolicy(contract), orderType);
        }

        public void UpdateAssetClass(IAssetPolicy assetPolicy)
        {
            // The selection is saved before Reload replaces the items and then applied again.
            var oldValue = SelectedValue;
            Reload(assetPolicy.AllOrderFlags);
            SelectedValue = oldValue;
        }

        public void UpdateAssetClass(IAssetPolicy assetPolicy, OrderType orderType)
        {
            var oldValue = SelectedValue;
            // The allowed flags for the given order type come from the policy's OrderTypeFlags
            // map.
            Reload(assetPolicy.OrderTypeFlags[orderType]);
            SelectedValue = oldValue;
        }

        internal class None2DayFormatter : EnumFormatter<OrderFlags>
        {
            public override string Format(OrderFlags item)
            {
                if (item == OrderFlags.None)
                    return Resources.Localize("DAY");
                return base.Format(item);
            }
        }
    }
}

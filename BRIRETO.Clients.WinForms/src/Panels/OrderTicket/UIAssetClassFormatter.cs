/*
 * Formats an asset policy type normally when its asset class flag is among the entitled classes,
 * and otherwise as its localized name followed by a localized "N/A".
 */
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    class UIAssetClassFormatter : EnumFormatter<AssetPolicyType>
    {
        public override string Format(AssetPolicyType item)
        {
            return AssetClassConditions.GetEntitledAssetClasses().HasFlag(AssetClassConditions.GetPolicy(item).AssetClass) ?
                base.Format(item) : item.Localize() + " " + "N/A".Localize();
        }
    }
}

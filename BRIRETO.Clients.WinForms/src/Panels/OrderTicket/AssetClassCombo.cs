/*
 * An asset class combo built from an empty item array, with names formatted by
 * UIAssetClassFormatter.
 */
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    public class AssetClassCombo : EnumExtCombo<AssetPolicyType>
    {
        public AssetClassCombo() : base(new AssetPolicyType[0], new UIAssetClassFormatter()) { }
    }
}

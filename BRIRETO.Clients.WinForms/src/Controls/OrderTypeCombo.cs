/*
 * A combo of order types that starts with every OrderType value except Trigger and bkTrailingStop.
 * UpdateAssetClass replaces the list with the keys of the policy's OrderTypeFlags minus an
 * exclusion list, and keeps the previous selection. The exclusion list is remembered between
 * calls.
 */
using System;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.AssetClassConditions;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class OrderTypeCombo : EnumExtCombo<OrderType>
    {
        /// <summary>
        /// Starts empty, is replaced by the params overloads and is used by every later reload. For
        /// example, after UpdateAssetClass(policy, OrderType.Trigger), a later
        /// UpdateAssetClass(policy) still leaves Trigger out.
        /// </summary>
        private OrderType[] _excludeItems = new OrderType[0];

        public OrderTypeCombo()
            : base(
                GFEnum<OrderType>.GetValues().Except(new[]
                {
                    OrderType.Trigger, OrderType.bkTrailingStop,
                }), 
                new EnumFormatter<OrderType>())
        {
        }

        public void UpdateAssetClass(IContract contract, params OrderType[] excludeItems)
        {
            UpdateAssetClass(AssetClassConditions.GetPolicy(contract), excludeItems);
        }

        public void UpdateAssetClass(IAssetPolicy assetPolicy, params OrderType[] excludeItems)
        {
            // Calling with no extra arguments passes an empty array and clears the exclusions;
            // only an explicit null throws.
            this._excludeItems = excludeItems ?? throw new ArgumentNullException(nameof(excludeItems));
            UpdateAssetClass(assetPolicy);
        }

        public void UpdateAssetClass(IContract contract)
        {
            UpdateAssetClass(AssetClassConditions.GetPolicy(contract));
        }

        public void UpdateAssetClass(IAssetPolicy assetPolicy)
        {
            var oldValue = SelectedValue;
            Reload(assetPolicy.OrderTypeFlags.Keys.Except(_excludeItems));
            SelectedValue = oldValue;
        }
    }
}

/*
 * OrderDefaults holds the default order per asset class (DefaultOrderDialog) and makes new
 * drafts from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Drafts;

namespace BRIRETO.Clients.WinForms.Classes.Global
{
    [XmlSerializable]
    public class OrderDefault
    {
        [XmlAttribute] public AssetPolicyType UIAssetClass;
        [XmlAttribute] public string Symbol = string.Empty;
        [XmlAttribute] public OrderSide Side = OrderSide.Buy;
        [XmlAttribute] public int Qty = 1;
        [XmlAttribute] public OrderType Type = OrderType.Limit;
        [XmlAttribute] public OrderFlags Flag;
    }

    [XmlSerializable]
    public class OrderDefaults
    {
        [XmlSerializable]
        public List<OrderDefault> Items = new List<OrderDefault>();

        public OrderDefault this[AssetPolicyType assetClass] => Items.Find(od => od.UIAssetClass == assetClass);

        public void Add(OrderDefault orderDefault) => Items.Add(orderDefault);

        /// <summary>Removes the entry of the same asset class.</summary>
        public void Remove(OrderDefault orderDefault) => Items.RemoveAll(od => od.UIAssetClass == orderDefault.UIAssetClass);

        public void ForEach(Action<OrderDefault> action) => Items.ToList().ForEach(action);

        /// <summary>A new draft from the asset class's default order, for the contract or else the default symbol.</summary>
        public UINewOrderDraft CreateDraft(AssetPolicyType assetClass, IContract contract = null)
        {
            var orderDefault = this[assetClass];
            if (orderDefault == null)
                return new UINewOrderDraft { Contract = contract, Quantity = Global.DefaultQuantity, Type = OrderType.Limit };

            if (contract == null && !string.IsNullOrEmpty(orderDefault.Symbol))
                contract = Global.Client?.Contracts.Get(orderDefault.Symbol);
            return new UINewOrderDraft
            {
                Contract = contract,
                Side = orderDefault.Side,
                Quantity = Global.GlobalConfig.Favorites.GetDefaultQty(contract, orderDefault.Qty),
                Type = orderDefault.Type,
                Flags = orderDefault.Flag,
            };
        }
    }
}

/*
 * Saved order tickets: a template is a named set of serialized drafts for one asset class (one
 * order, an OCO pair, an OSO chain) with the related-order time window; TemplateList keeps the
 * templates of one ticket kind in GlobalConfig. OrderDefaults holds the default order per asset
 * class (DefaultOrderDialog) and makes new drafts from it.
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
    public class MultiAssetTemplate
    {
        [XmlAttribute] public string Name;
        [XmlAttribute] public AssetPolicyType UIAssetClass;
        public DateTime RelatedOrderStartTime;
        public DateTime RelatedOrderEndTime;
        public OrderDraftSerializable[] OrderSpecs = new OrderDraftSerializable[0];

        [XmlIgnore]
        public int OrdersCount => OrderSpecs.Length;

        public UINewOrderDraft[] CreateDrafts() => OrderSpecs.Select(spec => spec.CreateDraft()).ToArray();

        public override string ToString() => Name;
    }

    [XmlSerializable]
    public class OrderTemplate : MultiAssetTemplate
    {
        public UINewOrderDraft CreateDraft() => OrderSpecs[0].CreateDraft();
    }

    [XmlSerializable]
    public class OCOOrderTemplate : MultiAssetTemplate
    {
    }

    [XmlSerializable]
    public class OSOOrderTemplate : MultiAssetTemplate
    {
        /// <summary>The OSO's follow-up orders are sent as an OCO group.</summary>
        [XmlAttribute] public bool Linked;
    }

    [XmlSerializable]
    public class TemplateList<T> where T : MultiAssetTemplate, new()
    {
        [XmlSerializable]
        public List<T> List = new List<T>();

        public T GetTemplate(string name) => List.Find(t => t.Name == name);

        public T GetTemplate(string name, AssetPolicyType assetClass) =>
            List.Find(t => t.Name == name && t.UIAssetClass == assetClass);

        /// <summary>Adds the template, or overwrites the one of the same name and asset class.</summary>
        public T SetTemplate(string name, OrderDraftSerializable[] orderSpecs, AssetPolicyType assetClass,
            DateTime relatedOrderStartTime = default, DateTime relatedOrderEndTime = default)
        {
            var template = GetTemplate(name, assetClass);
            if (template == null)
                List.Add(template = new T { Name = name, UIAssetClass = assetClass });
            template.OrderSpecs = orderSpecs;
            template.RelatedOrderStartTime = relatedOrderStartTime;
            template.RelatedOrderEndTime = relatedOrderEndTime;
            return template;
        }

        public void RemoveTemplate(string name) => List.RemoveAll(t => t.Name == name);

        public void RemoveTemplate(string name, AssetPolicyType assetClass) =>
            List.RemoveAll(t => t.Name == name && t.UIAssetClass == assetClass);
    }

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
                return new UINewOrderDraft { Contract = contract, Quantity = Global.DefaultQuantity };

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

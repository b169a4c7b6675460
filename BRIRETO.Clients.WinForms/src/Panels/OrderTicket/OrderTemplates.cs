using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.WinForms.Classes.Drafts;

namespace BRIRETO.Clients.WinForms.Classes.Global
{
    /// <summary>A named set of order drafts saved from a ticket for one asset class.</summary>
    [XmlSerializable]
    public class MultiAssetTemplate
    {
        [XmlSerializable]
        public string Name;

        [XmlSerializable]
        public AssetPolicyType UIAssetClass;

        [XmlSerializable]
        public OrderDraftSerializable[] OrderSpecs = new OrderDraftSerializable[0];

        [XmlSerializable]
        public DateTime RelatedOrderStartTime;

        [XmlSerializable]
        public DateTime RelatedOrderEndTime;

        public int OrdersCount => OrderSpecs?.Length ?? 0;

        public UINewOrderDraft CreateDraft() => OrderSpecs[0].CreateDraft();

        public UINewOrderDraft[] CreateDrafts() => OrderSpecs.Select(spec => spec.CreateDraft()).ToArray();

        public override string ToString() => Name;
    }

    [XmlSerializable]
    public class OrderTemplate : MultiAssetTemplate
    {
    }

    [XmlSerializable]
    public class OCOOrderTemplate : MultiAssetTemplate
    {
    }

    [XmlSerializable]
    public class OSOOrderTemplate : MultiAssetTemplate
    {
        /// <summary>The linked orders are an OCO pair.</summary>
        [XmlSerializable]
        public bool Linked;
    }

    /// <summary>The saved templates of one ticket kind; a name is unique within an asset class.</summary>
    [XmlSerializable]
    public class MultiAssetTemplates<T> where T : MultiAssetTemplate, new()
    {
        [XmlSerializable]
        public List<T> List = new List<T>();

        public T GetTemplate(string name, AssetPolicyType? assetClass = null) =>
            List.Find(t => t.Name == name && (assetClass == null || t.UIAssetClass == assetClass));

        public T SetTemplate(string name, OrderDraftSerializable[] orderSpecs, AssetPolicyType assetClass,
            DateTime relatedStart = default(DateTime), DateTime relatedEnd = default(DateTime))
        {
            var template = GetTemplate(name, assetClass);
            if (template == null)
                List.Add(template = new T { Name = name, UIAssetClass = assetClass });
            template.OrderSpecs = orderSpecs;
            template.RelatedOrderStartTime = relatedStart;
            template.RelatedOrderEndTime = relatedEnd;
            return template;
        }

        public void RemoveTemplate(string name, AssetPolicyType? assetClass = null) =>
            List.RemoveAll(t => t.Name == name && (assetClass == null || t.UIAssetClass == assetClass));
    }
}

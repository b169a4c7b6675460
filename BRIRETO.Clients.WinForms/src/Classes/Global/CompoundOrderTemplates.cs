/*
 * Defines named order templates whose fields are all XML attributes, plus a list container that
 * finds, adds and removes templates by name.
 */
namespace BRIRETO.Clients.WinForms.Classes.Global
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using BRIRETO.Api.Values.Orders;

    [XmlSerializable]
    public class CompoundOrderTemplate
    {
        [XmlAttribute]
        public string     Contract;
        [XmlAttribute]
        public double     Delta;
        [XmlAttribute]
        public bool       EndCancelMode;
        [XmlAttribute]
        public DateTime   EndDatetime;
        [XmlAttribute]
        public int        Flags;
        [XmlAttribute]
        public string     Name;
        [XmlAttribute]
        public double     Price;
        [XmlAttribute]
        public double     Price2;
        [XmlAttribute]
        public int        Qty;
        [XmlAttribute]
        public OrderSide  Side;
        [XmlAttribute]
        public bool       StartCancelMode;
        [XmlAttribute]
        public DateTime   StartDatetime;
        [XmlAttribute]
        public OrderType  Type;

        /// <summary>
        /// ToString yields Name.
        /// </summary>
        public override string ToString() => Name;
    }

    [XmlSerializable]
    public class CompoundOrderTemplates
    {
        [XmlSerializable]
        public List<CompoundOrderTemplate> List = new List<CompoundOrderTemplate>();

        public CompoundOrderTemplate GetTemplate(string name)
        {
            // Only the first template whose name matches exactly, with case-sensitive comparison,
            // is returned; if none matches, the result is null.
            return List.Find(ot => ot.Name == name);
        }

        public void Add(CompoundOrderTemplate t)
        {
            // Add does not check for an existing name, so duplicates are possible; GetTemplate
            // then returns the first of them.
            List.Add(t);
        }

        public void RemoveTemplate(string name)
        {
            // Every template with that name is removed, not only the first.
            List.RemoveAll(ot => ot.Name == name);
        }
    }
}

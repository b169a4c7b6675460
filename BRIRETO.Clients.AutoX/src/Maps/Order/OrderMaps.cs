/*
 * Defines named order mappings that translate a side-and-type pair into another, stored as
 * key/value pairs that can be serialized to XML. They can also be shown in a list view. A mapping
 * looks up the first pair whose key matches an incoming pair. It falls back to the incoming pair
 * when none matches. The view gives each mapping a Name column plus one column per side/type
 * combination, and a cell is blank where that combination is left unchanged.
 */
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

using BRIRETO.Domain.Common;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Api.Values.Orders;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.AutoX.Maps.Order
{
    /// <summary>
    /// Mappings sort by Name through CompareTo.
    /// </summary>
    [XmlSerializable]
    public class NamedOrderMapping : IComparable<NamedOrderMapping>
    {
        /// <summary>
        /// StandardMapping below carries this name and has no pairs, so its FindMap returns every
        /// input unchanged.
        /// </summary>
        internal const string Standard = "Standard";

        [XmlSerializable]
        public class Atom
        {
            public OrderSide Side;
            public OrderType Type;

            public Atom()
            {
            }

            public Atom(OrderSide side, OrderType type)
            {
                Side = side;
                Type = type;
            }

            /// <summary>
            /// Two atoms are equal when both Side and Type match, even if they are different
            /// instances, which is what FindMap relies on.
            /// </summary>
            public override bool Equals(object obj)
            {
                Atom other = obj as Atom;
                return other != null && other.Side == Side && other.Type == Type;
            }

            public override string ToString()
            {
                // Builds the same label text as the MapColumn headers, so a cell value reads like
                // a column title.
                return Tools.ExpandCamelCasing(Side.ToString()) + " " + Type.ToString();
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        [XmlSerializable]
        public class Pair
        {
            public Atom Key;
            public Atom Value;

            /// <summary>
            /// Gives the XML serializer a parameterless constructor; Key and Value stay null until
            /// assigned.
            /// </summary>
            public Pair() : this(null, null)
            {
            }

            public Pair(Atom key, Atom value)
            {
                Key = key;
                Value = value;
            }

            public override string ToString()
            {
                return Key.ToString() + " => " + Value.ToString();
            }
        }

        public string Name;
        /// <summary>
        /// Starts empty rather than null so FindMap and ToString work on a freshly built mapping.
        /// </summary>
        public List<Pair> Pairs = new List<Pair>();

        internal static NamedOrderMapping StandardMapping = new NamedOrderMapping(Standard);
        internal const string Ignore = "Ignore";

        public NamedOrderMapping()
        {
        }

        public NamedOrderMapping(string Name)
        {
            this.Name = Name;
        }

        /// <summary>
        /// Example: with the single pair Buy Limit =&gt; Buy Market, passing Buy Limit returns the
        /// Buy Market atom, while passing Sell Stop returns the very object passed in.
        /// </summary>
        public Atom FindMap(Atom orig)
        {
            Pair pair = Pairs.Find(a => a.Key.Equals(orig));

            if (pair == null)
            {
                return orig;
            }

            return pair.Value;
        }

        public override string ToString()
        {
            // Produces "Name: " for no pairs, and each pair adds its text followed by "; ",
            // including after the last.
            string str = Name + ": ";

            foreach (var p in Pairs)
            {
                str = str + p.ToString() + "; ";
            }
            return str;
        }

        public int CompareTo(NamedOrderMapping other)
        {
            return Name.CompareTo(other.Name);
        }
    }

    [XmlSerializable]
    public class OrderMapConfig
    {
        /// <summary>
        /// Returns the first mapping whose Name matches exactly, or null when none does.
        /// </summary>
        public NamedOrderMapping this[string Name]
            => List.Find(nom => nom.Name == Name);

        public List<NamedOrderMapping> List = new List<NamedOrderMapping>();
    }

    public class NamedOrderMappingExtList : ExtList<NamedOrderMapping>
    {
    }

    public class NamedOrderMappingExtView : ExtView<NamedOrderMapping>
    {
        private class MapColumn : Column<string>
        {
            public MapColumn(OrderSide side, OrderType type)
                : base(Tools.ExpandCamelCasing(side.ToString()) + " " + type.ToString(),
                      mapping => {
                          // A fresh atom per cell; FindMap returns this same atom when no pair
                          // matches.
                          var atom = new NamedOrderMapping.Atom(side, type);
                          var result = mapping.FindMap(atom);
                          // Blank when the mapping leaves the combination as it is, either through
                          // no pair or a pair mapping it to itself.
                          if (atom.Equals(result)) return string.Empty;
                          return result.ToString();
                      })
            { }
        }

        /// <summary>
        /// One column for each of the twelve combinations of four sides and three types, after the
        /// Name column.
        /// </summary>
        public NamedOrderMappingExtView() : base(ThisColumn, new IColumn<NamedOrderMapping>[] {
              new Column<string>("Name", nom => nom.Name),
              new MapColumn(OrderSide.Buy, OrderType.Limit),
              new MapColumn(OrderSide.Buy, OrderType.Market),
              new MapColumn(OrderSide.Buy, OrderType.Stop),
              new MapColumn(OrderSide.Sell, OrderType.Limit),
              new MapColumn(OrderSide.Sell, OrderType.Market),
              new MapColumn(OrderSide.Sell, OrderType.Stop),
              new MapColumn(OrderSide.SellShort, OrderType.Limit),
              new MapColumn(OrderSide.SellShort, OrderType.Market),
              new MapColumn(OrderSide.SellShort, OrderType.Stop),
              new MapColumn(OrderSide.BuyToCover, OrderType.Limit),
              new MapColumn(OrderSide.BuyToCover, OrderType.Market),
              new MapColumn(OrderSide.BuyToCover, OrderType.Stop),
        })
        { }
    }

    public class OrderMappingsExtListView : ExtListView<NamedOrderMapping, NamedOrderMappingExtList, NamedOrderMappingExtView>
    {
    }
}

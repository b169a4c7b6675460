/*
 * Keeps the user's favorite symbols and per-symbol default quantities, and writes them to XML by
 * hand through IXmlSerializable. Symbols are stored as strings and turned into contracts only when
 * the client already knows them. RequestFavorites asks the client to look up any symbol it does
 * not yet know. ReadXml expects the same two sections, in the same order, that WriteXml produces.
 */
namespace BRIRETO.Clients.WinForms.Classes.Global
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using BRIRETO.Api;
    using BRIRETO.Api.Contracts;
    using BRIRETO.Collections.Lists;

    [XmlSerializable]
    public class Favorites : IXmlSerializable
    {
        /// <summary>
        /// Default quantities are keyed by symbol; a symbol appears here whether or not it is a
        /// favorite.
        /// </summary>
        readonly SortedList<string, int> _defaultQuantities = new SortedList<string, int>();

        readonly OrderedList<string> _favoriteSymbols = new OrderedList<string>();
        ITalriTia Client => Global.Client;

        /// <summary>
        /// Only symbols with no cached contract are looked up, so calling this again does not
        /// repeat known ones.
        /// </summary>
        public void RequestFavorites()
        {
            foreach(var s in _favoriteSymbols)
                if(Client.Contracts.Get(s) == null)
                    Client.Contracts.Lookup.BySymbol(s);
        }

        public int GetDefaultQty(IContract contract, int defQty)
        {
            // A null contract skips the symbol lookup and returns the caller's default.
            if(contract == null)
                return defQty;

            return GetDefaultQty(contract.Symbol, defQty);
        }

        public int GetDefaultQty(string symbol, int defQty) => _defaultQuantities.Lookup(symbol).IfNone(defQty);

        public bool IsFavorite(string symbol) => _favoriteSymbols.Contains(symbol);

        public void SetFavorite(string symbol, bool isSet)
        {
            if(string.IsNullOrEmpty(symbol))
                return;

            // A negative index is taken as the bitwise complement of the insertion point, so
            // inserting at ~ind keeps the list ordered, and adding an existing symbol again
            // changes nothing.
            int ind = _favoriteSymbols.IndexOf(symbol);
            if(isSet && ind < 0)
                _favoriteSymbols.Insert(~ind, symbol);
            else if(!isSet && ind >= 0)
                _favoriteSymbols.RemoveAt(ind);
        }

        public void SetDefaultQty(string symbol, int defQty)
        {
            _defaultQuantities[symbol] = defQty;
        }

        public IEnumerable<IContract> GetContracts()
        {
            foreach(var s in _favoriteSymbols)
            {
                var contract = Client.Contracts.Get(s);
                if(contract != null)
                    yield return contract;
            }
        }

        /// <summary>
        /// Returns up to max favorites whose contracts are known, nearest to where text would sit
        /// in the list. Only resolved contracts count toward max.
        /// </summary>
        public IEnumerable<IContract> LookupContracts(string text, int max)
        {
            if(max <= 0)
                yield break;

            int count = 0;
            int ind = _favoriteSymbols.IndexOf(text);
            // A missing text is clamped to the last index. With an empty list this gives -1, and
            // GetNearest then yields nothing.
            if(ind < 0) // not found, ~ind for insertion point
                ind = Math.Min(~ind, _favoriteSymbols.Count - 1);

            foreach(string sym in GetNearest(ind, text))
            {
                var contract = Client.Contracts.Get(sym);
                if(contract != null)
                {
                    yield return contract;

                    if(++count == max)
                        break;
                }
            }
        }

        /// <summary>
        /// Walks down from ind and then up from ind+1, stopping each side at the first symbol that
        /// does not start with text; empty text matches every symbol. Example: with ES, ESM, NQ and
        /// text "ES" at index 0, this yields ES, then ESM, and stops at NQ.
        /// </summary>
        System.Collections.IEnumerable GetNearest(int ind, string text)
        {
            Func<string, bool> m = null;
            m = sym => sym.StartsWith(text) || string.IsNullOrEmpty(text);
            // from ind down to 0 while symbols match
            for(int i = ind; i >= 0 && m(_favoriteSymbols[i]); i--)
                yield return _favoriteSymbols[i];
            // from ind+1 up while symbols match
            for(int i = ind + 1; i < _favoriteSymbols.Count && m(_favoriteSymbols[i]); i++)
                yield return _favoriteSymbols[i];
        }

        #region IXmlSerializable Members
        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            // Only symbols are cleared before reading. Quantities already held are kept, and a
            // symbol already present keeps its old quantity.
            _favoriteSymbols.Clear();
            reader.ReadStartElement();

            // A self-closing section element is stepped over with Read, because ReadStartElement
            // would look for content that is not there.
            if(!reader.IsEmptyElement)
            {
                reader.ReadStartElement("FavoriteSymbols");

                do
                {
                    string symbol = reader.GetAttribute("symbol");
                    if(!string.IsNullOrEmpty(symbol))
                        _favoriteSymbols.Add(symbol);
                }
                while(reader.ReadToNextSibling("Item"));
                reader.ReadEndElement();
            }
            else
                reader.Read();

            if(!reader.IsEmptyElement)
            {
                reader.ReadStartElement("FavoriteQuantities");

                do
                {
                    // int.Parse throws when the qty attribute is missing or not a number.
                    if(!_defaultQuantities.ContainsKey(reader.GetAttribute("symbol")))
                        _defaultQuantities.Add(reader.GetAttribute("symbol"), int.Parse(reader.GetAttribute("qty")));
                }
                while(reader.ReadToNextSibling("Item"));
                reader.ReadEndElement();
            }
            else
                reader.Read();

            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the two sections in the order ReadXml reads them, with each entry as an Item
        /// element carrying its values in attributes.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FavoriteSymbols");

            foreach(string symbol in _favoriteSymbols)
            {
                writer.WriteStartElement("Item");
                writer.WriteAttributeString("symbol", symbol);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("FavoriteQuantities");

            foreach(var kvp in _defaultQuantities)
            {
                writer.WriteStartElement("Item");
                writer.WriteAttributeString("symbol", kvp.Key);
                writer.WriteAttributeString("qty", $"{kvp.Value}");
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
        #endregion
    }
}

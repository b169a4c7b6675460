/*
 * Supplies the symbol, symbol code, exchange and pattern image fields shared by the statistics
 * results, each mapped from an XML element. Deriving from PartialComparable makes every result
 * comparable member by member.
 */
using System.Xml.Serialization;
using BRIRETO.Common;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    ///<summary>
    /// PowerstatsBaseResult class.
    ///     
    ///     Defines the base class for Movementperhour, Movementperday and Priceangeforecast.
    ///</summary>
    public abstract class PowerstatsBaseResult : PartialComparable<PowerstatsBaseResult>
    {
        protected PowerstatsBaseResult()
        {
        }

        [XmlElement("symbol")]
        public string Symbol;

        [XmlElement("symbolcode")]
        public string SymbolCode;

        [XmlElement("exchange")]
        public string Exchange;

        [XmlElement("PatternImageUrl")]
        public string PatternImageUrl;
    }
}

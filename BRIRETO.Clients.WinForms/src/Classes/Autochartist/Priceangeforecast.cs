/*
 * Holds a symbol's forecast movement for five periods, mapped from elements min15 through min1440.
 * It redeclares the base symbol, code, exchange and image fields with new. Code typed as this
 * class reads and writes these fields, while code typed as the base class sees the base fields,
 * which hold separate values.
 */
using System.Xml.Serialization;
using BRIRETO.Common;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    ///<summary>
    /// Priceangeforecast class.
    ///     
    ///     Defines the Priceangeforecast data.
    ///</summary>
    public class Priceangeforecast : PowerstatsBaseResult
    {
        public Priceangeforecast()
        {
        }

        [XmlElement("symbol")]
        public new string Symbol;

        [XmlElement("symbolcode")]
        public new string SymbolCode;

        [XmlElement("exchange")]
        public new string Exchange;

        [XmlElement("min15")]
        public PowerstatsMovement Min15;

        [XmlElement("min30")]
        public PowerstatsMovement Min30;

        [XmlElement("min60")]
        public PowerstatsMovement Min60;

        [XmlElement("min240")]
        public PowerstatsMovement Min240;

        [XmlElement("min1440")]
        public PowerstatsMovement Min1440;

        [XmlElement("PatternImageUrl")]
        public new string PatternImageUrl;
    }
}

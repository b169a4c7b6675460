/*
 * Holds the entry level, probability, take-profit details, stop loss and analysis text of one
 * trade idea, each mapped from a lower-case XML element.
 */
using System.Xml.Serialization;
using BRIRETO.Common;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    ///<summary>
    /// TradeIdeasResultDetails class.
    ///     
    ///     Defines trade result details data for TradeIdeasResult
    ///</summary>
    public class TradeIdeasResultDetails : PartialComparable<TradeIdeasResultDetails>
    {
        [XmlElement("entrylevel")]
        [PartialCompareRequired]
        public double EntryLevel;

        [XmlElement("probability")]
        [PartialCompareRequired]
        public double Probability;

        [XmlElement("takeprofitlevel")]
        [PartialCompareRequired]
        public double TakeProfitLevel;

        [XmlElement("takeprofitperiod")]
        [PartialCompareRequired]
        public double TakeProfitPeriod;

        [XmlElement("takeprofitpips")]
        [PartialCompareRequired]
        public int TakeProfitPips;

        /// <summary>
        /// Being a string, this field is compared with current-culture string comparison rather
        /// than through IComparable.
        /// </summary>
        [XmlElement("takeprofitinterval")]
        [PartialCompareRequired]
        public string TakeProfitInterval;

        /// <summary>
        /// Analysis is the only field without PartialCompareRequired, so partial comparison ignores
        /// it while full comparison still includes it.
        /// </summary>
        [XmlElement("analysis")]
        public string Analysis;

        [XmlElement("stoploss")]
        [PartialCompareRequired]
        public double StopLoss;
    }
}

/*
 * Describes one chart-pattern result that XmlSerializer reads from Autochartist element names. It
 * covers pattern identity, scores, support and resistance end points, a predicted price and time
 * window, and image links and delay values. Attributes mark the fields used in partial comparison
 * and declare integer ranges for the score fields, and ToString gives a short label.
 */
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist {
    /// <summary>
    /// XmlSerializer fills these public fields only when their element is present, so absent
    /// elements leave 0, 0.0 or null.
    /// </summary>
    public class ChartPatternResult: PartialComparable<ChartPatternResult> {
        [XmlElement("resultuid"), PartialCompareRequired]
        public int ResultUID;
        [XmlElement("pattern"), PartialCompareRequired]
        public string Pattern;
        [XmlElement("symbol"), PartialCompareRequired]
        public string Symbol;
        [XmlElement("symbolcode"), PartialCompareRequired]
        public string SymbolCode;
        [XmlElement("exchange"), PartialCompareRequired]
        public string Exchange;
        /// <summary>
        /// Declares the range -1 to 1; ValueConstraintsAttribute only records it, and nothing in
        /// these files checks the value on load.
        /// </summary>
        [XmlElement("direction"), ValueConstraints(-1, 1), PartialCompareRequired]
        public int Direction;
        /// <summary>
        /// The five score fields from here down to Clarity declare the range 1 to 10 in the same
        /// way.
        /// </summary>
        [XmlElement("initialtrend"), ValueConstraints(1, 10), PartialCompareRequired]
        public int InitialTrend;
        [XmlElement("quality"), ValueConstraints(1, 10), PartialCompareRequired]
        public int Quality;
        [XmlElement("uniformity"), ValueConstraints(1, 10), PartialCompareRequired]
        public int Uniformity;
        [XmlElement("breakout"), ValueConstraints(1, 10), PartialCompareRequired]
        public int Breakout;
        [XmlElement("clarity"), ValueConstraints(1, 10), PartialCompareRequired]
        public int Clarity;
        [XmlElement("interval"), PartialCompareRequired]
        public int Interval;
        /// <summary>
        /// Declared 0 to 1, so the element is read as an integer flag, not as a bool.
        /// </summary>
        [XmlElement("completed"), ValueConstraints(0, 1), PartialCompareRequired]
        public int Completed;
        [XmlElement("patternendtime")]
        public Timestamp PatternEndTime;
        /// <summary>
        /// The resistance values come as X0/X1 timestamps paired with Y0/Y1 doubles, and the
        /// support fields below repeat that layout.
        /// </summary>
        [XmlElement("resistancex0")]
        public Timestamp ResistanceX0;
        [XmlElement("resistancex1")]
        public Timestamp ResistanceX1;
        [XmlElement("resistancey0")]
        public double ResistanceY0;
        [XmlElement("resistancey1")]
        public double ResistanceY1;
        [XmlElement("supportx0")]
        public Timestamp SupportX0;
        [XmlElement("supportx1")]
        public Timestamp SupportX1;
        [XmlElement("supporty0")]
        public double SupportY0;
        [XmlElement("supporty1")]
        public double SupportY1;
        [XmlElement("predictionpricefrom")]
        public double PredictionPriceFrom;
        [XmlElement("predictionpriceto")]
        public double PredictionPriceTo;
        [XmlElement("predictiontimeto")]
        public Timestamp PredictionTimeTo;
        [XmlElement("predictiontimefrom")]
        public Timestamp PredictionTimeFrom;
        [XmlElement("trend"), PartialCompareRequired]
        public string Trend;
        [XmlElement("length")]
        public int Length;
        [XmlElement("patternimageurl")]
        public string PatternImageUrl;
        /// <summary>
        /// Unlike the other element names this one is mixed case, and XmlSerializer matches element
        /// names case-sensitively.
        /// </summary>
        [XmlElement("ClickThroughURL")]
        public string ClickThroughUrl;
        [XmlElement("timezoneoffset")]
        public double TimezoneOffset;
        [XmlElement("sessionid")]
        public string SessionID;
        [XmlElement("democandledelay")]
        public int DemoCandleDelay;
        [XmlElement("demominutedelay")]
        public int DemoMinuteDelay;

        public override string ToString() {
            if (Symbol == null) {
                return base.ToString();
            }
            // With Symbol "EURUSD" and Interval 60 this gives "EURUSD - 60 Min"; a null Symbol
            // falls back to the type name from object.ToString.
            return $"{Symbol} - {Interval} Min";
        }
    }
}

/*
 * Pairs a chart pattern result with its trade details. Results are ordered by the pattern first
 * and then by the details, for both full and partial comparison.
 */
using System;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    ///<summary>
    /// TradeIdeasResult class.
    ///     
    ///     Defines the TradeIdeasResult data.
    ///</summary>    
    public class TradeIdeasResult : PartialComparable<TradeIdeasResult>
    {
        public ChartPatternResult ChartPatternResultDetails;
        public TradeIdeasResultDetails TradeIdeasResultDetails;

        public override int CompareTo(TradeIdeasResult other)
        {
            if (other == null) return 1;
            int result = ChartPatternResultDetails.CompareTo(other.ChartPatternResultDetails);
            if (result != 0) return result;
            // Result is zero at this point, so the OR simply yields the details comparison.
            result |= TradeIdeasResultDetails.CompareTo(other.TradeIdeasResultDetails);
            return result;
        }

        public override int PartialCompareTo(TradeIdeasResult other)
        {
            if (other == null) return 1;
            // Each part uses its own partial comparison, so only its marked members count.
            int result = ChartPatternResultDetails.PartialCompareTo(other.ChartPatternResultDetails);
            if (result != 0) return result;
            result |= TradeIdeasResultDetails.PartialCompareTo(other.TradeIdeasResultDetails);
            return result;
        }
    }
}

/*
 * Builds display names for compound contracts from their legs, and option suffixes from a put/call
 * flag and a strike. Compose first scans the legs to find traits they all share. It then writes
 * the base symbol, the type abbreviation and one comma-separated entry per leg, leaving out any
 * detail every leg shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRIRETO.Domain.Common.Contracts
{
    public static class ComposeContractName
    {
        /// <summary>
        /// Example: base symbol 'ES X' and abbreviation 'SP', with legs of quantity +1 and -1, both
        /// in month 'H4' and with suffixes 'C100' and 'C110', give 'ESH4 SP +C100,-C110'.
        /// </summary>
        public static string Compose(string compoundTypeAbbreviation, string baseSymbol, DateTime expirationDate, List<CommonLegDeclaration> legDeclarations)
        {
            bool sameMonth = true;
            bool positive = true; 
            bool unitRatio = true;
            var month = string.Empty;
            var expDate = expirationDate;
            foreach (var legDeclaration in legDeclarations)
            {
                if (legDeclaration.ExpirationDate < expDate || expDate == DateTime.MinValue)
                    expDate = legDeclaration.ExpirationDate;

                var ratio = legDeclaration.Quantity;
                if (!String.IsNullOrEmpty(legDeclaration.MonthYear))
                {
                    // The first non-empty month becomes the reference. Legs without a month are
                    // left out of the same-month test, so if no leg has one, nothing is appended.
                    if (month == string.Empty)
                    {
                        month = legDeclaration.MonthYear;
                    }
                    sameMonth &= legDeclaration.MonthYear == month;
                }
                unitRatio &= Math.Abs(ratio) == 1;
                positive &= ratio > 0;

            }

            // Keeps only the part of the base symbol before its first space. A space at index 0
            // leaves the symbol whole.
            var buf = new StringBuilder(baseSymbol.IndexOf(' ') > 0 ? baseSymbol.Remove(baseSymbol.IndexOf(' ')) : baseSymbol);

            if (sameMonth)
            {
                buf.Append(month);
            }

            buf.AppendFormat(" {0} ", compoundTypeAbbreviation);

            var j = 0;
            foreach (var legDeclaration in legDeclarations)
            {
                var ratio = legDeclaration.Quantity;

                // Signs are written only when some leg's quantity is not positive. A zero quantity
                // counts as not positive and is written with '-'.
                if (!positive)
                {
                    buf.Append(ratio > 0 ? "+" : "-");
                }

                // Absolute quantities appear only when some leg's quantity is not ±1.
                if (!unitRatio)
                {
                    buf.Append(Math.Abs(ratio));
                }

                // Legs without a month code contribute only their sign and quantity, and their
                // suffix is skipped.
                if (!String.IsNullOrEmpty(legDeclaration.MonthYear))
                {
                    if (!unitRatio)
                        buf.Append(" ");
                    if (!sameMonth)
                    {
                        buf.Append(legDeclaration.MonthYear);
                    }
                    buf.Append(legDeclaration.Suffix);
                }
               
                if (++j < legDeclarations.Count)
                    buf.Append(",");
            }
            return buf.ToString();
        }

        /// <summary>
        /// Returns an empty string for non-options. Otherwise returns 'P' or 'C' followed by the
        /// strike, rounded to the precision MathExt.GetRoundingFactor gives for the display factor
        /// and then multiplied by that factor.
        /// </summary>
        public static string ComposeSuffix(bool isOption, bool put, double strike, double displayFactor)
        {
            if (!isOption)
                return string.Empty;

            var prefix = put ? "P" : "C";

            // A factor that EqualDouble treats as zero is replaced by 1, so the strike is not
            // scaled to zero.
            displayFactor = displayFactor.EqualDouble(0) ? 1 : displayFactor;
            int roundingFactor = MathExt.GetRoundingFactor(displayFactor);
            var stk = displayFactor * Math.Round(strike * roundingFactor) / roundingFactor;
            return string.Format("{0}{1}", prefix, stk);
        }
    }
}

/*
 * Rewrites contract symbols in stored settings from one-digit year codes to two-digit ones,
 * choosing the decade relative to the current month, so a month letter followed by 6 may become
 * that letter followed by 26. Convert gathers every place symbols appear, namely StartupContract
 * text, string children of StoredContracts, the expression of Symbol filter conditions, and
 * UnderlyingSymbol and Symbol text. It passes each through ConvertTo2Year, whose regex hands every
 * month-letter-plus-digits match to MatchEvaluator. Years with more than one digit are left alone,
 * so a second run changes nothing further.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;

namespace BRIRETO.WinForms.Storage.Transformations
{
    /// <summary>
    ///     Storage transformation to 2-year .NET switching for Symbol and ContractSymbol properties
    /// </summary>
    // ReSharper disable once InconsistentNaming
    static class StorageTransformation_ContractsSymbol
    {
        /// <summary>
        /// Month codes in calendar order: IndexOf plus one gives the month number, so F is 1 and Z
        /// is 12.
        /// </summary>
        private const string Months = "FGHJKMNQUVXZ";

        #region Public methods

        /// <summary>
        ///     Converts symbols in startup and stored contracts`s, and symbols in dockpanels
        /// </summary>
        public static string Transform(string data)
        {
            var doc = new XmlDocument();
            doc.LoadXml(data);
            Convert(doc);
            return doc.InnerXml;
        }

        #endregion

        #region Private methodss

        private static void Convert(XmlDocument doc)
        {
            var time = DateTime.Today;

            // Pattern identifies a month code followed by year digits
            var pattern = "(?<month>[" + Months + "])(?<year>\\d+)";

            // Convert startup contracts
            var contracts = doc.SelectNodes("descendant::StartupContract");
            // time.AddDays(1 - time.Day) is the first of the current month, e.g. day 17 moves back
            // 16 days to day 1; every year code is resolved against that month.
            ConvertNode(contracts, pattern, (match) => MatchEvaluator(match, time.AddDays(1 - time.Day)));

            // Convert stored contracts
            contracts = doc.SelectNodes("descendant::StoredContracts");
            foreach (XmlNode node in contracts)
                ConvertNode(node.SelectNodes("string"), pattern, (match) => MatchEvaluator(match, time.AddDays(1 - time.Day)));

            // Convert dockpanel`s filter conditions (There are two ways)
            var conditions = doc.SelectNodes("descendant::condition ");
            // A condition changes only when its field is Symbol and it has an expression
            // attribute.
            foreach (XmlNode node in conditions)
            {
                // first way - field='Symbol'
                if (node.Attributes["field"]?.Value == "Symbol")
                    if (node.Attributes["expression"] != null)
                        node.Attributes["expression"].Value = ConvertTo2Year(node.Attributes["expression"].Value, pattern, (match) => MatchEvaluator(match, time.AddDays(1 - time.Day)));
            }
            // second way - <Symbol>ES</Symbol>
            ConvertNode(doc.SelectNodes("descendant::UnderlyingSymbol"), pattern, (match) => MatchEvaluator(match, time.AddDays(1 - time.Day)));
            ConvertNode(doc.SelectNodes("descendant::Symbol"), pattern, (match) => MatchEvaluator(match, time.AddDays(1 - time.Day)));
        }

        private static void ConvertNode(XmlNodeList listNodes, string pattern, MatchEvaluator matchEvaluator)
        {
            if (listNodes != null)
            {
                foreach (XmlNode node in listNodes)
                {
                    // Text is trimmed before conversion, so surrounding whitespace is dropped even
                    // when nothing matches.
                    node.InnerText = ConvertTo2Year(node.InnerText.Trim(), pattern, matchEvaluator);
                }
            }
        }

        /// <summary>
        /// Converts symbol to 2-year .NET switching notation
        /// </summary>
        private static string ConvertTo2Year(string symbol, string pattern, MatchEvaluator matchEvaluator)
        {
            // Null or empty input is returned as it is.
            return string.IsNullOrEmpty(symbol)
                ? symbol
                : Regex.Replace(symbol, pattern, matchEvaluator);
        }

        private static string MatchEvaluator(Match match, DateTime currYearMonth)
        {
            var yearGroup = match.Groups["year"];
            // Only a single-digit year is converted; longer ones come back unchanged.
            if (yearGroup.Length != 1) return match.Value;
            var monthGroup = match.Groups["month"];

            int monthNumber = Months.IndexOf(monthGroup.Value) + 1;
            // Places the digit in the reference decade, e.g. a reference year ending in 8 and
            // digit 5 give the year ending in 5 of that same decade.
            int expYearDigit = currYearMonth.Year - currYearMonth.Year % 10 + int.Parse(yearGroup.Value);
            DateTime exp = new DateTime(expYearDigit, monthNumber, 1);

            var spanTicks = (exp - currYearMonth).Ticks;
            // Whole years between the code's month and the reference, signed: the absolute span
            // read as a DateTime counts from year 1, hence the minus one. Less than a full year in
            // the past gives 0 and keeps the decade; a year or more back moves forward ten years,
            // so the digit 5 example above lands in the next decade; more than 9 ahead moves back
            // ten.
            var diff = (new DateTime(Math.Abs(spanTicks)).Year - 1) * Math.Sign(spanTicks);
            if (diff > 9)
                expYearDigit -= 10;
            else if (diff < 0)
                expYearDigit += 10;

            // Emits the month letter followed by the resolved year modulo 100.
            return string.Format("{0}{1}", monthGroup, expYearDigit % 100);
        }

        // ReSharper restore InconsistentNaming

        #endregion
    }
}

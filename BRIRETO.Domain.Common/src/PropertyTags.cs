/*
 * Holds the string keys under which user permission and limit settings are named, so callers refer
 * to a setting through a field rather than retyping its text. The key is the string value, not the
 * field name, so a lookup must match the value exactly, spaces and case included.
 */
using System;
using System.Runtime.CompilerServices;
using BRIRETO.Collections;
using BRIRETO.Domain.Common;

namespace BRIRETO.Domain.Common
{
    /// <summary>
    /// Several values differ from their field names: AllowPostAllocationReporting holds words
    /// separated by spaces, CustomIndicators is "Custom Indicators" and ReadOnly is "Read only".
    /// </summary>
    public static class PropertyTags
    {
        public static string AllowPostAllocationReporting = "Allow Post Allocation Reporting";
        public static string AnySoftware = "AnySoftware";
        public static string Autochartist = "Autochartist";
        public static string AutoLiqRules = "AutoLiqRules";
        public static string BypassChildRisk = "BypassChildRisk";
        public static string Charts = "Charts";
        public static string CompatibleFutures = "CompatibleFutures";
        public static string Compounds = "Compounds";
        public static string Continuous = "Continuous";
        public static string CustomIndicators = "Custom Indicators";
        public static string DDE = "DDE";
        public static string DOMs = "DOMs";
        public static string DontShowInChat = "DontShowInChat";
        public static string EnabledFIX = "EnabledFIX";
        /// <summary>
        /// "FIX Version" contains a space while EnabledFIX just above does not, so the two keys
        /// follow different spelling rules.
        /// </summary>
        public static string FIXVersion = "FIX Version";
        public static string GLStrategy = "GL Strategy";
        public static string IgnoreAddressForLocation = "IgnoreAddressForLocation";
        public static string InternalOnly = "InternalOnly";
        public static string LicensedCILibraries = "Licensed CI Libraries";
        public static string LocationOverride = "LocationOverride";
        public static string MandatoryLocation = "MandatoryLocation";
        public static string ManualOrderIndicator = "ManualOrderIndicator";
        public static string MarginCalculator = "MarginCalculator";
        /// <summary>
        /// MaxBars, MaxDailyContracts, MaxRequestsPerHour and MaxTicks are only names here; the
        /// type of value stored under each key is not fixed by this class.
        /// </summary>
        public static string MaxBars = "MaxBars";
        public static string MaxDailyContracts = "MaxDailyContracts";
        public static string MaxRequestsPerHour = "MaxRequestsPerHour";
        public static string MaxTicks = "MaxTicks";
        public static string MultiBracketStrategy = "MultiBracketStrategy";
        public static string NTScript = "NTScript";
        public static string Options = "Options";
        public static string OrderQty = "OrderQty";
        public static string PasswordExpirationWarningDays = "PasswordExpirationWarningDays";
        public static string Professional = "Professional";
        public static string Quotes = "Quotes";
        public static string QuotesEquity = "QuotesEquity";
        public static string QuotesFX = "QuotesFX";
        public static string QuotesOptions = "QuotesOptions";
        public static string ReadOnly = "Read only";
        public static string RealTimePnL = "RealTimePnL";
        public static string ServerStrategies = "ServerStrategies";
        public static string ObsaToIdentityID = "ObsaToIdentityID";
        public static string Tag50OverridePermission = "Tag50OverridePermission";
        public static string Ticks = "Ticks";
        public static string TradeStation = "TradeStation";
        public static string CustomCompounds = "CustomCompounds";
        /// <summary>
        /// This key is spelled with spaces, unlike the neighbouring internal-user keys, which have
        /// none.
        /// </summary>
        public static string CMEDataNetting = "CME Data Netting";
        public static string CMEInternalUser = "CMEInternalUser";
        public static string EUREXInternalUser = "EUREXInternalUser";
        public static string ICEInternalUser = "ICEInternalUser";
        public static string MemberID = "MemberID";
        public static string RobotUser = "RobotUser";
        public static string LinkedDataUser = "LinkedDataUser";
        /// <summary>
        /// DomLevels is "DOM levels" with a lower-case second word, while DOMs above is "DOMs";
        /// these are two separate keys.
        /// </summary>
        public static string DomLevels = "DOM levels";
    }
}

/*
 * Holds help and search addresses as const strings; C# copies const values into referencing
 * assemblies at compile time, so changing one requires rebuilding those callers.
 */
namespace BRIRETO.Clients.Charts
{
    public static class ExternalUrls
    {
        public const string ChartHelpPage = "https://vendor.example/chartHelp";
        public const string CSharpHelpUrl = "https://docs.microsoft.com/en-us/dotnet/csharp/language-reference/index";
        public const string DotNetFrameworkHelpUrl = "https://docs.microsoft.com/en-us/dotnet/framework/index";
        /// <summary>
        /// Ends at q=, so callers append the search text; no encoding happens here.
        /// </summary>
        public const string GoogleSearchForX = "http://www.google.com/search?q=";
        public const string TraderUserGuideUrl = "http://www.vendor.example/trader/user-guides/";
        public const string TradeStationHelpUrl = "https://developer.tradestation.com/easylanguage";
    }
}

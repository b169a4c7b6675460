/*
 * Outgoing symbol search request. The constructor sets the search text and tags the message with
 * "SYMBOL_FINDER"; MAX_COUNT starts at 100 and PREFERED_ACTIVE at true.
 */
namespace LantaNo.Vendors.Cannon.FindSymbols
{
    public class FindSymbolsRequest : RequestBase
    {
        public string SEARCH_VALUE { get; set; }
        public int MAX_COUNT { get; set; } = 100;
        public bool PREFERED_ACTIVE { get; set; } = true;

        public FindSymbolsRequest(string ASearchValue) : base("SYMBOL_FINDER")
        {
            SEARCH_VALUE = ASearchValue;
        }
    }
}

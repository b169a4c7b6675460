/*
 * Incoming symbol search result, nested as response, SEARCH_RESULTS, then a list of SYMBOLINFO
 * entries. TableWorker.AddSymbols turns these entries into table rows keyed by EXCHANGE:SYMBOL.
 */
using System.Collections.Generic;

namespace LantaNo.Vendors.Cannon.FindSymbols
{
    //INCOMING NORMAL
    public class FindSymbolsResponse : ResponseBase
    {
        public SEARCHRESULTS SEARCH_RESULTS { get; set; }
    }

    public class SEARCHRESULTS
    {
        public List<SYMBOLINFO> SYMBOL_INFOS { get; set; }
    }

    public class SYMBOLINFO
    {
        public string DESCRIPTION { get; set; }
        public string GROUP { get; set; }
        public string EXCHANGE { get; set; }
        public string SYMBOL { get; set; }
    }

}

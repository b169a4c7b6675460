/*
 * Request and reply for the tradeable symbols of an account. The request, tagged
 * "GET_TRADEABLE_SYMS", fixes ACCOUNT and MAX_SYMS at construction through get-only properties.
 * The reply does not derive from ResponseBase and declares its own MESSAGE, MID and MID_REF beside
 * the symbol list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LantaNo.Vendors.Cannon.TradeableSymbols
{
    //OUTGOING
    public class TradeableSymbolsRequest : RequestBase
    {
        public int MAX_SYMS { get; }
        public string ACCOUNT { get; }
        public TradeableSymbolsRequest(int AMaxSyms,string AAccount) : base("GET_TRADEABLE_SYMS")
        {
            try
            {
                ACCOUNT = AAccount;
                MAX_SYMS = AMaxSyms;
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }
    }

    //INCOMING
    public class TradeableSymbolsResponse
    {
        public string MESSAGE { get; set; }
        public long MID { get; set; }
        public int MID_REF { get; set; }
        public bool TO_BE_CONTINUED { get; set; }
        public string ACCOUNT { get; set; }
        public int MAX_SYMS { get; set; }
        public bool MAXED_SYMS { get; set; }
        public List<string> SYMS { get; set; }
    }
}

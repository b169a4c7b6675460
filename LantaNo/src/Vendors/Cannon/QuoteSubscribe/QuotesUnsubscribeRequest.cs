/*
 * Outgoing request tagged "UNSUBSCRIBE_QUOTES" that carries a single epic in EXCH_SYMS. A failure
 * while building the list is logged and leaves EXCH_SYMS null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LantaNo.Vendors.Cannon.QuoteSubscribe
{
    //OUTGOING
    public class QuotesUnsubscribeRequest : RequestBase
    {
        public List<string> EXCH_SYMS { get; set; }
        public QuotesUnsubscribeRequest(string AEpic) : base("UNSUBSCRIBE_QUOTES")
        {
            try
            {
                EXCH_SYMS = new List<string>() { AEpic };
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }
    }
}

/*
 * Builds a quote subscription request for one symbol. The base constructor stamps the next message
 * ID and the fixed message name, and the constructor then puts the given symbol in the list.
 */
using LantaNo.Vendors.Cannon;
using System;
using System.Collections.Generic;

namespace LantaNo.Vendors.Cannon.QuoteSubscribe
{
    public class QuotesSubscribeRequest :RequestBase
    {
        public List<String> EXCH_SYMS { get; set; }
        public QuotesSubscribeRequest(String AEpic) : base("SUBSCRIBE_QUOTES")
        {
            EXCH_SYMS = new List<string>();
            EXCH_SYMS.Add(AEpic);
        }
    }
}

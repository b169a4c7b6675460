/*
 * Incoming reply to an indicator subscription. It lists each SUBSCRIPTION with its label, bar
 * limit and an INDDETAILS block of chart settings. These SUBSCRIPTION and INDDETAILS types live in
 * the Response namespace. They are distinct from the three-property SUBSCRIPTION in the Request
 * namespace, so code using both must qualify the name. Chart declares a SubscriptionResponse
 * property of this reply type.
 */
using System.Collections.Generic;



namespace LantaNo.Vendors.Cannon.History.Response
{
    public class IndicatorsSubscribeReply : ResponseBase
    {
        public List<SUBSCRIPTION> SUBSCRIPTIONS { get; set; }
    }


    public class INDDETAILS
    {
        public double PRICE_AMOUNT { get; set; }
        public string CHART_STYLE { get; set; }
        public string SYMBOL { get; set; }
        public string PRICE_UNITS { get; set; }
        public double BARS_TO_LOAD { get; set; }
        public double EVENT_AMOUNT { get; set; }
        public double TICKSIZE { get; set; }
        public string EVENT_UNITS { get; set; }
    }


    public class SUBSCRIPTION
    {
        public string IND_LABEL { get; set; }
        public bool WANTS_PROVISIONAL { get; set; }
        public int MAX_BARS { get; set; }
        public string DATES_CLONE { get; set; }
        public bool DATES_ARE_DAILY { get; set; }
        public string IND_TYPE { get; set; }
        public string IND_CLASS_NAME { get; set; }
        public double LAG { get; set; }
        public bool AUTO_SUBSCRIBE_SUB_INDS { get; set; }
        public INDDETAILS IND_DETAILS { get; set; }
    }
}

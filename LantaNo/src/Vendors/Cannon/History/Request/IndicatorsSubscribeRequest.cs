/*
 * Outgoing request tagged "INDICATORS_SUBSCRIBE". HistoryRequest starts with empty INDICATORS and
 * SUBSCRIPTIONS lists for the caller to fill. Its SUBSCRIPTION shares its name with a larger class
 * in the Response namespace.
 */
using System.Collections.Generic;

namespace LantaNo.Vendors.Cannon.History.Request
{
    public class HistoryRequest : RequestBase
    {
        public List<string> INDICATORS { get; set; }
        public List<SUBSCRIPTION> SUBSCRIPTIONS { get; set; }

        public HistoryRequest() : base("INDICATORS_SUBSCRIBE")
        {
            INDICATORS = new List<string>();
            SUBSCRIPTIONS = new List<SUBSCRIPTION>();
        }

    }

    public class SUBSCRIPTION
    {
        public int MAX_BARS { get; set; }
        public string IND_LABEL { get; set; }
        public bool WANTS_PROVISIONAL { get; set; }
    }
}

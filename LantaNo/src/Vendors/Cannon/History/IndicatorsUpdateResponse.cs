/*
 * Incoming indicator data. Each INDICATOR holds one labelled series whose VALUES and DATES are
 * parallel by index, and a non-zero SYNCED tells HistoryManager the chart is complete.
 */
using System.Collections.Generic;

namespace LantaNo.Vendors.Cannon.History
{
    public class IndicatorsUpdateResponse : ResponseBase
    {
        public List<INDICATOR> INDICATORS { get; set; }
        public long SYNCED { get; set; }
    }


    public class INDICATOR
    {
        public string IND_LABEL { get; set; }
        public int FROM_INDEX { get; set; }
        public List<double> VALUES { get; set; }
        public List<object> DATES { get; set; }
        public bool RESET { get; set; } = false;
    }
}

/*
 * Keeps the list of charts being filled and dispatches indicator updates to them. AddChart
 * registers a chart unless one with the same EnsignSymbol and Interval already exists.
 * ProcessIndicatorsUpdate finds the chart by the update's MID_REF and passes the data on. It marks
 * the chart Ready once the update reports it is synced. Callers look charts up by symbol and
 * interval through the public FindChart.
 */
using LantaNo.Vendors.Cannon.History.Response;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Reflection;

namespace LantaNo.Vendors.Cannon.History
{
    public class HistoryManager
    {

        private TableWorker Worker { get; set; }
        private List<Chart> Charts { get; set; } = new List<Chart>();
        public HistoryManager(TableWorker AWorker)
        {
            try
            {
                Worker = AWorker;
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        public void ProcessIndicatorsUpdate(SSEnums.Vendors AVendor,IndicatorsUpdateResponse AResponse)
        {
            try
            {
                if (AResponse == null) { return; }

                // An update whose MID_REF matches no chart is dropped without logging; this
                // includes any update arriving after ResetCharts.
                long mid = AResponse.MID_REF;
                Chart c = FindChart(mid);
                if(c==null) { return; }

                c.ProcessIndicatorsUpdate(AResponse);

                // SYNCED 0 only logs that data is still arriving. Any other value sets Ready, and
                // nothing here clears it again.
                if(AResponse.SYNCED==0)
                {
                    MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Waiting for data: " + c.EnsignSymbol + "." + c.EnsignInterval);
                }
                else
                {
                    c.Ready = true;
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }


        /// <summary>
        /// Private lookup by MID_REF; the first chart with that MidRef wins.
        /// </summary>
        private Chart FindChart(long AMidRef)
        {
            Chart c = null;
            foreach(Chart c1 in Charts)
            {
                if(c1.MidRef==AMidRef)
                {
                    c = c1;
                    break;
                }
            }
            return c;
        }

        public Chart FindChart(string AEnsignSymbol,string AInterval)
        {
            Chart c = null;
            try
            {
                foreach (Chart c1 in Charts)
                {                    
                    // Matches on Interval, not EnsignInterval.
                    if (c1.Interval == AInterval && c1.EnsignSymbol == AEnsignSymbol)
                    {
                        c = c1;
                        break;
                    }
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return c;
        }

        public void AddChart(long AMidRef,string AEpic, string AInterval,string AEnsignSymbol,string AEnsignInterval)
        {
            try
            {
                Chart c = FindChart(AEnsignSymbol, AInterval);

                // When a chart for the pair already exists, nothing changes. It keeps its first
                // MidRef, so updates carrying the new AMidRef find no chart.
                if (c == null)
                {
                    c = new Chart(AMidRef, AEpic, AInterval, AEnsignSymbol, AEnsignInterval);
                    Charts.Add(c);
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }
    

        public void ProcessIndicatorsSubscribeReply(IndicatorsSubscribeReply AResponse)
        {
            try
            {
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        public void ResetCharts()
        {
            try
            {
                // Charts are removed without Dispose being called on them.
                Charts.Clear();
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }
    }

    
}

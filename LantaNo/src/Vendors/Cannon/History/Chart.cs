/*
 * Collects the bars of one chart subscription from indicator updates and writes them to a
 * pipe-separated history file. HistoryManager routes each IndicatorsUpdateResponse to the chart
 * whose MidRef matches. ProcessIndicatorsUpdate maps each indicator label to a price field, and
 * ProcessBarValues merges the values into Bars by epoch, creating bars as new epochs appear.
 * SendToEnsign later writes the last valid bars to a file under the working directory. It then
 * queues an SSHistoryClass description on MainForm.QueueFeed and sets Sent.
 */
using LantaNo.Vendors.Cannon.History.Response;
using static LantaNo.SSEnums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace LantaNo.Vendors.Cannon.History
{
    public class Chart : IDisposable
    {
        /// <summary>
        /// Only ProcessIndicatorsResponse sets Valid to true. ProcessIndicatorsUpdate sets it to
        /// false on a null response or a null indicator list, but never back to true.
        /// </summary>
        public bool Valid { get; private set; }
        public long MidRef { get; private set; }
        public string Epic { get; private set; }
        public string Interval { get; private set; }
        public string EnsignSymbol { get; private set; }
        public string EnsignInterval { get; private set; }
        public string EventMinutes { get; private set; }
        /// <summary>
        /// HistoryManager sets Ready once an update reports SYNCED as non-zero.
        /// </summary>
        public bool Ready { get; set; } = false;
        public bool Sent { get; set; } = false;
        /// <summary>
        /// Bars keep the order in which their epochs first arrived. ProcessBarValues adds a bar
        /// only when FindBar finds none for that epoch, so it never creates a second bar for the
        /// same epoch.
        /// </summary>
        public List<Bar> Bars { get; private set; } = new List<Bar>();
        public IndicatorsSubscribeReply SubscriptionResponse { get; private set; }
        private TableWorker Worker { get; set; }
        
        public Chart(long AMidRef,string AEpic, string AInterval, string AEnsignSymbol, string AEnsignInterval)
        {
            try
            {
                Epic = AEpic;
                MidRef = AMidRef;
                Interval = AInterval;
                EnsignSymbol = AEnsignSymbol;
                EnsignInterval = AEnsignInterval;
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        public void Dispose()
        {
            try
            {
                // Only the bar list is emptied; flags and identifiers keep their values.
                Bars.Clear();
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        public void ProcessIndicatorsResponse(IndicatorsUpdateResponse AResponse)
        {
            try
            {
                if (AResponse == null)
                {
                    Valid = false;
                    return;
                }
                Valid = true;
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        /// <summary>
        /// Linear search on the exact epoch, returning null when none matches. Every incoming value
        /// therefore costs one pass over Bars.
        /// </summary>
        private Bar FindBar(long AEpoch)
        {
            Bar bar = null;
            try
            {
                for (int i = 0; i < Bars.Count; i++)
                {
                    if (Bars[i].Epoch == AEpoch)
                    {
                        bar = Bars[i];
                        break;
                    }
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return bar;
        }

        private Bar AddBar(long AEpoch)
        {
            Bar bar = null;
            try
            {
                bar = new Bar(AEpoch);
                Bars.Add(bar);
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return bar;
        }

        //Send as SSEnums.PriceFields.XXXX
        public void ProcessBarValues(SSEnums.PriceFields AField,List<object> AEpochs,List<double> AValues)
        {
            try
            {

                // AValues and AEpochs are read by the same index, so they must be parallel. If
                // AEpochs is shorter, or an entry is not a boxed long, the exception is caught and
                // logged. The remaining values of this series are then dropped.
                for (int i = 0; i < AValues.Count; i++)
                {
                    double d = AValues[i];
                    long epoch = (long)AEpochs[i];

                    Bar bar = FindBar(epoch);
                    if (bar == null)
                    {
                        bar = AddBar(epoch);

                    }
                    // AddBar returns null only if its own code threw; the whole call then stops
                    // instead of skipping one value.
                    if (bar == null)
                    {
                        return;
                    }
                    switch (AField)
                    {
                        case PriceFields.Open: { bar.Open = AValues[i]; } break;
                        case PriceFields.High: { bar.High = AValues[i]; } break;
                        case PriceFields.Low: { bar.Low = AValues[i]; } break;
                        case PriceFields.Close: { bar.Close = AValues[i]; } break;
                        case PriceFields.Volume: { bar.Volume = AValues[i]; } break;
                        // Bid, Ask and Last have no bar field. The bar for the epoch is still
                        // created and revalidated.
                        case PriceFields.Bid: { } break;
                        case PriceFields.Ask: { } break;
                        case PriceFields.Last: { } break;
                    }
                    // Revalidating after every value lets a bar turn valid as soon as its last
                    // missing price arrives. For example, a bar becomes valid when the Close
                    // series lands after Open, High and Low.
                    bar.Validate();
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        public void ProcessIndicatorsUpdate(IndicatorsUpdateResponse AResponse)
        {
            try
            {
                if(AResponse==null || AResponse.INDICATORS==null)
                {
                    Valid = false;
                    return;
                }



                foreach (INDICATOR ind in AResponse.INDICATORS)
                {
                    // Each handled label carries one price series with its own dates, so a bar is
                    // completed across several indicators. Those indicators may come in the same
                    // update or in later ones. T1, T1.tradeCount and any unlisted label change
                    // nothing.
                    switch (ind.IND_LABEL)
                    {
                        case "T1":
                            {
                                //Ignore this response
                            }break;

                        case "T1.open":
                            {
                                ProcessBarValues(PriceFields.Open, ind.DATES, ind.VALUES);
                            }
                            break;

                        case "T1.high":
                            {
                                ProcessBarValues(PriceFields.High, ind.DATES, ind.VALUES);
                            }
                            break;

                        case "T1.low":
                            {
                                ProcessBarValues(PriceFields.Low, ind.DATES, ind.VALUES);
                            }
                            break;

                        case "T1.close":
                            {
                                ProcessBarValues(PriceFields.Close, ind.DATES, ind.VALUES);
                            }
                            break;

                        case "T1.volume":
                            {
                                ProcessBarValues(PriceFields.Volume, ind.DATES, ind.VALUES);
                            }
                            break;

                        case "T1.tradeCount":
                            {
                            }
                            break;
                    }
                    
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        private string GetChartFilename(SSEnums.Vendors AVendor)
        {
            string sRetVal = null;
            try
            {
                // For example, vendor Ironbeam, EnsignSymbol "ABC" and EnsignInterval "5" give
                // <working dir>\Ironbeam\History\ABC.5. The folder is created if it is missing,
                // and null is returned if anything throws.
                string path = GarvaNor.SSLibrary.GetWorkingDirectory() + $"\\{AVendor}\\History\\";
                string filename = EnsignSymbol + "." + EnsignInterval;

                if(!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                sRetVal = path + filename;
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return sRetVal;
        }

        public void SendToEnsign(SSEnums.Vendors AVendor, int ACount)
        {
            try
            {
                // A non-positive count or an empty chart is only logged; no file is written and
                // Sent stays unchanged.
                if(ACount <= 0)
                {
                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), "ACount is <= 0");
                    return;
                }

                if (Bars.Count == 0)
                {
                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Chart has no bars");
                    return;
                }

                string sFilename = GetChartFilename(AVendor);
                if (sFilename == null)
                {
                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Error getting Chart Filename");
                    return;
                }
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Writing to chart file: " + sFilename);

                StringBuilder sb = new StringBuilder();

                // Takes at most the last ACount bars in list order. With 250 bars and ACount 100,
                // that is indexes 150 to 249; with 40 bars, all 40 are taken. Invalid bars in that
                // range are skipped, so fewer lines may be written.
                int iStart = Math.Max(0,Bars.Count - ACount);
                for (int i = iStart; i < Bars.Count; i++)
                {
                    Bar bar = Bars[i];
                    if (bar == null || bar.Valid==false) { continue; }

                    // Epoch is treated as milliseconds since 1970 UTC. Dividing by 1000 drops the
                    // sub-second part before conversion to local time; for example, 90500 becomes
                    // 90 seconds after 1970.
                    long ldt = bar.Epoch / 1000;
                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    DateTime dtLocal = dt.AddSeconds(ldt).ToLocalTime();

                    // Each line is Open|High|Low|Close|Volume|time|time|, with the same local time
                    // written twice and a CRLF ending. Numbers are formatted with the current
                    // culture.
                    sb.Append(bar.Open).Append("|");
                    sb.Append(bar.High).Append("|");
                    sb.Append(bar.Low).Append("|");
                    sb.Append(bar.Close).Append("|");

                    sb.Append(bar.Volume).Append("|");

                    sb.Append(dtLocal.ToString("yyyy-MM-dd HH:mm:ss")).Append("|");
                    sb.Append(dtLocal.ToString("yyyy-MM-dd HH:mm:ss")).Append("|");

                    sb.Append("\r\n");
                }

                // WriteAllText replaces any earlier file for the same symbol and interval.
                File.WriteAllText(sFilename, sb.ToString());
                sb.Clear();

                LantaNo.SSHistoryClass hist = new LantaNo.SSHistoryClass();
                hist.Feed = AVendor.ToString();
                hist.Symbol = EnsignSymbol;
                hist.Interval = Interval;
                hist.Filename = sFilename;

                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Sending to Requester: " + sFilename);
                // Sent is set before the enqueue, so it is already true if Enqueue throws.
                Sent = true;
                // The queue receives the SSHistoryClass text, built from feed, symbol, Interval
                // (not EnsignInterval) and file path, not the bars themselves.
                MainForm.QueueFeed.Enqueue(hist.ToString());
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Sent to Requester: " + sFilename);
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }
    }
}

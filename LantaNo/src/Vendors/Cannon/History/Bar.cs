/*
 * Holds one price bar and decides whether it is complete. Chart creates a Bar per epoch, fills its
 * prices one series at a time and calls Validate after each value, so Valid reflects the latest
 * state. Only bars with Valid true are written to the history file.
 */
using LantaNo.Vendors.Cannon.History;
using System;
using System.Reflection;

namespace LantaNo.Vendors.Cannon.History
{
    //Any valid Bars (5:Low|Open|High|Close|Time) are sent to Requester for storage


    public class Bar
    {

        /// <summary>
        /// NaN marks a price that has not arrived yet; Volume starts at 0 instead because it is
        /// never checked.
        /// </summary>
        public double Low { get; set; } = double.NaN;
        public double Open { get; set; } = double.NaN;
        public double High { get; set; } = double.NaN;
        public double Close { get; set; } = double.NaN;
        public double Volume { get; set; } = 0;
        public long Epoch { get; private set; } = 0;
        public bool Valid { get; private set; } = false;

        public Bar(long AEpoch)
        {
            try
            {
                Epoch = AEpoch;
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
        }

        private int ValidateValue(double AValue)
        {
            int iRetVal = 0;
            try
            {
                // double.CompareTo treats NaN as equal to NaN, so this gives 0 only for NaN and 1
                // for every real value, including 0.
                if(AValue.CompareTo(double.NaN)!=0)
                {
                    iRetVal = 1;
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return iRetVal;
        }

        private int ValidateTime(long AEpoch)
        {
            int iRetVal = 0;
            try
            {
                // Epoch must be strictly positive; the default 0 never passes.
                if (AEpoch>0)
                {
                    iRetVal = 1;
                }
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return iRetVal;
        }

        public bool Validate()
        {
            bool bRetVal = false;
            try
            {
                int iVal = 0;
                iVal += ValidateValue(Low);
                iVal += ValidateValue(Open);
                iVal += ValidateValue(High);
                iVal += ValidateValue(Close);
                iVal += ValidateTime(Epoch);
                // Four prices plus a positive epoch must all pass. For example, a bar with Open,
                // High and Low but no Close sums to 4 and stays invalid.
                Valid = (iVal == 5);
                bRetVal = Valid;
            }
            catch (Exception e) { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e); }
            return bRetVal;
        }
    }
}

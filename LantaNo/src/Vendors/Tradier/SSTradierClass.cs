/*
 * Implements IVendorInterface for the Tradier vendor and reports SSEnums.Vendors.Tradier as its
 * identity. As shown, each operation is a try block with no statements. Its catch hands any
 * exception to MainForm.Log.Exception together with the current method found by reflection. Every
 * call therefore returns without side effects and without raising to the caller. The members share
 * no state, so no call order is required, and Status returns an empty string.
 */
using LantaNo.Vendors;
using System;
using System.Reflection;

namespace LantaNo.Vendors.Tradier
{
    public class SSTradierClass : IVendorInterface, IDisposable
    {
        /// <summary>
        /// Set to Tradier when the object is built; the private setter keeps outside code from
        /// relabeling the instance, so anything reading this property sees Tradier.
        /// </summary>
        public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.Tradier;

        public SSTradierClass()
        {
            try
            {
            }
            catch (Exception exception)
            {
                // GetCurrentMethod passes the reflection info of the member that caught the
                // exception, so the log entry names that member; every member below repeats this
                // pattern.
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        /// <summary>
        /// The string array parameter matches the IVendorInterface signature; no element of AList
        /// is read here.
        /// </summary>
        public void Connect(string[] AList)
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void Disconnect()
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void Dispose()
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void GetQuotes()
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void Login(string[] AList)
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void LogIt(string ASender, string AMessage)
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void RequestHistory(string[] AList)
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void Save(string[] AList)
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public string Status()
        {
            // Output starts as string.Empty and nothing in the try block assigns it, so both the
            // normal path and the catch path return an empty string.
            string Output = string.Empty;
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }

            return Output;
        }

        public void Subscribe(string ASymbol)
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void TimerUpdate()
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void Unsubscribe(string ASymbol)
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }
    }
}

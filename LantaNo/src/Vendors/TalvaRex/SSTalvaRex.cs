/*
 * Implements IVendorInterface and IDisposable for this vendor entry. The constructor and every
 * method wrap a try block that holds no statements in the same catch that logs to MainForm.Log, so
 * each call returns at once with no effect: the connect, login, subscribe and history methods send
 * nothing, and Status returns string.Empty.
 */
using GarvaNor;
using System;
using System.Net.Http;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;
using WebSocketSharp;

namespace LantaNo.Vendors.TalvaRex
{
   public class SSTalvaRex : IVendorInterface, IDisposable
   {
      /// <summary>
      /// Reports SSEnums.Vendors.Tradier, so any code that routes by Vendor treats this instance as
      /// that value.
      /// </summary>
      public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.Tradier;

      public SSTalvaRex()
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      /// <summary>
      /// AList is never read here or in Login, so any argument list, null included, is accepted
      /// without error.
      /// </summary>
      public void Connect(string[] AList)
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void Disconnect()
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      /// <summary>
      /// Releases nothing, so it can be called any number of times.
      /// </summary>
      public void Dispose()
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void GetQuotes()
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void Login(string[] AList)
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      /// <summary>
      /// ASender and AMessage are not used, so nothing reaches MainForm.Log through this method.
      /// </summary>
      public void LogIt(string ASender, string AMessage)
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void RequestHistory(string[] AList)
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void Save(string[] AList)
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public string Status()
      {
         string result = string.Empty;

         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }

         return result;
      }

      public void Subscribe(string ASymbol)
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void TimerUpdate()
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void Unsubscribe(string ASymbol)
      {
         try
         { }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }
   }
}

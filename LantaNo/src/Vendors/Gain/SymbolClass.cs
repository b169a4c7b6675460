/*
 * Holds the latest quote state for one symbol: bid, ask and last prices with their sizes, volume,
 * update times, a subscription type and a subscription state. Prices start as NaN until a quote
 * sets them.
 */
using BRIRETO.Api.Subscriptions;
using GarvaNor;
using System;
using System.Windows.Forms;

namespace LantaNo.Vendors.Gain
{
   public class SymbolClass
   {
      /// <summary>
      /// Fixed by the constructor; every other property is set directly by callers.
      /// </summary>
      public string Symbol { get; private set; }
      public double Bid { get; set; } = double.NaN;
      public double Ask { get; set; } = double.NaN;
      public double Last { get; set; } = double.NaN;
      public int Volume { get; set; } = 0;
      public int BidSize { get; set; } = 0;
      public int AskSize { get; set; } = 0;
      public int LastSize { get; set; } = 0;
      public DateTime PriceUpdateTime { get; set; } = DateTime.MinValue;
      public DateTime NextRecapTime { get; set; } = DateTime.MinValue;
      public long UpdateCount { get; set; } = 0;
      public SSEnums.SubscriptionType Type { get; set; } = SSEnums.SubscriptionType.Undefined;
      public SSEnums.SubscriptionState State { get; set; } = SSEnums.SubscriptionState.Unsubscribed;

      public SymbolClass(string ASymbol)
      {
         Symbol = ASymbol;
      }

      /// <summary>
      /// Logs the old and new state before assigning, so each transition shows in the log; if
      /// logging throws, the assignment is skipped.
      /// </summary>
      public void SetState(SSEnums.SubscriptionState ANewState)
      {
         try
         {
            MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), $"{Symbol}: Changing from {State} to {ANewState}");
            State = ANewState;
         }
         catch (Exception ex)
         { MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex, ""); }
      }
   }
}

/*
 * Clears the requested price fields of a quote message, recording in msg.Cleared which of them
 * actually held a value.
 */
using System;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;

namespace BRIRETO.Api.Impl.Options
{
	static class Extensions
	{
		public static void Clean(this QuoteMsg msg, PriceFields fields)
		{
			// Each enum member whose bits are all set in fields is handled; members without a case
			// below are matched but change nothing.
			foreach (PriceFields f in Enum.GetValues(typeof(PriceFields)))
			{
				if ((fields & f) == f)
				{
					switch (f)
					{
						case PriceFields.AskPrice: CleanField(msg, f, ref msg.AskPrice); break;
						case PriceFields.AskVol: CleanField(msg, f, ref msg.AskVol); break;
						case PriceFields.BidPrice: CleanField(msg, f, ref msg.BidPrice); break;
						case PriceFields.BidVol: CleanField(msg, f, ref msg.BidVol); break;
						case PriceFields.Change: CleanField(msg, f, ref msg.Change); break;
						case PriceFields.ChangePercent: CleanField(msg, f, ref msg.ChangePercent); break;
						case PriceFields.CumulativeLastVol: CleanField(msg, f, ref msg.CumLastVol); break;
						case PriceFields.HighPrice: CleanField(msg, f, ref msg.HighPrice); break;
						case PriceFields.LastDateTime: CleanField(msg, f, ref msg.LastDateTime); break;
						case PriceFields.LastPrice: CleanField(msg, f, ref msg.LastPrice); break;
						case PriceFields.LastVol: CleanField(msg, f, ref msg.LastVol); break;
						case PriceFields.LowPrice: CleanField(msg, f, ref msg.LowPrice); break;
						case PriceFields.OpenInterest: CleanField(msg, f, ref msg.OpenInterest); break;
						case PriceFields.OpenPrice: CleanField(msg, f, ref msg.OpenPrice); break;
						case PriceFields.Settlement: CleanField(msg, f, ref msg.Settlement); break;
						case PriceFields.PendingSettlement: CleanField(msg, f, ref msg.PendingSettlement); break;
						case PriceFields.TotalVol: CleanField(msg, f, ref msg.TotalVol); break;
					}
				}
			}
		}

		/// <summary>
		/// Only a field that had a value is nulled and flagged: with fields BidPrice|AskPrice, a
		/// set BidPrice and a null AskPrice, BidPrice becomes null and Cleared gains only BidPrice.
		/// </summary>
		static void CleanField<T>(QuoteMsg msg, PriceFields field, ref T? value) where T : struct
		{
			if (value.HasValue)
			{
				value = null;
				// Bits are OR-ed in, so flags cleared by earlier calls stay set.
				msg.Cleared |= field;
			}
		}
	}
}

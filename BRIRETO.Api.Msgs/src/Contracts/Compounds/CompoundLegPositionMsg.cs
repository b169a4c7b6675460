/*
 * Carries one account's position in one contract leg: long and short quantities with average
 * prices, open trades, leg number, ratio and prior position, each field keyed by a Tag number.
 */
using System;
using System.Collections.Generic;

using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Accounts;


namespace BRIRETO.Api.Msgs.Contracts.Compounds {


	public class CompoundLegPositionMsg {
		[Tag( 1 )] public Int32 AccountID;
		[Tag( 2 )] public Int32 ContractID;

		[Tag( 3 )] public Int32 LongPosition;
		[Tag( 4 )] public Int32 ShortPosition;

		[Tag( 5 )] public Double AvgPriceLong;
		[Tag( 6 )] public Double AvgPriceShort;

		[Tag( 7 )] public DateTime Timestamp;
		/// <summary>
		/// No initializer, so null until assigned.
		/// </summary>
		[Tag( 8 )] public List<TransactionMsg> OpenTrades;
		[Tag( 9 )] public Int32 LegNo;
		[Tag( 10 )] public Int32 Ratio;
		[Tag( 11 )] public Int32 PrevPosition;
		[Tag( 12 )] public Double AvgPricePrev;
	}
}

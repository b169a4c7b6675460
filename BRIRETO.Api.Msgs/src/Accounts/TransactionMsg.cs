/*
 * Records one fill's quantity, price and timestamp as Tag-numbered public fields with no logic.
 */
using System;

namespace BRIRETO.Api.Msgs.Accounts
{
	public class TransactionMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int FillID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public int Quantity;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public DateTime Timestamp;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public double Price;
	}
}

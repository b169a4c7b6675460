/*
 * Holds an order's fixed attributes: user, account, side, contract, external flag, comments,
 * timestamp and an optional custom compound message from the Contracts namespace.
 */
using System;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Api.Msgs.Orders
{
	using BRIRETO.Api.Msgs.Contracts;
	
	public class OrderMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public int UserID;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public int AccountID;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public OrderSide Side;
		[BRIRETO.ProtoSharp.Tags.Tag(5)] public int ContractID;
		[BRIRETO.ProtoSharp.Tags.Tag(6)] public bool IsExternal;
		[BRIRETO.ProtoSharp.Tags.Tag(7)] public string Comments;
		[BRIRETO.ProtoSharp.Tags.Tag(8)] public System.DateTime Timestamp;
		/// <summary>
		/// CustomCompound is a reference field, so it stays null unless a caller sets it.
		/// </summary>
		[BRIRETO.ProtoSharp.Tags.Tag(9)] public CompoundMsg CustomCompound;
	}
}

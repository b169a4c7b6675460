/*
 * Carries one account's attributes as a data object with no behaviour. Each public field has a
 * numeric Tag attribute from BRIRETO.ProtoSharp, and the enum-typed fields take their types from
 * BRIRETO.Api.Values.Accounts.
 */
using System;
using BRIRETO.Api.Values.Accounts;

namespace BRIRETO.Api.Msgs.Accounts
{
	public class AccountMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;

		/// <summary>
		/// Tag numbering jumps from 1 to 3 here, so no field in this class uses tag 2.
		/// </summary>
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public string Spec;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public AccountType Type;
		[BRIRETO.ProtoSharp.Tags.Tag(5)] public int ClearingID;
		[BRIRETO.ProtoSharp.Tags.Tag(6)] public bool IsMargined;
		[BRIRETO.ProtoSharp.Tags.Tag(7)] public string UbixParty;
		[BRIRETO.ProtoSharp.Tags.Tag(8)] public bool IsReadOnly;
		[BRIRETO.ProtoSharp.Tags.Tag(9)] public int RiskProviderID;
		[BRIRETO.ProtoSharp.Tags.Tag(10)] public PostAllocationPermission PostAllocationPermission;
		[BRIRETO.ProtoSharp.Tags.Tag(11)] public int BaseCurrencyID;
		[BRIRETO.ProtoSharp.Tags.Tag(12)] public MarginAccountType MarginAccountType;
		[BRIRETO.ProtoSharp.Tags.Tag(13)] public bool MarginCallExempt;
		[BRIRETO.ProtoSharp.Tags.Tag(14)] public int MarginDisplayPercentage;
	}
}

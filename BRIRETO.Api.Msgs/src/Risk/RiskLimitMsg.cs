/*
 * Base class for risk limit messages: it holds the owner scope fields, status and flags, and
 * leaves the limit type and the emptiness test to subclasses. The owner constructor copies the
 * scope fields from a RiskLimitOwner, but it leaves ID, Status, Submitter, Compliance, IsDeleted
 * and ContractSymbol at their defaults.
 */
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Risk;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Risk
{
	public abstract class RiskLimitMsg
	{
		[Tag(1)] public int ID;
		[Tag(2)] public int ProviderId;
		[Tag(3)] public int? ContractId;
		[Tag(4)] public ContractKind? ContractKind;
		[Tag(5)] public string BaseSymbol;
		[Tag(6)] public int? ExchangeId;
		[Tag(7)] public int? AccountId;
		[Tag(8)] public AccountType? AccountType;
		[Tag(9)] public int? UserCategory;
		[Tag(10)] public bool Override;
		[Tag(11)] public RiskLimitStatus Status;
		[Tag(12)] public string Submitter;
		[Tag(13)] public bool Compliance;
		[Tag(14)] public bool IsDeleted;

		/// <summary>
		/// ParentBaseSymbol and ContractSymbol use tags 100 and 1024, far above the 1 to 14 range
		/// used by the other fields.
		/// </summary>
		[Tag(100)] public string ParentBaseSymbol;
		[Tag(1024)] public string ContractSymbol;

		public abstract LimitType LimitType { get; }
		public abstract bool IsEmpty { get; }

		protected RiskLimitMsg()
		{
		}

		protected RiskLimitMsg(RiskLimitOwner owner)
		{
			ProviderId = owner.ProviderId;
			AccountId = owner.AccountId;
			ContractId = owner.ContractId;
			ContractKind = owner.ContractKind;
			ExchangeId = owner.ExchangeId;
			BaseSymbol = owner.BaseSymbol;
			ParentBaseSymbol = owner.ParentBaseSymbol;
			UserCategory = owner.UserCategory;
			AccountType = owner.AccountType;
			Override = owner.Override;
		}
	}
}

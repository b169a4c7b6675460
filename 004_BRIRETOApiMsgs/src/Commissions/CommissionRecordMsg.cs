using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Commissions
{
	using BRIRETO.Api.Values.Accounts;
	using BRIRETO.Api.Values.Orders;

	public class CommissionRecordMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int BaseContractID;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public double Commissions;
	}
}

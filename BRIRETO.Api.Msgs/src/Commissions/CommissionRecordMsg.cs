
/*
 * Holds a commission amount keyed by base contract id; tag 2 is unused.
 */
namespace BRIRETO.Api.Msgs.Commissions
{

	public class CommissionRecordMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int BaseContractID;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public double Commissions;
	}
}

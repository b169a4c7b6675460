
/*
 * Associates a double-precision rate with a currency id, with no logic.
 */
namespace BRIRETO.Api.Msgs.InterestRates
{
	public class InterestRateMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int CurrencyID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public double Rate;
	}
}


/*
 * A Tag-numbered id and name pair for a currency.
 */
namespace BRIRETO.Api.Msgs.Currencies
{
	public class CurrencyMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public string Name;
	}
}

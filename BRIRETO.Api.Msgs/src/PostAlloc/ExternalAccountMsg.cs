/*
 * Names an external account by its spec, an optional clearing house id and a firm id.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.PostAlloc
{
	public class ExternalAccountMsg
	{
		[Tag(1)] public string Spec;
		[Tag(2)] public int? ClearingHouseID;
		[Tag(3)] public string FirmID;
	}
}

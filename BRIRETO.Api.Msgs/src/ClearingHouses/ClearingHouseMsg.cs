
/*
 * A Tag-numbered id and name pair for a clearing house.
 */
namespace BRIRETO.Api.Msgs.ClearingHouses
{
	public class ClearingHouseMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public string Name;
	}
}

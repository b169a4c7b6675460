/*
 * Holds a user's id, name, online flag and contact, plus UserPropertyMsg, a free-form pair of name
 * and value strings.
 */
namespace BRIRETO.Api.Msgs.Users
{
	public class UserMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public string Name;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public bool IsOnline;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public string Contact;
	}

	public class UserPropertyMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public string Name;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public string Value;
	}

}

/*
 * Describes a trader by id, name, category id, contact, accounts as AccountMsg and name-value
 * properties as UserPropertyMsg. TraderCategoryMsg gives each category an id and a name.
 */
using System.Collections.Generic;
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Msgs.Users;

namespace BRIRETO.Api.Msgs.Traders
{
	public class TraderMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public string Name;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public int CategoryID;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public List<AccountMsg> Accounts;
		[BRIRETO.ProtoSharp.Tags.Tag(5)] public List<UserPropertyMsg> Properties;
		[BRIRETO.ProtoSharp.Tags.Tag(6)] public string Contact;
	}

	public class TraderCategoryMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public string Name;
	}
}


/*
 * A Tag-numbered id and name pair for a notification channel.
 */
namespace BRIRETO.Api.Msgs.Messaging
{
	public class NotificationChannelMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public string Name;
	}
}

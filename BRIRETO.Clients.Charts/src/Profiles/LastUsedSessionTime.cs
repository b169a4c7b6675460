/*
 * Session time that also records the base symbol it was last used for.
 */
namespace BRIRETO.Clients.Charts.Profiles
{
	public class LastUsedSessionTime : SessionTime
	{
		[XmlSerializable]
		public string BaseSymbol = "";
	}
}

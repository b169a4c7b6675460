/*
 * Log ignores its text, and each call only increments the static sessionID counter.
 */
using System.ComponentModel;

namespace BRIRETO.Common.Utils
{
    [LicenseProvider(typeof(CustomLicenseProvider))]
	public class Logger
	{
		static int sessionID;

		static public void Log(string s)
		{
			sessionID++;
		}

		public Logger()
		{
			LicenseManager.Validate(typeof(Logger));
		}
	}
}

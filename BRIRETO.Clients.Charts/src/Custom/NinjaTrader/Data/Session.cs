/*
 * Cloneable set of session settings: next begin and end times, per-day sessions, a template name
 * and time zone values.
 */
using System;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    #region  Session
		
	public class Session : ICloneable
	{
		#region Properties
		public DateTime NextBeginTime
		{
			get; private set;
		}

		public DateTime NextEndTime
		{
			get; private set;
		}

		public SessionOfDay[] SessionsOfDay
		{
			get; set;
		}

		public string TemplateName
		{
			get; set;
		}

		public string TimeZone
		{
			get; set;
		}

		public object TimeZoneInfo
		{
			get; set;
		}
		#endregion

		#region Methods
		public object Clone()
		{
			// MemberwiseClone makes a shallow copy, so the clone shares the same SessionsOfDay
			// array and TimeZoneInfo object as the original.
			return MemberwiseClone();
		}
        #endregion
        public Session()
        {
           
        }
	}
	#endregion

}

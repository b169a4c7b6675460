/*
 * An ITimeArr that stores no times: each lookup calls the supplied delegate with the back index,
 * so results follow whatever the delegate reads at that moment.
 */
using System;
using BRIRETO.Clients.Charts.TimeSeries;

// ReSharper disable once CheckNamespace
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
	class LimitedTimeArr : ITimeArr
	{
		public delegate DateTime GetLimitedDelegate(int backIndex);

		private readonly GetLimitedDelegate GetLimited;

		public LimitedTimeArr(GetLimitedDelegate GetLimited)
		{
			this.GetLimited = GetLimited;
		}

		public DateTime this[int BackIndex] {
			get { return GetLimited(BackIndex); }
		}
	}
}

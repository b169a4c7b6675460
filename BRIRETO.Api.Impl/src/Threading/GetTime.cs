/*
 * Supplies local clock time for AdvanceApi's delayed-action due times.
 */
using System;

namespace BRIRETO.Api.Impl.Threading
{
	internal class GetTime : IGetTime
	{
		public DateTime Now()
		{
			return DateTime.Now;
		}
	}
}

/*
 * Exposes a TimeZone setting that can be both read and changed.
 */
using System;

namespace BRIRETO.Clients.WinForms.Classes.TimeZone
{
	public interface ITimeZoneProvider
	{
		TimeZone TimeZone { get; set; }
	}
}

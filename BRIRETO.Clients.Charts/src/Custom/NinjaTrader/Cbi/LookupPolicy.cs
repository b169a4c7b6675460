/*
 * Flags for instrument lookup; Provider | Repository equals 3 and selects both.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

[Flags]
public enum LookupPolicy
{
	Provider = 1,

	Repository = 2
}

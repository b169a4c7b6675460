/*
 * Flag categories for log messages; bit 8 is unused, so Order | Position equals 96.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

[Flags]
public enum LogCategory
{
	ATI = 1,

	Connection = 2,

	Default = 4,

	Execution = 16,

	Order = 32,

	Position = 64,

	Strategy = 128
}

/*
 * Holds a provider's commission items and a Min value, plus a UseGlobals flag that outside code
 * can only read.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	[TypeConverter]
	public partial class ProviderCommission : ICloneable
	{
		public CommissionItemCollection CommissionItems { get; private set; }

		public double Min { get; set; }

		public Provider Provider { get; set; }

		public bool UseGlobals { get; private set; }
	}
}

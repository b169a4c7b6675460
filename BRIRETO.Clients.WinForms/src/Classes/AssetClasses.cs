/*
 * Declares AssetClasses as bit flags that can be combined, for example Equity | Futures = 5.
 * AssetPolicyType is a one-member enum that XML names UIAssetClass.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Classes
{
	[Flags]
	public enum AssetClasses
	{
		Unknown = 0,
		Futures = 0x01,
		Forex = 0x02,
		Equity = 0x04,
		Crypto = 0x08,
		EquityAndFutures = Equity | Futures,
		TrueMainstreamAssets = Futures | Forex | Equity,
		/// <summary>
		/// All has the same value, 7, as TrueMainstreamAssets; the Crypto bit (8) is not part of
		/// it.
		/// </summary>
		All = Futures | Forex | Equity
	}

	[XmlType("UIAssetClass")]
	[TypeConverter(typeof(LocalizedEnumConverter))]
	public enum AssetPolicyType
	{
		Futures
	}
}

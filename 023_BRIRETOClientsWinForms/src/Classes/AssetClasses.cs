using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Classes
{
	[Flags]
	public enum AssetClasses
	{
		Futures = 0x01,
		Forex = 0x02,
		Equity = 0x04,
		All = Futures | Forex | Equity
	}

	[XmlType("UIAssetClass")]
	[TypeConverter(typeof(LocalizedEnumConverter))]
	public enum AssetPolicyType
	{
		Futures
	}
}

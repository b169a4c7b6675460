/*
 * XML-serializable margin calculator settings: named portfolios, each holding hypothetical orders
 * and positions. The lists start empty and are never null. Instance is a shared, writable static
 * config.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
	[XmlSerializable]
	public class PortfolioDescription
	{
		/// <summary>
		/// Name is written as an XML attribute, while the two lists become child elements.
		/// </summary>
		[XmlAttribute]
		public string Name;
		public List<HypoOrder> Orders = new List<HypoOrder>();
		public List<HypoPosition> Positions = new List<HypoPosition>();
	}

	[XmlSerializable]
	public class MarginCalculatorConfig
	{
		public static MarginCalculatorConfig Instance = new MarginCalculatorConfig();
		public List<PortfolioDescription> Portfolios = new List<PortfolioDescription>();
	}
}

/*
 * Holds the colors and on/off switches for highlighting orders and entry prices, each field
 * starting at the same value its DefaultValue attribute names. Clone gives an independent copy by
 * rebuilding every color from its Color value, so changes to the copy's color settings do not
 * reach the original.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using BRIRETO.WinForms.Colors;

namespace BRIRETO.Clients.WinForms.Controls
{
	[XmlSerializable]
	public class DOMColors
	{
		/// <summary>
		/// The string names a known color and must stay in step with the initializer below, or the
		/// declared default and the real starting value disagree.
		/// </summary>
		[DefaultValueAttribute(typeof(UIStoredColor), "Blue")]
		public UIStoredColor OCO = new UIStoredColor(Color.Blue);
		[DefaultValueAttribute(typeof(UIStoredColor), "Green")]
		public UIStoredColor TrailingStop = new UIStoredColor(Color.Green);
		[DefaultValueAttribute(typeof(UIStoredColor), "Fuchsia")]
		public UIStoredColor Stop = new UIStoredColor(Color.Fuchsia);
		[DefaultValueAttribute(typeof(UIStoredColor), "LightYellow")]
		public UIStoredColor LastPriceBackgroundColor = new UIStoredColor(Color.LightYellow);
		[DefaultValueAttribute(typeof(UIStoredColor), "PaleVioletRed")]
		public UIStoredColor EntryShortPriceColor = new UIStoredColor(Color.PaleVioletRed);
		[DefaultValueAttribute(typeof(UIStoredColor), "LightGreen")]
		public UIStoredColor EntryLongPriceColor = new UIStoredColor(Color.LightGreen);
		[DefaultValueAttribute(typeof(UIStoredColor), "RoyalBlue")]
		public UIStoredColor OrdersBuyColor = new UIStoredColor(Color.RoyalBlue);
		[DefaultValueAttribute(typeof(UIStoredColor), "LightBlue")]
		public UIStoredColor OrdersBuyStopColor = new UIStoredColor(Color.LightBlue);
		[DefaultValueAttribute(typeof(UIStoredColor), "OrangeRed")]
		public UIStoredColor OrdersSellColor = new UIStoredColor(Color.OrangeRed);
		[DefaultValueAttribute(typeof(UIStoredColor), "Salmon")]
		public UIStoredColor OrdersSellStopColor = new UIStoredColor(Color.Salmon);
		/// <summary>
		/// Both switches start true, matching their declared defaults.
		/// </summary>
		[DefaultValueAttribute(true)]
		public bool HighlightOrders = true;
		[DefaultValueAttribute(true)]
		public bool HighlightEntryPrice = true;
		/// <summary>
		/// Copies all twelve fields: the ten colors, each rebuilt from its Color value, and the two
		/// flags. A field added to the class must also be added here, or the clone keeps that
		/// field's default.
		/// </summary>
		public DOMColors Clone()
		{
			return new DOMColors() {
				OCO = new UIStoredColor(OCO.Color),
				Stop = new UIStoredColor(Stop.Color),
				TrailingStop = new UIStoredColor(TrailingStop.Color),
				LastPriceBackgroundColor = new UIStoredColor(LastPriceBackgroundColor.Color),
				EntryShortPriceColor = new UIStoredColor(EntryShortPriceColor.Color),
				EntryLongPriceColor = new UIStoredColor(EntryLongPriceColor.Color),
				OrdersBuyColor = new UIStoredColor(OrdersBuyColor.Color),
				OrdersBuyStopColor = new UIStoredColor(OrdersBuyStopColor.Color),
				OrdersSellColor = new UIStoredColor(OrdersSellColor.Color),
				OrdersSellStopColor = new UIStoredColor(OrdersSellStopColor.Color),
				HighlightEntryPrice = HighlightEntryPrice,
				HighlightOrders = HighlightOrders
			};
		}
	}
}

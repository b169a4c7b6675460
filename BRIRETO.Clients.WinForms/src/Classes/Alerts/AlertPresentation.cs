/*
 * Groups the ordered alert rules for one event keyword, and treats the first rule as the default.
 * Sound and Level read and write that rule. FirstConfigItem creates an empty rule on demand, so
 * reading either property on an unconfigured presentation adds an item. GetPriorityConfigs yields
 * the later rules in order and the first rule last.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Classes.Alerts
{
	[XmlSerializable]
	public class AlertPresentation : ICloneable, IComparable<AlertPresentation>
	{
		public List<AlertConfig> ConfigItems = new List<AlertConfig>();
		public EventType EventType;
		public string Keyword = string.Empty;
	    public const string saPriceAlert = "Price Alert";
        public const string saChannel = "Channel";
        public const string saMessage = "Chat Message";
        public const string saNewBar = "New Bar";

        public object Clone()
		{
            AlertPresentation ap = (AlertPresentation)MemberwiseClone();
			// Copies the list but not its items, so the clone and the source share the same
			// AlertConfig objects. Adding or removing rules on one does not affect the other, but
			// editing a rule does.
			ap.ConfigItems = new List<AlertConfig>(ConfigItems);
			return ap;
		}

		public int CompareTo(AlertPresentation other)
		{
			return Keyword.CompareTo(other.Keyword);
		}

		[XmlIgnore]
		public string Sound
		{
			get
			{
				return FirstConfigItem.Sound;
			}
			set
			{
				FirstConfigItem.Sound = value;
			}
		}

		[XmlIgnore]
		public PresentationLevel Level
		{
			get
			{
				return FirstConfigItem.Level;
			}
			set
			{
				FirstConfigItem.Level = value;
			}
		}

		public AlertConfig FirstConfigItem
		{
			get
			{
				if (ConfigItems.Count == 0)
				{
					ConfigItems.Add(new AlertConfig());
				}
				return ConfigItems[0];
			}
		}

		public IEnumerable<AlertConfig> GetPriorityConfigs()
		{
			for (var i = 1; i < ConfigItems.Count; i++)//priority first
			{
				yield return ConfigItems[i];
			}
			yield return FirstConfigItem;
		}

		public static string EventTypeToString(EventType et)
		{
			switch (et)
			{
				case EventType.AutoLiquidationExecution:
					return Resources.Localize("Monitoring: Exit & Lock");
				case EventType.AutoLiquidationWarning:
					return Resources.Localize("Monitoring: Warning");
				case EventType.LiquidationOnlyMode:
					return Resources.Localize("Monitoring: Liquidation Only");
				default:
					return CamelFormatter<EventType>.Instance.Format(et);
			}
		}

		public override string ToString()
		{
			// Shows the keyword plus the first rule's level, adding ", ..." when more rules exist,
			// as in "FillReceived (SoundOnly, ...)".
			return string.Format("{0} ({1})", Keyword, ConfigItems.Count == 0 ? "Not configured" : ConfigItems[0].Level + (ConfigItems.Count > 1 ? ", ..." : ""));
		}
	}
}

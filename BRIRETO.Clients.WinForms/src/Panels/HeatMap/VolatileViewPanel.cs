/*
 * Implements the volatile heat map panel, which keeps the blink interval and the alert-state
 * behaviour in step with the shared HeatMapConfiguration and persists one alert colour per trend.
 * The constructor pushes the stored configuration into the list view through the property setters,
 * which also write the values back. ReadState applies saved trend colours before restoring the
 * base settings, and WriteState writes the colour element ahead of the base element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors;
using BRIRETO.Clients.WinForms.Panels.HeatMap.Views;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Colors;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList.Colors;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap
{
    [BusinessPanel("Volatile View Panel")]
    public sealed class VolatileViewPanel : ViewPanelBase<VolatileListView, VolatileList, VolatileHeatMapView>
	{
		internal const AlertStateBehaviorType DefaultAlertStateBehaviorType = AlertStateBehaviorType.State;

		/// <summary>
		/// Built once from every defined behaviour, keyed by its type; two behaviours with the same
		/// type would make ToDictionary throw during type initialization.
		/// </summary>
		internal static readonly Dictionary<AlertStateBehaviorType, IAlertStateBehavior> Behaviors = AlertStateBehavior.GetDefinedBehaviors().ToDictionary(b => b.Type, b => b);

        private static readonly string VolatilityTrendColorsElementName = "VolatilityTrendColors";

        public int VolatileBlinkInterval
		{
			get { return ListView.VolatileBlinkInterval; }
			set { ListView.VolatileBlinkInterval = _configuration.VolatileBlinkInterval = value; }
		}

		public AlertStateBehaviorType AlertStateBehaviorType
		{
			get { return ListView.AlertStateBehaviorType; }
			set
			{
				// A value with no registered behaviour is ignored, leaving both the list view and
				// the configuration unchanged.
				if (Behaviors.TryGetValue(value, out var behavior))
				{
					_configuration.AlertStateBehaviorType = value;
					ListView.SetVolatilityStateBehavior(behavior);
				}
			}
		}

		private readonly HeatMapConfiguration _configuration = UIGlobal.Storage.Get<HeatMapConfiguration>();

		public VolatileViewPanel()
		{
			AlertStateBehaviorType = _configuration.AlertStateBehaviorType;
			VolatileBlinkInterval = _configuration.VolatileBlinkInterval;
		}

		public override void ReadState(XmlElement state)
		{
			if (TryGetDescendantNode(state, VolatilityTrendColorsElementName, out var trendNode))
			{
				var colorer = ListView.VolatilityColorer;

				foreach (var trend in Enum.GetValues(typeof(VolatilityTrend)).Cast<VolatilityTrend>())
				{
					if (TryGetDescendantNode(trendNode, trend.ToString(), out var colorNode))
					{
						// Colour elements are looked up by trend name; a trend with no saved
						// element keeps its current colour.
						var storedColor = new UIStoredColor { FullName = colorNode.InnerText };

						colorer.SetTrendColor(trend, storedColor.Color);
					}
				}

				ListView.RedrawVisibleItems(true);
			}

			base.ReadState(state);
		}

		public override void WriteState(XmlWriter state)
		{
			try
			{
				var colorer = ListView.VolatilityColorer;

				state.WriteStartElement(VolatilityTrendColorsElementName);

				foreach (var trend in GetValidVolatilityTrends())
				{
					state.WriteElementString(trend.ToString(), new UIStoredColor(colorer.GetTrendColor(trend)).FullName);
				}
			}
			finally
			{
				// The end element is written even if writing a colour fails, so the colour block
				// is always closed.
				state.WriteEndElement();
			}

			base.WriteState(state);
		}

		private static IEnumerable<VolatilityTrend> GetValidVolatilityTrends()
		{
			// None is skipped because the colorer holds no preset colour for it.
			return GFEnum<VolatilityTrend>.GetValues().Where(t => t != VolatilityTrend.None);
		}
	}
}

/*
 * Colours the background of alerted volatility rows by their trend while highlighting is on, and
 * defers to the base colorer otherwise.
 */
using System.Collections.Generic;
using System.Drawing;

using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.WinForms.ExtList.Colors;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
	public sealed class AlertedVolatilityColorer : Colorer<VolatilityState>
	{
		public bool IsHighlighted { get; set; } = true;

		public void SetTrendColor(VolatilityTrend trend, Color color)
		{
			_colors[trend] = color;
		}

		public Color GetTrendColor(VolatilityTrend trend)
		{
			// Only Negative and Positive are preset, so any other trend must be set first or this
			// lookup throws.
			return _colors[trend];
		}

		public override Color GetBackColor(VolatilityState item)
		{
			if (!IsHighlighted || !item.IsAlerted)
			{
				return base.GetBackColor(item);
			}

			return GetBackColor(item.GetVolatilityTrend());
		}

		private Color GetBackColor(VolatilityTrend trend)
		{
			// A trend without a colour, such as None unless it was set, falls back to the Positive
			// colour.
			if (!_colors.TryGetValue(trend, out var color))
			{
				return _colors[VolatilityTrend.Positive];
			}

			return color;
		}

		private readonly Dictionary<VolatilityTrend, Color> _colors = new()
		{
			{ VolatilityTrend.Negative, Color.Orange },
			{ VolatilityTrend.Positive, Color.Orange }
		};
	}
}

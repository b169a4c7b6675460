/*
 * Defines the style objects for chart series. ChartStyle adds a chart type and a marker to
 * LineProperties, and StockSeriesStyle adds price-up and price-down colors. SubseriesDef pairs a
 * name with a ChartStyle. DataSeriesStyles is a list of these definitions: it can be built from a
 * time series' subseries, searched by name and copied, and each copy clones every nested
 * ChartStyle so edits to it stay apart from the source.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Custom.Colors;
using System.ComponentModel;
using BRIRETO.Clients.Charts;

namespace BRIRETO.Clients.Charts.Details
{
    [XmlSerializable]
    public class StockSeriesStyle : ChartStyle
    {
        public StoredColor PriceDownColor { get; set; } = new StoredColor(Color.Transparent);

        public StoredColor PriceUpColor { get; set; } = new StoredColor(Color.Transparent);

    }

    [XmlSerializable]
    public class ChartStyle : LineProperties
	{
		public ChartStyle()
		{
		}

		private SeriesChartType _ChartType = SeriesChartType.Line;
		private MarkerStyle _MarkerStyle = MarkerStyle.Square;

		/// <summary>
		/// Copy constructor behind Clone: carries over chart type, color, width, dash style, marker
		/// and transparency.
		/// </summary>
		private ChartStyle(ChartStyle style)
			: this(style._ChartType, (Color)style.Color, style.Width, style.Style)
		{
			this._MarkerStyle = style._MarkerStyle;
			this.Transparency = style.Transparency;
		}

		/// <summary>
		/// Each constructor that takes a chart type sets Transparency to 5; the parameterless one
		/// leaves it as LineProperties sets it.
		/// </summary>
		public ChartStyle(SeriesChartType SeriesChartType, Color Color)
			: base(Color)
		{
			_ChartType = SeriesChartType;
			Transparency = 5;
		}

		public ChartStyle(SeriesChartType SeriesChartType, Color Color, int Width, System.Drawing.Drawing2D.DashStyle dashStyle)
			: base(Color, Width, dashStyle)
		{
			_ChartType = SeriesChartType;
			Transparency = 5;
		}

		/// <summary>
		/// Forces a solid dash and takes the marker from the argument instead of the Square
		/// default.
		/// </summary>
		public ChartStyle(SeriesChartType SeriesChartType, Color Color, int Width, MarkerStyle markerStyle)
			: base(Color, Width, System.Drawing.Drawing2D.DashStyle.Solid)
		{
			_ChartType = SeriesChartType;
			_MarkerStyle = markerStyle;
			Transparency = 5;
		}

		[XmlSerializable]
		public SeriesChartType ChartType
		{
			get { return _ChartType; }
			set
			{
				if (_ChartType != value)
				{
					// Stock is stored as OHLC, so ChartType never reads back as Stock;
					// RaiseChanged fires only when the incoming value differs from the current
					// one.
					if (value == SeriesChartType.Stock)
					{
						value = SeriesChartType.OHLC;
					}

					_ChartType = value;
					RaiseChanged();
				}
			}
		}

		[XmlSerializable]
		public MarkerStyle MarkerStyle
		{
			get { return _MarkerStyle; }
			set
			{
				if (_MarkerStyle != value)
				{
					_MarkerStyle = value;
					RaiseChanged();
				}
			}
		}

		/// <summary>
		/// Lets a plain Color stand wherever a ChartStyle is expected, giving a Line style in that
		/// color.
		/// </summary>
		public static implicit operator ChartStyle(Color Color)
		{
			return new ChartStyle(SeriesChartType.Line, Color);
		}

		public ChartStyle Clone()
		{
			return new ChartStyle(this);
		}
	}

	[XmlSerializable]
	public class SubseriesDef
	{
		public string Name = "";
		public ChartStyle Properties = new ChartStyle();

		public SubseriesDef()
		{
		}

		public SubseriesDef(string Name, ChartStyle ChartStyle)
		{
			this.Name = Name;
			this.Properties = ChartStyle;
		}

		public SubseriesDef(DataSeries ds)
		{
			Name = ds.Name;
			Properties = ds.Style;
		}

		public SeriesChartType ChartType
		{
			get { return Properties.ChartType; }
			set { Properties.ChartType = value; }
		}

		public SubseriesDef Clone()
		{
			// Copies Properties through ChartStyle.Clone, so the new definition does not share a
			// style object with this one.
			return new SubseriesDef(Name, Properties.Clone());
		}
	}

	[Editor(typeof (Lines.SubseriesSettingsEditor), typeof (UITypeEditor))]
	public class DataSeriesStyles : List<SubseriesDef>
	{
		public DataSeriesStyles()
		{
		}

		/// <summary>
		/// Adds one definition per subseries, in the order SubSeries yields them.
		/// </summary>
		public DataSeriesStyles(TimeSeriesBase tsb)
		{
			foreach (DataSeries ds in tsb.SubSeries)
			{
				Add(new SubseriesDef(ds));
			}
		}

		/// <summary>
		/// Linear search by exact name: returns the first matching definition's style, or null when
		/// no definition has that name.
		/// </summary>
		public ChartStyle this[String Name]
		{
			get
			{
				foreach (SubseriesDef subseriesDef in this)
				{
					if (subseriesDef.Name == Name)
					{
						return subseriesDef.Properties;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Deep copy: every SubseriesDef is cloned, which in turn clones its ChartStyle.
		/// </summary>
		public DataSeriesStyles Clone()
		{
			DataSeriesStyles dss = new DataSeriesStyles();

			foreach (SubseriesDef subseriesDef in this)
			{
				dss.Add(subseriesDef.Clone());
			}

			return dss;
		}
	}

}

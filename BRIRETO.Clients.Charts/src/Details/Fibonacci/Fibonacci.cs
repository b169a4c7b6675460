/*
 * A Fibonacci retracement drawing built on Line. The eight ratios in numbers give eight slots, and
 * each slot has an editable level value and a color, exposed as separate properties for the
 * property grid. A window of CountLevels slots starting at FirstLevel is shown; LineNames yields
 * one named, coloured entry per shown slot. An empty color falls back to the line's Color. The
 * stick-to-nearest mode finds Low/High or Open/Close values in the owner's history series and
 * snaps the two corners' Y values to them at the corners' X indices.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Common;
using BRIRETO.Clients.Charts.Utils;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Expressions;
using System.Xml.Serialization;

namespace BRIRETO.Clients.Charts.Details.Fibonacci
{
	public class Fibonacci : Line
	{
		/// <summary>
		/// The length of this shared ratio table, eight, sizes Colors and Levels and bounds
		/// CountLevels and FirstLevel. LineNames builds names from these ratios, not from Levels:
		/// 0.618 rounds to 62, which gives "Fibo62(id)".
		/// </summary>
		protected static double[] numbers = new[]
		                                    {
												0,		// #1
												0.236,	// #2
												0.382,	// #3
												0.5,	// #4
												0.618,	// #5
												1,		// #6
												1.618,	// #7
												2.618,	// #8
		                                    };
		/// <summary>
		/// An empty entry means the slot is drawn in the line's Color; see GetColor.
		/// </summary>
		[XmlSerializable]
		public StoredColor[] Colors = new StoredColor[numbers.Length];
		/// <summary>
		/// The constructor replaces this array with a copy of numbers, so editing a level never
		/// changes the shared table.
		/// </summary>
		[XmlSerializable]
		public double[] Levels = new double[numbers.Length];
		/// <summary>
		/// The default of 6 with FirstLevel 0 shows slots 0 to 5, which are the ratios 0 to 1.
		/// </summary>
		private int _CountLevels = numbers.Length - 2;
		private bool _Multicolor = true;
		private int _FirstLevel;
		protected StickMode _StickToNearest;
		/// <summary>
		/// Both anchors are set only by UpdateAnchoredSeries and stay null unless a stick mode
		/// finds both series.
		/// </summary>
		protected SeriesReference _AnchoredSeries1;
		protected SeriesReference _AnchoredSeries2;

		public Fibonacci()
		{
			LineStyle.Style = DashStyle.Dash;
			for (var i = 0; i < numbers.Length; i++)
			{
				Colors[i] = Color.Empty;
			}
			// Only slots 2 to 4 (0.382, 0.5 and 0.618) get their own colors; every other slot uses
			// the line's Color.
			Colors[2] = Color.Green;
			Colors[3] = Color.Yellow;
			Colors[4] = Color.Red;
			Levels = (double[]) numbers.Clone();
		}

		[XmlSerializable]
		[DisplayName("# levels")]
		[Category("Fibonacci")]
		public int CountLevels
		{
			get
			{
				return _CountLevels;
			}
			set
			{
				// Only values from 1 to 8 are accepted; any other value, or the current one, is
				// ignored without refreshing.
				if (_CountLevels != value && value > 0 && value <= numbers.Length)
				{
					_CountLevels = value;
					RaiseRefresh();
				}
			}
		}

		[XmlSerializable]
		[DisplayName("First level")]
		[Category("Fibonacci")]
		public int FirstLevel
		{
			get
			{
				return _FirstLevel;
			}
			set
			{
				// Only values from 0 to 6 are accepted, so at least two slots remain from the
				// first one to the end. FirstLevel plus CountLevels can still pass 8; LastLevel
				// clamps that.
				if (_FirstLevel != value && value >= 0 && value < numbers.Length - 1)
				{
					_FirstLevel = value;
					RaiseRefresh();
				}
			}
		}

		[XmlSerializable]
		[DisplayName("Multicolor")]
		[Category("Fibonacci, Colors")]
		[RefreshProperties(RefreshProperties.All)]
		public bool Multicolor
		{
			get
			{
				return _Multicolor;
			}
			set
			{
				if (_Multicolor != value)
				{
					_Multicolor = value;
					RaiseRefresh();
				}
			}
		}

		[XmlSerializable]
		[DisplayName("Stick to Nearest")]
		[Category("Fibonacci")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(StickMode.None)]
		public StickMode StickToNearest
		{
			get
			{
				return _StickToNearest;
			}

			set
			{
				if (_StickToNearest != value)
				{
					_StickToNearest = value;
					// Changing the mode clears both anchors and looks them up again for the new
					// mode.
					UpdateAnchoredSeries(null);
					RaiseRefresh();
				}
			}
		}

		/// <summary>
		/// Color0 to Color7 map slots 0 to 7 to the 1-based names shown in the grid.
		/// </summary>
		[DisplayName("Color #1")]
		[Category("Fibonacci, Colors")]
		public Color Color0
		{
			get
			{
				return GetColor(0);
			}
			set
			{
				SetColor(0, value);
			}
		}

		[DisplayName("Color #2")]
		[Category("Fibonacci, Colors")]
		public Color Color1
		{
			get
			{
				return GetColor(1);
			}
			set
			{
				SetColor(1, value);
			}
		}

		[DisplayName("Color #3")]
		[Category("Fibonacci, Colors")]
		public Color Color2
		{
			get
			{
				return GetColor(2);
			}
			set
			{
				SetColor(2, value);
			}
		}

		[DisplayName("Color #4")]
		[Category("Fibonacci, Colors")]
		public Color Color3
		{
			get
			{
				return GetColor(3);
			}
			set
			{
				SetColor(3, value);
			}
		}

		[DisplayName("Color #5")]
		[Category("Fibonacci, Colors")]
		public Color Color4
		{
			get
			{
				return GetColor(4);
			}
			set
			{
				SetColor(4, value);
			}
		}

		[DisplayName("Color #6")]
		[Category("Fibonacci, Colors")]
		public Color Color5
		{
			get
			{
				return GetColor(5);
			}
			set
			{
				SetColor(5, value);
			}
		}

		[DisplayName("Color #7")]
		[Category("Fibonacci, Colors")]
		public Color Color6
		{
			get
			{
				return GetColor(6);
			}
			set
			{
				SetColor(6, value);
			}
		}

		[DisplayName("Color #8")]
		[Category("Fibonacci, Colors")]
		public Color Color7
		{
			get
			{
				return GetColor(7);
			}
			set
			{
				SetColor(7, value);
			}
		}

		protected int LastLevel
		{
			get
			{
				// For example, with FirstLevel 5 and CountLevels 6, the result is min(7, 10) = 7,
				// so slots 5 to 7 are shown.
				return Math.Min(numbers.Length - 1, FirstLevel + CountLevels - 1);
			}
		}

		[DisplayName("Level #1")]
		[Category("Fibonacci, Levels")]
		public Double Level0
		{
			get
			{
				return Levels[0];
			}
			set
			{
				SetLevel(0, value);
			}
		}
		/// <summary>
		/// A refresh is raised only when the stored value actually changes.
		/// </summary>
		void SetLevel(int p, double value)
		{

			if (Levels[p] != value)
			{
				Levels[p] = value;
				RaiseRefresh();
			}
		}
		[DisplayName("Level #2")]
		[Category("Fibonacci, Levels")]
		public Double Level1
		{
			get
			{
				return Levels[1];
			}
			set
			{
				SetLevel(1, value);
			}
		}

		[DisplayName("Level #3")]
		[Category("Fibonacci, Levels")]
		public Double Level2
		{
			get
			{
				return Levels[2];
			}
			set
			{
				SetLevel(2, value);
			}
		}

		[DisplayName("Level #4")]
		[Category("Fibonacci, Levels")]
		public Double Level3
		{
			get
			{
				return Levels[3];
			}
			set
			{
				SetLevel(3, value);
			}
		}

		[DisplayName("Level #5")]
		[Category("Fibonacci, Levels")]
		public Double Level4
		{
			get
			{
				return Levels[4];
			}
			set
			{
				SetLevel(4, value);
			}
		}

		[DisplayName("Level #6")]
		[Category("Fibonacci, Levels")]
		public Double Level5
		{
			get
			{
				return Levels[5];
			}
			set
			{
				SetLevel(5, value);
			}
		}

		[DisplayName("Level #7")]
		[Category("Fibonacci, Levels")]
		public Double Level6
		{
			get
			{
				return Levels[6];
			}
			set
			{
				SetLevel(6, value);
			}
		}

		[DisplayName("Level #8")]
		[Category("Fibonacci, Levels")]
		public Double Level7
		{
			get
			{
				return Levels[7];
			}
			set
			{
				SetLevel(7, value);
			}
		}
		/// <summary>
		/// An empty color, or one whose Name is "0", is treated as unset and replaced by the line's
		/// Color.
		/// </summary>
		protected StoredColor GetColor(int p)
		{
			var result = Colors[p];
			Color resultColor = result;
			if (resultColor.IsEmpty || resultColor.Name == "0")
			{
				result = Color;
			}
			return result;
		}

		private void SetColor(int n, StoredColor value)
		{
			if (Colors[n] != value)
			{
				Colors[n] = value;
				RaiseRefresh();
			}
		}

		protected override CornerType Corners
		{
			get
			{
				return CornerType.Line;
			}
		}
		public override IEnumerable<ExpressionName> LineNames
		{
			get
			{
				// The loop runs from FirstLevel to LastLevel inclusive. Multicolor picks each
				// slot's color through GetColor; otherwise every entry gets LineStyle.Color.
				for (int i = FirstLevel; i <= LastLevel; i++)
				{
					var c = (Color)(Multicolor ? GetColor(i) : LineStyle.Color);
					yield return new ExpressionName(string.Format("Fibo{0}({1})",
						Math.Round(numbers[i] * 100), ID), c, this);
				}
			}
		}
		/// <summary>
		/// Both anchors are always cleared first. They stay null when there is no Owner, the mode
		/// is None, no history series exists, or the series has only one subseries with one Y
		/// value.
		/// </summary>
		protected virtual void UpdateAnchoredSeries(TimeSeriesBase tsb = null)
		{
			_AnchoredSeries1 = null;
			_AnchoredSeries2 = null;
			if (Owner == null || StickToNearest == StickMode.None)
			{
				return;
			}

			if (tsb == null)
			{
				tsb = GetTimeSeriesBase();
			}

			if (tsb != null)
			{
				if ((tsb.SubSeries.Count > 1 || tsb.MainSeries.CountY > 1))
				{
					foreach (var d in tsb.SubSeries)
					{
						if (!d.Visible)
						{
							continue;
						}

						// Each visible subseries is scanned by Y value name. Low and Open go to
						// anchor 1, and High and Close go to anchor 2, depending on the mode.
						for (int i = d.CountY, n = 0; n < i; n++)
						{
							switch (d.YValueNames[n])
							{
								case "Low":
									if (StickToNearest == StickMode.LowHigh ||
										_StickToNearest == StickMode.HighLow)
									{
										_AnchoredSeries1 =
											d.TimeSeries.GetReference(d.YValueNames[n]);
									}
									break;

								case "High":
									if (StickToNearest == StickMode.LowHigh ||
										_StickToNearest == StickMode.HighLow)
									{
										_AnchoredSeries2 =
											d.TimeSeries.GetReference(d.YValueNames[n]);
									}
									break;

								case "Open":
									if (StickToNearest == StickMode.OpenClose ||
										_StickToNearest == StickMode.CloseOpen)
									{
										_AnchoredSeries1 =
											d.TimeSeries.GetReference(d.YValueNames[n]);
									}
									break;

								case "Close":
									if (StickToNearest == StickMode.OpenClose ||
										_StickToNearest == StickMode.CloseOpen)
									{
										_AnchoredSeries2 =
											d.TimeSeries.GetReference(d.YValueNames[n]);
									}
									break;
							}

							// This break ends only the scan of the current subseries; the loop
							// over subseries carries on.
							if (_AnchoredSeries1 != null && _AnchoredSeries2 != null)
							{
								// nothing else should change: we got both: break
								break;
							}
						}
					}

					// Reversed modes swap the anchors. With HighLow, anchor 1 becomes High and
					// anchor 2 becomes Low, so Corner1 snaps to the High.
					if (_StickToNearest == StickMode.CloseOpen ||
						_StickToNearest == StickMode.HighLow)
					{
						var t = _AnchoredSeries1;
						_AnchoredSeries1 = _AnchoredSeries2;
						_AnchoredSeries2 = t;
					}
				}
			}
		}
		/// <summary>Changes corners to nearest high/low if enabled</summary>
		protected virtual void DoStickToNearest(TimeSeriesBase tsb = null, bool forceStick = false)
		{
			// If the mode is None, UpdateAnchoredSeries leaves both anchors null, so the method
			// returns at the next check even when forceStick is true.
			if (StickToNearest == StickMode.None && !forceStick)
			{
				return;
			}

			UpdateAnchoredSeries(tsb);

			if (_AnchoredSeries1 == null || _AnchoredSeries2 == null)
			{
				return;
			}

			var series1 = _AnchoredSeries1.DataSeries;
			var series2 = _AnchoredSeries2.DataSeries;
			// Each corner's X index is found in its own series, and the Y value at that point in
			// the anchor's YIndex column becomes the corner's Y.
			int local1 = series1.Find(Corner1.IndexX, true).LocalX;
			int local2 = series2.Find(Corner2.IndexX, true).LocalX;

			Corner1.Y = series1[local1][_AnchoredSeries1.YIndex];
			Corner2.Y = series2[local2][_AnchoredSeries2.YIndex];
		}
		/// <summary>
		/// Returns the first history series in the owner's list, or null if there is none. Owner
		/// must not be null; UpdateAnchoredSeries checks this before calling.
		/// </summary>
		protected TimeSeriesBase GetTimeSeriesBase()
		{
			foreach (var d in Owner.SeriesList)
			{
				if (d.TimeSeries is HistoryTimeSeries)
				{
					return d.TimeSeries;
				}
			}
			return null;
		}
	}
}

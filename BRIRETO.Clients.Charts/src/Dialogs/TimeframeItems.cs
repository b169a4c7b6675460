/*
 * Builds a per-bar table of every visible, non-colorer Y value on a chart. PreLoad must run first:
 * it stores the chart and collects column names paired with their source series. Load then adds
 * one row per master-series point, filling Indicators in the same order as Names, and picks a
 * formatter per column.
 */
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.ExtList;
using System;
using System.Collections.Generic;
using Series = BRIRETO.Clients.Charts.Details.DataSeries;

namespace BRIRETO.Clients.Charts.Dialogs
{
	internal class TimeframeItems :
		ExtList<TimeframeItem>
	{
		public readonly List<KeyValuePair<string, Series>> Names =
			new List<KeyValuePair<string, Series>>();
		public readonly List<FormatDelegate> Formats =
			new List<FormatDelegate>();

		public ChartControl Chart;
		public GeneralContractInfo Contract;

		#region **********   Public methods   **********

		public void PreLoad(ChartControl Chart)
		{
			this.Chart = Chart;
			this.Contract = Chart.CurrentProfile.MasterSeries.ContractInfo;

			Names.Clear();

			// The first visible history series gets no symbol suffix, because MultiSymbol is set
			// only after its names are added.
			bool MultiSymbol = false;

			foreach (TimeSeriesBase TimeSeries in Chart.CurrentProfile.TimeSeries)
				if (TimeSeries.Visible)
				{
					foreach (Series Source in TimeSeries.SubSeries)
						if (Source.Visible)
							if (!Source.IsColorer)
								foreach (int Y in Source.VisibleYs)
								{
									string Name = Source.YValueNames[Y];

									if (
										MultiSymbol &&
										TimeSeries is HistoryTimeSeries)
										Name += " " + (TimeSeries as HistoryTimeSeries).Symbol;

									Names.Add(new KeyValuePair<string, Series>(Name, Source));
								}

					if (TimeSeries is HistoryTimeSeries)
						MultiSymbol = true;
				}
		}

		public void Load()
		{
            Clear();

			IMasterSeries ABMS = Chart.AxisX.MasterSeries;

            for (int PointIndex = 0; PointIndex < ABMS.Count; PointIndex++)
			{
                TimeframeItem Bar = new TimeframeItem();

				Bar.Time = ABMS.GetIndex(PointIndex).Timestamp;
				Bar.Indicators = MakeIndicators(PointIndex);
				Bar.List = this;

				Add(Bar);
			}

			Formats.Clear();

			for (int i = 0; i < Names.Count; i++)
			{
				var Series = Names[i].Value;

				if (Series is StockDataSeries)
				{
					StockDataSeries DS = Series as StockDataSeries;
					Formats.Add(DS.AxisY.Formatter);
				}
				else
				{
					// If every value is NaN, Min stays above Max and Format stays empty.
					double Min = 1e12, Max = -1e12, DMin = 1e12;

					for (int j = 0; j < Count; j++)
					{
						double Indicator = this[j].Indicators[i];

						if (!Double.IsNaN(Indicator))
						{
							Min = Math.Min(Min, Indicator);
							Max = Math.Max(Max, Indicator);

							if (Indicator != 0.0)
								DMin = Math.Min(DMin, Math.Abs(Indicator));
						}
					}

					string Format = String.Empty;

					if (Min < Max)
					{
						// Example: Min 0 and Max 50 give log10(0.5) ≈ -0.30, floored to -1, so
						// FPOs = 2; DMin 0.05 then gives log10(0.0005) ≈ -3.3, so FPOs becomes 4
						// and the format is f4.
						double Decimals = Math.Log10((Max - Min) / 100.0);
						Decimals = Math.Floor(Decimals);

						int FPOs = Decimals <= 0.0 ? (int)(1.0 - Decimals) : 0;

						Decimals = Math.Log10(DMin / 100.0);

						if (Decimals <= 0.0)
							FPOs = (int)Math.Max(FPOs, 1.0 - Decimals);

						Format = "f" + FPOs.ToString();
					}

					// Format is declared inside the loop, so each delegate keeps its own column's
					// pattern.
					Formats.Add(delegate(double Value)
					{
						return Value.ToString(Format);
					});
				}
			}
		}

        private double[] MakeIndicators(int PointIndex)
        {
            double[] Result = new double[Names.Count];

			// NameIndex advances in the same nested order PreLoad used, so Result[i] matches
			// Names[i] while visibility is unchanged.
			int NameIndex = 0;

            foreach (TimeSeriesBase TimeSeries in Chart.CurrentProfile.TimeSeries)
				if (TimeSeries.Visible)
					foreach (Series Source in TimeSeries.SubSeries)
						if (Source.Visible)
							if (!Source.IsColorer)
							{
								DataPoint DP = Source.Find(PointIndex, false);

								foreach (int SourceIndex in Source.VisibleYs)
								{
									// A missing or empty point still fills one slot per visible Y,
									// keeping the columns aligned.
									if (DP == null || DP.Empty)
										Result[NameIndex++] = Double.NaN;
									else
										Result[NameIndex++] = DP[SourceIndex];
								}
							}

            return Result;
        }

		#endregion
	}
}

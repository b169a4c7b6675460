/*
 * Chart indicator that marks candles matching TA-Lib candlestick patterns. A derived type turns
 * patterns on through public bool fields named after the pattern methods; Recalculate finds these
 * by reflection against the shared CdlMethods table, runs each enabled pattern and, for every
 * non-zero hit, stores the pattern value and recolors both the source candle and the result point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;

namespace BRIRETO.Clients.Charts.Custom.TALib
{
	[TypeDescriptionProvider(typeof(CITypeDescriptionProvider))]
	public class TALibBaseCandlestick : Indicator
	{
		static TALibBaseCandlestick()
		{
			_taLibLoader = StaticAccess.TALibLoader;
		}

		private static SortedList<string, TALibMethod> _cdlMethods;
		private static readonly ITALibLoader _taLibLoader;

		[Browsable(true)]
		[Category("Appearance"),
		Editor(typeof(LineWidthEditor), typeof(UITypeEditor)),
		TypeConverter(typeof(LineWidthConverter))]
		public int Width
		{
			get { return MainSeries.Style.Width; }
			set
			{
				// Negative widths and unchanged values are ignored; only a real change calls
				// OnStyleChanged.
				if (MainSeries.Style.Width != value && value > -1)
				{
					MainSeries.Style.Width = value;
					OnStyleChanged();
				}
			}
		}

		private bool _includeCandlestickBody = true;
		[XmlSerializable]
		[DisplayName("Incl. Candle Body"), Category("Appearance"),
		Description("Fill body with new color")]
		[TypeConverter(typeof(BoolOnOffConverter))]
		public bool IncludeCandlestickBody
		{
			get { return _includeCandlestickBody; }
			set
			{
				if (IncludeCandlestickBody != value)
				{
					_includeCandlestickBody = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		private double _penetration = 0.3;
		[XmlSerializable]
		[DisplayName("Penetration"), Category("Common Settings"),
		Description("Percentage of penetration of a candle within another candle")]
		public double optInPenetration
		{
			get { return _penetration; }
			set
			{
				if (!_penetration.EqualDouble(value))
				{
					_penetration = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>
		/// Built on first read and cached in a static field: keeps core methods returning a type
		/// named RetCode whose name starts with Cdl, keyed by method name, so Add throws if two
		/// accepted methods share a name.
		/// </summary>
		internal static SortedList<string, TALibMethod> CdlMethods
		{
			get
			{
				if (_cdlMethods != null)
					return _cdlMethods;

				var methods = new SortedList<string, TALibMethod>();
				foreach (var methodInfo in _taLibLoader.TypeCoreClass.GetMethods())
				{
					if (methodInfo.ReturnType.Name != "RetCode")
						continue;
					if (!methodInfo.Name.StartsWith("Cdl"))
						continue;

					var method = _taLibLoader.CreateMethod(methodInfo);
					if (method != null)
						methods.Add(methodInfo.Name, method);
				}
				_cdlMethods = methods;
				return _cdlMethods;
			}
		}

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return new[] { new DataSeries(this, "Clr", new ChartStyle(SeriesChartType.Point, System.Drawing.Color.Red)) };
			}
		}

		public TALibBaseCandlestick()
		{
		}

		public override void Recalculate(RecalculateArg arg)
		{
			var type = GetType();

			List<TALibMethod> enabled = new List<TALibMethod>();
			foreach (var pair in CdlMethods)
			{
				// Looks up a field with the exact method name on the runtime type; a missing or
				// non-bool field leaves that pattern disabled.
				var field = type.GetField(pair.Key);
				if (field == null || field.FieldType != typeof(System.Boolean))
					continue;
				if ((bool)field.GetValue(this))
					enabled.Add(pair.Value);
			}
			// Clears values and colors in [Start, End) first, so points that no longer match lose
			// their mark.
			for (int i = arg.Start; i < arg.End; i++)
			{
				arg.RArray[i, 0] = double.NaN;
				arg.Result.PointStyles[i, SeriesOrder.Direct].ExternalColor = Color.Empty;
			}

			if (enabled.Count <= 0)
				return;

			foreach (var tALibMethod in enabled)
			{
				int begIndx;
				int len;
				var rows = tALibMethod.Invoke(this, arg, 100, out begIndx, out len);
				if (rows == null)
					continue;

				// The pattern output is the int[] at the end of the argument array; it starts at
				// begIndx, which can lie before arg.Start because Invoke reaches back by the
				// lookback.
				int[] results = (int[])rows[rows.Length - 1];
				for (int i = 0; i < len; i++)
				{
					var v = results[i];
					var sIndx = i + begIndx;
					if (v == 0)
						continue;
					var extColoring = new ExternalColoring((Color)Color, IncludeCandlestickBody);

					var style = arg.Input.PointStyles[sIndx, SeriesOrder.Direct];
					style.ExternalColor = extColoring;
					// Widens the candle by the indicator's extra width, e.g. source width 3 and
					// own width 2 give 4.
					style.Width = Source.MainSeries.Style.Width + MainSeries.Style.Width - 1;

					arg.RArray[sIndx, 0] = v;
					arg.Result.PointStyles[sIndx, SeriesOrder.Direct].ExternalColor = extColoring;
				}
			}
		}
	}
}

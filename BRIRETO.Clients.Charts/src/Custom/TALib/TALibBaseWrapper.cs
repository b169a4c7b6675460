/*
 * Chart indicator that wraps one TA-Lib function chosen by the metadata token a derived type
 * returns. The constructor resolves the method through the shared loader and runs its map's
 * initialization; Recalculate invokes it over the requested range and writes each output array
 * into its own result column, while DefaultSubseries names those columns from the method's output
 * names. The title lists the current parameter values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.WinForms.Classes;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;

namespace BRIRETO.Clients.Charts.Custom.TALib
{
	[TypeDescriptionProvider(typeof(CITypeDescriptionProvider))]
	public class TALibBaseWrapper : Indicator
	{
		private readonly LogWriter _log;
		private TALibMethod _TALibMethod;
		private int _metadataToken;
		private readonly ITALibLoader _taLibLoader = StaticAccess.TALibLoader;

		public TALibBaseWrapper()
		{
			// GetMetadataToken is virtual and called from this constructor, so a derived override
			// runs before the derived constructor body.
			_metadataToken = GetMetadataToken();
			CreateMethod();

			_TALibMethod?.Map.Initialization?.Invoke(this);

			_log = new LogWriter(StaticAccess.FileChartLogStorage, this);
		}

		public override string Title => CreateTitle(this);

		private string CreateTitle(Indicator indicator)
		{
			var permission = new ReflectionPermission(PermissionState.Unrestricted);
			permission.Assert();
			try
			{
				string str = "";
				IReadOnlyList<PropFieldAggregator> propFieldAggregators = indicator.Context.
				PropFieldAggregators;
				for (int i = 0; i < propFieldAggregators.Count; i++)
				{
					object value = propFieldAggregators[i].GetValue(indicator, null);
					string input = string.Empty;
					if (value is Expressions.Expression)
					{
						input = (value as Expressions.Expression).Text;
					}
					else if (value != null)
					{
						input = value.ToString();
					}
					str = str + input + ", ";
				}
				if (!string.IsNullOrEmpty(str))
				{
					// Drops the trailing ", " separator; e.g. values 14 and 2 give ShortName(14,
					// 2), and no parameters give ShortName().
					str = str.Substring(0, str.Length - 2);
				}
				return indicator.ShortName + "(" + str + ")";
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		protected virtual int GetMetadataToken()
		{
			return -1;
		}

		private TALibMethod TALibMethod
		{
			get
			{
				// Retries only for a positive token; CreateMethod sets the token to -1 on failure,
				// so a missing method is not looked up again.
				if (_TALibMethod == null && _metadataToken > 0)
				{
					CreateMethod();
				}
				return _TALibMethod;
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			if (TALibMethod == null)
			{
				return;
			}
			int begIndx = 0;
			int len = 0;
			object[] rows = null;

			try
			{
				rows = TALibMethod.Invoke(this, arg, 100, out begIndx, out len);
			}
			catch (Exception exc)
			{
				_log.Error("Please check parameters: " + exc.Message);
			}
			if (rows != null)
			{
				int begIndx_ = (int)rows[rows.Length - 2 - TALibMethod.Results.Count];
				// The outputs are the last Results.Count entries; counting iRes down maps them in
				// order to columns, e.g. with three outputs rows[Length-3] goes to column 0 and
				// rows[Length-1] to column 2.
				for (int iRes = TALibMethod.Results.Count - 1; iRes >= 0; iRes--)
				{
					double[] results = (double[])rows[rows.Length - 1 - iRes];
					// Starts at arg.Start, skipping earlier outputs from the lookback window; zero
					// values are skipped and leave the column's existing value.
					for (int i = Math.Max(0, arg.Start - begIndx); i < (len); i++)
					{
						var v = results[i];
						var sIndx = i + begIndx;
						if (v == 0)
							continue;
						arg.RArray[sIndx, (TALibMethod.Results.Count - 1 - iRes)] = v;
					}
				}
			}
		}

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				if (TALibMethod == null)
				{
					return new DataSeries[0];
				}
				DataSeries[] dataSeries = new DataSeries[TALibMethod.Results.Count];
				for (int i = 0; i < TALibMethod.Results.Count; i++)
				{
					// A first output named outReal takes the indicator's ShortName; other names
					// lose their out prefix, e.g. outMACDSignal becomes MACDSignal.
					var title = TALibMethod.Results[i];
					if (i == 0 && title == "outReal")
						title = ShortName;
					else if (title.StartsWith("out"))
						title = title.Substring(3);
					dataSeries[i] = new DataSeries(this, title,
						TALibMethod.Map.ChartStyle ?? new ChartStyle());
				}
				return dataSeries;
			}
		}

		private void CreateMethod()
		{
			_TALibMethod = _taLibLoader.GetMethod(_metadataToken);
			if (_TALibMethod == null)
			{
				_metadataToken = -1;
			}
		}
	}
}

/*
 * Exposes chart and host state to EL scripts as read-only properties, each mapped to an EL name by
 * ELSynonym. Chart geometry comes from the Area helper: a strategy is resolved through
 * MasterSeries.MainSeries, and any other indicator through MainSeries. AxisY is only looked up
 * when Area is present, so every geometry property falls back to 0 when the series has no assigned
 * area. Most of the other properties are fixed constants. StrategyAuto and IntrabarOrder depend on
 * whether the indicator implements IStrategy.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    using BRIRETO.Clients.Charts.Custom.EL.Compiler;
    using BRIRETO.Clients.Charts.Custom.Strategy;

    public class AppInfo
    {
        /// <summary>
        /// Indicator whose series locate the chart area and axes; strategies are reached through
        /// their master series.
        /// </summary>
        private readonly CustomIndicatorInternal Indicator;

        internal AppInfo(CustomIndicatorInternal Indicator)
        {
            this.Indicator = Indicator;
        }

        /// <summary>
        /// May return null when the series is not assigned to an area, so every caller checks it
        /// before reading the chart.
        /// </summary>
        private BRIRETO.Clients.Charts.Details.Area Area
        {
            get
            {
                if (Indicator is IStrategy)
                    return Indicator.MasterSeries.MainSeries.AssignedArea;
                else
                    return Indicator.MainSeries.AssignedArea;
            }
        }

        private BRIRETO.Clients.Charts.Details.AxisY AxisY
        {
            get
            {
                BRIRETO.Clients.Charts.Details.AxisY res = null;
                // Area is checked first, so the axis reads as null whenever the area is missing,
                // even if the series itself holds an axis.
                if (Area != null)
                {
                    if (Indicator is IStrategy)
                        res = Indicator.MasterSeries.MainSeries.AxisY;
                    else
                        res = Indicator.MainSeries.AxisY;
                }

                return res;
            }
        }

        //property ApplicationType: Integer;
        [ELSynonym("aiApplicationType")]
        public int ApplicationType
        {
            get
            {
                // Always reports 1, whatever the chart or indicator.
                return 1;
            }
        }

        //property BarSpacing: Integer;
        [ELSynonym("aiBarSpacing")]
        public int BarSpacing
        {
            get
            {
                if (Area == null)
                    return 0;

                // Width of one bar slot in pixels, measured as the distance between X positions 0
                // and 1; for example 100.0 and 108.6 gives 8, because the cast truncates.
                var axisX = Area.Chart.AxisX;
                return (int)(axisX.PositionToPixels(1) - axisX.PositionToPixels(0));
            }
        }

        //property HighestDispValue: Integer;
        [ELSynonym("aiHighestDispValue")]
        public int HighestDispValue
        {
            get
            {
                if (AxisY != null)
                    return (int)AxisY.Maximum;
                else
                    return 0;
            }
        }

        //property LeftDispDateTime: TDateTime;
        [ELSynonym("aiLeftDispDateTime")]
        public double LeftDispDateTime
        {
            get
            {
                if (Area == null)
                    return 0;

                var axisX = Area.Chart.AxisX;
                // ViewPosition is the left edge of the visible range; the timestamp there is
                // returned as an OLE Automation date, which counts days with the time as a
                // fraction.
                var timeVal = axisX.GetTimestamp(axisX.ViewPosition);
                return timeVal.ToOADate();
            }
        }

        //property LowestDispValue: Integer;
        [ELSynonym("aiLowestDispValue")]
        public int LowestDispValue
        {
            get
            {
                if (AxisY != null)
                    return (int)AxisY.Minimum;
                else
                    return 0;
            }
        }

        //property MacroEnabled: Integer;
        [ELSynonym("aiMacroEnabled")]
        public int MacroEnabled
        {
            get { return (int)0; }
        }

        //property MacroConf: Integer;
        [ELSynonym("aiMacroConf")]
        public int MacroConf
        {
            get { return (int)0; }
        }

        //property OptionStationPane: Integer;
        [ELSynonym("aiOptionStationPane")]
        public int OptionStationPane
        {
            get { return (int)0; }
        }

        //property PLofAcctCurrency: Integer;
        [ELSynonym("aiPLofAcctCurrency")]
        public int PLofAcctCurrency
        {
            get { return (int)0; }
        }

        //property RightDispDateTime: TDateTime;
        [ELSynonym("aiRightDispDateTime")]
        public double RightDispDateTime
        {
            get
            {
                if (Area == null)
                    return 0;

                var axisX = Area.Chart.AxisX;
                // The right edge is the left edge plus the visible width ViewSize, converted the
                // same way as LeftDispDateTime.
                var timeVal = axisX.GetTimestamp(axisX.ViewPosition + axisX.ViewSize);
                return timeVal.ToOADate();
            }
        }

        //property Row: Integer;
        [ELSynonym("aiRow")]
        public int Row
        {
            get { return 0; }
        }

        //property SpaceToRight: Integer;
        [ELSynonym("aiSpaceToRight")]
        public int SpaceToRight
        {
            get { return 0; }
        }

        //property PercentChange: Integer;
        [ELSynonym("aiPercentChange")]
        public int PercentChange
        {
            get { return 0; }
        }

        //property Optimizing: Integer;
        [ELSynonym("aiOptimizing")]
        public int Optimizing
        {
            get { return 0; }
        }

        //property StrategyAuto: Integer;
        [ELSynonym("aiStrategyAuto")]
        public int StrategyAuto
        {
            // 1 for any indicator that implements IStrategy, otherwise 0.
            get { return Indicator is IStrategy ? 1 : 0; }
        }

        //property StrategyAutoConf: Integer;
        [ELSynonym("aiStrategyAutoConf")]
        public int StrategyAutoConf
        {
            get { return 0; }
        }

        //property AppId: Integer;
        [ELSynonym("aiAppId")]
        public int AppId
        {
            get { return 0; }
        }

        //property IntrabarOrder: Integer;
        [ELSynonym("aiIntrabarOrder")]
        public int IntrabarOrder
        {
            // 1 only when the indicator is a strategy and its Intrabar flag is set; every other
            // case gives 0.
            get { return Indicator is IStrategy ? (Indicator as IStrategy).Intrabar ? 1 : 0 : 0; }
        }

        //property RealTimeCalc: Integer;
        [ELSynonym("aiRealTimeCalc")]
        public int RealTimeCalc
        {
            get { return 0; }
        }

        //function GetAppInfo(Info: Integer<AppInfoEnum>) : Variant;
        [ELSynonym("GetAppInfo")]
        public T Get<T>(T v)
        {
            // Returns its argument unchanged, so GetAppInfo yields whatever value its argument
            // expression has already produced.
            return v;
        }
    }
}

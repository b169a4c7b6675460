/*
 * Property-grid converters of chart settings: expandable settings objects, "Auto" for an unset
 * (NaN) axis limit or a zero time interval, the chart types a series can draw, the data a
 * drawing or an indicator can be anchored to or read, and the historical period of an indicator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Converters
{
    public class GridSettingsConverter : LocalizedExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is GridSettings)
                return string.Empty;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class AreaProfileConverter : LocalizedExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is AreaProfile area)
                return area.Title;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>Shows and reads axis settings as "lower-upper", each limit a number or "auto".</summary>
    public class AxisSettingsConverter : LocalizedExpandableObjectConverter
    {
        private const string Auto = "auto";

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string text))
                return base.ConvertFrom(context, culture, value);
            var parts = text.Split(new[] { '-' }, 2);
            return new AxisSettings { LowerBound = Parse(parts[0]), UpperBound = parts.Length > 1 ? Parse(parts[1]) : double.NaN };
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is AxisSettings settings)
                return Format(settings.LowerBound) + "-" + Format(settings.UpperBound);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private static double Parse(string text)
        {
            return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : double.NaN;
        }

        private static string Format(double value)
        {
            return double.IsNaN(value) ? Auto : value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A double where NaN stands for automatic and shows as "Auto".</summary>
    public class DoubleNanValueConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double d && double.IsNaN(d))
                return Resources.Localize("Auto");
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text && (text.Trim().Length == 0 || string.Equals(text.Trim(), Resources.Localize("Auto"), StringComparison.CurrentCultureIgnoreCase)))
                return double.NaN;
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>An interval in minutes where 0 stands for automatic and shows as "Auto".</summary>
    public class TimeIntervalValueConverter : Int32Converter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is int i && i == 0)
                return Resources.Localize("Auto");
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text && (text.Trim().Length == 0 || string.Equals(text.Trim(), Resources.Localize("Auto"), StringComparison.CurrentCultureIgnoreCase)))
                return 0;
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>The chart types offered for a series are those its main data series can draw.</summary>
    public class ChartTypeConverter : LocalizedEnumConverter
    {
        public ChartTypeConverter()
            : base(typeof(SeriesChartType))
        {
        }

        public ChartTypeConverter(Type type)
            : base(type)
        {
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var series = (context?.Instance as TimeSeriesBase)?.MainSeries;
            return series == null ? base.GetStandardValues(context) : new StandardValuesCollection(series.AvailableSeriesTypes.ToArray());
        }
    }

    /// <summary>A drawing object's anchor: one value of a series of the chart, by its title.</summary>
    public class SeriesReferenceConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
                return GetReferences(context).FirstOrDefault(r => r.Title == text);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value?.ToString() ?? string.Empty;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(GetReferences(context).ToArray());
        }

        private static IEnumerable<SeriesReference> GetReferences(ITypeDescriptorContext context)
        {
            var profile = (context?.Instance as DrawingObject)?.Owner?.Chart.CurrentProfile;
            if (profile == null)
                yield break;
            foreach (var ts in profile.TimeSeries)
                foreach (DataSeries ds in ts.SubSeries)
                    for (int i = 0; i < ds.CountY; i++)
                        yield return new SeriesReference(ds, ds.CountY > 1 ? i : -1);
        }
    }

    /// <summary>
    /// The inputs an indicator can read: each value of each series of its chart that fits the
    /// indicator's source scale and source categories, not counting the indicator itself nor the
    /// indicators that read it.
    /// </summary>
    public class DataFeedConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var indicator = context?.Instance as Indicator;
            return new StandardValuesCollection(indicator == null ? new List<string>() : GetStandardValues(indicator));
        }

        public static List<string> GetStandardValues(Indicator indicator)
        {
            var result = new List<string>();
            var profile = indicator.Profile;
            if (profile == null)
                return result;
            var context = indicator.Context;
            var categories = string.IsNullOrEmpty(context?.SourceCategories)
                ? new string[0]
                : context.SourceCategories.Split(',').Select(c => c.Trim()).ToArray();
            foreach (var ts in profile.TimeSeries)
            {
                if (ts == null || DependsOn(ts, indicator))
                    continue;
                if (context?.SourceScale == AreaScale.Stock)
                {
                    if (ts is HistoryTimeSeries)
                        result.Add(ts.Title);
                    continue;
                }
                if (context != null && context.SourceScale != AreaScale.Any && context.SourceScale != ts.Scale)
                    continue;
                if (categories.Length > 0 && !(ts is Indicator source && categories.Contains(source.Context?.Name)))
                    continue;
                if (ts.SubSeries.Count == 1 && ts.MainSeries.CountY == 1)
                {
                    result.Add(ts.Title);
                    continue;
                }
                foreach (DataSeries ds in ts.SubSeries)
                    foreach (var name in ds.CountY > 1 ? ds.YValueNames.Take(ds is StockDataSeries ? ds.AllCountY : ds.CountY) : new[] { ds.Name })
                        result.Add(name + ":" + ts.Title);
            }
            return result;
        }

        private static bool DependsOn(TimeSeriesBase ts, Indicator indicator)
        {
            for (var s = ts; s != null; s = (s as Indicator)?.Source)
                if (ReferenceEquals(s, indicator))
                    return true;
            return false;
        }
    }

    /// <summary>An indicator's historical period as "N Days" (Bars, Days or Weeks).</summary>
    public class DataRangeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string text))
                return base.ConvertFrom(context, culture, value);
            var parts = text.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return new DataRange(DataRange.RangeType.Days, 0, false);
            int count = int.Parse(parts[0], culture ?? CultureInfo.CurrentCulture);
            var kind = parts.Length > 1 && Enum.TryParse(parts[1], true, out DataRange.RangeType k) ? k : DataRange.RangeType.Days;
            return new DataRange(kind, count, true);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DataRange range)
                return range.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>Picks the kind of an indicator's historical period from a drop-down list.</summary>
    public class DataRangeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider?.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;
            if (service == null || !(value is DataRange range))
                return value;
            var list = new System.Windows.Forms.ListBox { BorderStyle = System.Windows.Forms.BorderStyle.None, Height = 60 };
            foreach (DataRange.RangeType kind in Enum.GetValues(typeof(DataRange.RangeType)))
                list.Items.Add(kind);
            list.SelectedItem = range.Range;
            list.Click += (s, e) => service.CloseDropDown();
            service.DropDownControl(list);
            using (list)
                return list.SelectedItem is DataRange.RangeType selected ? new DataRange(selected, range.Value, true) : value;
        }
    }
}

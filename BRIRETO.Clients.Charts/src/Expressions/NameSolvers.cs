/*
 * Name solvers turn names written in chart expressions (series values, contract properties, drawn
 * lines) into identifiers and remember which ones were used. Flush then writes C# source text for
 * each scope: using directives, field declarations, and constructor statements that fill those
 * fields from `root`. Translate has to run before Flush, or the recorded lists are empty.
 * LineReference, TrendReference and SeriesReferenceWrapper are the field types that text builds;
 * each reads a chart value at a bar counted back from the latest bar. NamesComboBox lists the
 * names offered by a calculator's non-functional solvers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.Charts.Expressions
{
    /// <summary>
    /// Each distinct name gets a numbered identifier in first-use order, so "Close", "Open",
    /// "Close" translate to __Series_0, __Series_1, __Series_0.
    /// </summary>
    internal class SeriesNameSolver : NameSolver
    {
        private readonly ChartProfile _chart;
        /// <summary>
        /// A name's position in this list is the number in its identifier, so entries are only ever
        /// appended; Flush walks the list in the same order to declare and fill matching fields.
        /// </summary>
        private readonly List<String> _seriesImpl = new List<String>();

        public SeriesNameSolver(ChartProfile chart)
        {
            _chart = chart;
        }

        public String Translate(String name, NameType nameType)
        {
            Int32 index = _seriesImpl.IndexOf(name);
            if (index == -1)
            {
                _seriesImpl.Add(name);
                index = _seriesImpl.Count - 1;
            }
            return String.Format("__Series_{0}", index);
        }

        public Boolean KnownName(String name, NameType nameType)
        {
            if (nameType == NameType.Parameterized)
                return false;
            // A name is known only when the chart can resolve it as a reference; parameterized
            // names are always rejected.
            return _chart.FindReference(name) != null;
        }

        public void Flush(FlushScope scope, TextWriter writer)
        {
            if (scope == FlushScope.Class)
            {
                Int32 number = 0;
                // The counter starts at zero and advances once per entry, so each declared field
                // number equals the index Translate handed out.
                _seriesImpl.ForEach((name) => writer.WriteLine("{0} __Series_{1};", typeof(SeriesReferenceWrapper).Name, number++));
            }
            else if (scope == FlushScope.Constructor)
            {
                Int32 number = 0;
                // Each field wraps the reference that `root` resolves from the original expression
                // name.
                _seriesImpl.ForEach((name) => writer.WriteLine("__Series_{0} = new {1}(root.FindReference(\"{2}\"));", number++, typeof(SeriesReferenceWrapper).Name, name));
            }
            else if (scope == FlushScope.Namespace)
            {
                // Writes using directives for the namespaces of the types the emitted text refers
                // to.
                Type[] namespaces = new Type[] { typeof(TimeSeriesBase), typeof(SeriesReferenceWrapper), typeof(ChartProfile) };
                foreach (Type type in namespaces)
                    writer.WriteLine("using " + type.Namespace + ";");
            }
        }

        public IEnumerable<ExpressionName> Names
        {
            get
            {
                // For every visible sub-series and each of its Y values, yields the reference
                // title. Master-series values are also offered first under their plain Y value
                // name, so they appear twice.
                foreach (var series in _chart.TimeSeries)
                    foreach (var extSeries in series.SubSeries.Where(extSeries => extSeries.Visible))
                        for (Int32 index = 0; index < extSeries.CountY; ++index)
                        {
                            if (series == _chart.MasterSeries)
                                yield return new ExpressionName(extSeries.YValueNames[index], extSeries.Style.Color, extSeries);
                            SeriesReference reference = new SeriesReference(extSeries, index);
                            yield return new ExpressionName(reference.Title, extSeries.Style.Color, extSeries);
                        }
            }
        }

        public String Namespace => "Series and Indicators";

        public Boolean Functional => false;

        public Boolean CaseSensitive => true;
    }

    /// <summary>
    /// Offers two fixed names, tick and dpp, matched case-insensitively. Translate lowercases, so
    /// "TICK" becomes "tick", which is the field name Flush declares.
    /// </summary>
    internal class ContractPropertiesNameSolver : NameSolver
    {
        public String Translate(String name, NameType nameType)
        {
            return name.ToLower();
        }

        public Boolean KnownName(String name, NameType nameType)
        {
            if (nameType != NameType.Parameterized)
            {
                name = name.ToLower();
                return name == "tick" || name == "dpp";
            }
            return false;
        }

        public void Flush(FlushScope scope, TextWriter writer)
        {
            if (scope == FlushScope.Class)
            {
                // Both fields are declared whether or not an expression used them, so Flush does
                // not depend on Translate having run.
                writer.WriteLine("double tick = 0;");
                writer.WriteLine("double dpp = 0;");
            }
            else if (scope == FlushScope.Constructor)
            {
                // The values are copied once in the constructor from the master series' contract
                // info, so `root` needs a MasterSeries at that point.
                writer.WriteLine("tick = root.MasterSeries.ContractInfo.TickSize;");
                writer.WriteLine("dpp = root.MasterSeries.ContractInfo.DPP;");
            }
        }

        public IEnumerable<ExpressionName> Names
        {
            get { yield return new ExpressionName("tick"); yield return new ExpressionName("dpp"); }
        }

        public String Namespace => "Contract Properties";

        public Boolean Functional => false;

        public Boolean CaseSensitive => false;
    }

    /// <summary>
    /// Names take the form name(id). Splitting on parentheses turns "Support(3)" into "Support",
    /// "3" and "", so Translate yields "__Support_3". The name must contain a parenthesis for
    /// items[1] to exist, as KnownName checks.
    /// </summary>
    internal class LinesNameSolver : NameSolver
    {
        private readonly ChartProfile _chart;
        private readonly List<String> _linesImpl = new List<String>();

        public LinesNameSolver(ChartProfile chart)
        {
            _chart = chart;
        }

        public String Translate(String name, NameType nameType)
        {
            if (_linesImpl.IndexOf(name) == -1)
                _linesImpl.Add(name);
            String[] items = name.Split(new Char[] { '(', ')' });
            return "__" + items[0] + "_" + items[1];
        }

        public Boolean KnownName(String name, NameType nameType)
        {
            if (nameType == NameType.Parameterized)
                return false;
            String[] items = name.Split(new Char[] { '(', ')' });
            // Exactly three parts means a single "(...)" with nothing after it; "A(1)(2)" splits
            // into five parts and is rejected.
            if (items.Length != 3)
                return false;
            String lineName = items[0];
            Int32 number;
            if (!Int32.TryParse(items[1], out number))
                return false;
            // The number in parentheses is the annotation id. The name counts as known if that
            // annotation provides lines and one of its line names starts with the same prefix and
            // "(".
            ILineProvider provider = _chart.FindCustomAnnotation(number) as ILineProvider;
            if (provider != null)
                foreach (ExpressionName reference in provider.LineNames)
                    if (reference.Name.StartsWith(lineName + "("))
                        return true;
            return false;
        }

        public void Flush(FlushScope scope, TextWriter writer)
        {
            if (scope == FlushScope.Class)
            {
                foreach (String name in _linesImpl)
                {
                    String[] items = name.Split(new Char[] { '(', ')' });
                    String className = "Line";
                    // Declares each used line as a LineReference field, using the same identifier
                    // Translate returned.
                    writer.WriteLine(className + "Reference __" + items[0] + "_" + items[1] + ";");
                }
            }
            else if (scope == FlushScope.Constructor)
            {
                foreach (String name in _linesImpl)
                {
                    String[] items = name.Split(new Char[] { '(', ')' });
                    Int32 number;
                    // Names whose id is not an integer get a field but no initializer.
                    if (!Int32.TryParse(items[1], out number))
                        continue;
                    ILineProvider provider = _chart.FindCustomAnnotation(number) as ILineProvider;
                    if (provider != null)
                    {
                        // The position of the exactly matching name in the provider's LineNames
                        // becomes the sub-line argument. For example, a second entry "Support(3)"
                        // emits "__Support_3 = new LineReference(root, 3, 1);". If nothing matches
                        // exactly, no statement is written.
                        Int32 index = 0;
                        foreach (ExpressionName reference in provider.LineNames)
                        {
                            if (reference.Name == name)
                            {
                                writer.WriteLine("__{0}_{1} = new {2}(root, {3}, {4});", items[0], items[1], typeof(LineReference).Name, items[1], index);
                                break;
                            }
                            ++index;
                        }
                    }
                }
            }
        }

        public IEnumerable<ExpressionName> Names
        {
            // Only drawing objects with a positive ID that implement ILineProvider contribute
            // names.
            get { return _chart.DrawingObjects.Where(obj => obj.ID > 0).OfType<ILineProvider>().SelectMany(lines => lines.LineNames); }
        }

        public String Namespace => "Lines and Trends";

        public Boolean Functional => false;

        public Boolean CaseSensitive => true;
    }

    /// <summary>
    /// Reads the value of one sub-line of a drawn line at the x position of a bar in the master
    /// series. The constructor throws if the id does not resolve to a line provider.
    /// </summary>
    public class LineReference
    {
        private readonly ILineProvider _line;
        private readonly Int32 _subLine;
        private readonly ChartProfile _profile;

        public LineReference(ChartProfile profile, Int32 id) : this(profile, id, 0) { }

        public LineReference(ChartProfile profile, Int32 id, Int32 subLine)
        {
            _profile = profile;
            _subLine = subLine;
            _line = profile.FindDrawingObject(id) as ILineProvider;
            if (_line == null)
                throw new Exception(String.Format("Line #{0} is not found", id));
        }

        public Double this[Int32 backIndex]
        {
            get
            {
                if (backIndex >= 0)
                {
                    // backIndex 0 is the last bar. With 100 bars, backIndex 2 gives position 97. A
                    // negative backIndex, or one reaching past the first bar, yields NaN.
                    Int32 index = _profile.MasterSeries.MainSeries.Count - backIndex - 1;
                    if (index >= 0)
                    {
                        index = (Int32)_profile.MasterSeries.MainSeries[index].IndexX;
                        RectangleF rect = _line.GetLine(_subLine);
                        // The rectangle's Location and its (Right, Bottom) corner are used as the
                        // two endpoints of the line, which is evaluated at the bar's IndexX.
                        return Approximate(rect.Location, new PointF(rect.Right, rect.Bottom), index);
                    }
                }
                return Double.NaN;
            }
        }

        public static Double Approximate(RectangleF rect, Int32 approximateIndex)
        {
            return Approximate(new PointF(rect.X, rect.Y), new PointF(rect.Right, rect.Bottom), approximateIndex);
        }

        /// <summary>
        /// Evaluates the straight line through both points at the given x, extending beyond the
        /// endpoints as well. For (10,100) and (20,120) at x=25: gradient 2, shift 80, result 130.
        /// A flat line returns its Y directly, even when both x values match. Otherwise, endpoints
        /// whose x values truncate to the same integer give NaN.
        /// </summary>
        public static Double Approximate(PointF pnt1, PointF pnt2, Int32 approximateIndex)
        {
            if (GFTools.EqualDouble(pnt1.Y, pnt2.Y))
                return pnt1.Y;
            Int32 left = (Int32)pnt1.X, right = (Int32)pnt2.X;
            if (left == right)
                return Double.NaN;
            Double angleGradient = (pnt2.Y - pnt1.Y) / (right - left);
            Double shift = pnt1.Y - angleGradient * left;
            return angleGradient * approximateIndex + shift;
        }

        /// <summary>
        /// Converting to Double gives the value at the latest bar, so emitted expressions can use
        /// the field as a plain number.
        /// </summary>
        static public implicit operator Double(LineReference lineRef)
        {
            return lineRef[0];
        }

        /// <summary>
        /// Equality compares the latest-bar values through EqualDouble, not object identity.
        /// </summary>
        static public Boolean operator ==(LineReference ref1, LineReference ref2)
        {
            return ((Double)ref1).EqualDouble((Double)ref2);
        }

        static public Boolean operator !=(LineReference ref1, LineReference ref2)
        {
            return !((Double)ref1).EqualDouble((Double)ref2);
        }
    }

    /// <summary>
    /// Works like LineReference for a trend object. The line runs through its two corners; for Up
    /// or Down levels both corners are shifted by Delta first, so the value is the base line plus
    /// or minus Delta.
    /// </summary>
    public class TrendReference
    {
        private readonly Trend _trend;
        private readonly ChartProfile _profile;
        private readonly TrendLevel _trendLevel;

        public TrendReference(ChartProfile profile, Int32 id, TrendLevel trendLevel)
        {
            _trendLevel = trendLevel;
            _profile = profile;
            _trend = profile.FindDrawingObject(id) as Trend;
            if (_trend == null)
                throw new Exception("Trend #" + id + " is not found");
        }

        public Double this[Int32 backIndex]
        {
            get
            {
                PointF point1 = new PointF((Single)_trend.Corner1.IndexX, (Single)_trend.Corner1.Y);
                PointF point2 = new PointF((Single)_trend.Corner2.IndexX, (Single)_trend.Corner2.Y);
                if (_trendLevel == TrendLevel.Up)
                {
                    point1.Y += (Single)_trend.Delta;
                    point2.Y += (Single)_trend.Delta;
                }
                else if (_trendLevel == TrendLevel.Down)
                {
                    point1.Y -= (Single)_trend.Delta;
                    point2.Y -= (Single)_trend.Delta;
                }
                // The index is computed before the range check. A negative backIndex or a position
                // before the first bar returns NaN, not an exception.
                Int32 index = _profile.MasterSeries.MainSeries.Count - backIndex - 1;
                if (backIndex < 0 || index < 0)
                    return Double.NaN;
                return LineReference.Approximate(point1, point2, (Int32)_profile.MasterSeries.MainSeries[index].IndexX);
            }
        }

        static public implicit operator Double(TrendReference trendRef)
        {
            return trendRef[0];
        }

        static public Boolean operator ==(TrendReference ref1, TrendReference ref2)
        {
            return ((Double)ref1).EqualDouble((Double)ref2);
        }

        static public Boolean operator !=(TrendReference ref1, TrendReference ref2)
        {
            return !((Double)ref1).EqualDouble((Double)ref2);
        }
    }

    /// <summary>
    /// Wraps a SeriesReference for emitted code. The indexer forwards backIndex unchanged, and the
    /// Double conversion reads backIndex 0.
    /// </summary>
    public class SeriesReferenceWrapper
    {
        private readonly SeriesReference _seriesReference;

        public SeriesReferenceWrapper(SeriesReference seriesReference)
        {
            _seriesReference = seriesReference;
        }

        static public implicit operator Double(SeriesReferenceWrapper seriesRef)
        {
            return seriesRef._seriesReference[0];
        }

        public Double this[Int32 backIndex]
        {
            get { return _seriesReference[backIndex]; }
        }

        #region Operators

        static public Boolean operator ==(SeriesReferenceWrapper seriesRef1, SeriesReferenceWrapper seriesRef2)
        {
            // The right operand is converted to Double implicitly through this class's own
            // conversion.
            return ((Double)seriesRef1).EqualDouble(seriesRef2);
        }

        static public Boolean operator !=(SeriesReferenceWrapper seriesRef1, SeriesReferenceWrapper seriesRef2)
        {
            // != rejects a null right operand with ArgumentNullException before converting it.
            if ((Object)seriesRef2 == null)
                throw new ArgumentNullException("seriesRef2");
            return !((Double)seriesRef1).EqualDouble(seriesRef2);
        }

        #endregion
    }

    /// <summary>
    /// Load has to be called first, because Names reads the calculator that Load stores.
    /// </summary>
    internal class NamesComboBox : ExtCombo<ExpressionName>
    {
        private Calculator _calculator;

        public void Load(Calculator calculator)
        {
            _calculator = calculator;
            // Fills the items from every non-functional solver, displayed through the shared
            // StringFormatter instance.
            Load(Names, Singleton<StringFormatter<ExpressionName>>.Instance);
        }

        /// <summary>
        /// Returns the first item whose displayed text equals name exactly, or -1 if none does.
        /// </summary>
        public Int32 IndexOf(String name)
        {
            for (Int32 index = 0; index < Items.Count; ++index)
                if (Items[index].ToString() == name)
                    return index;
            return -1;
        }

        private IEnumerable<ExpressionName> Names
        {
            get { return _calculator.NameSolvers.Where(resolver => !resolver.Functional).SelectMany(resolver => resolver.Names); }
        }
    }
}

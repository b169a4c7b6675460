/*
 * Hosts user-written custom indicators on a chart. It exposes bar data, quotes, contract, session
 * and time values to indicator code under script-style synonym names, and runs the per-bar
 * calculation loop. Recalculate resets state on a full pass (Start 0), then steps the shared
 * LimitedRecalculateArg bar by bar. At each bar it refreshes the cursors of the secondary data
 * streams, sets LastBarOnChart and the bar status, and calls PreCalculate, Calculate and
 * PostCalculate. Nested indicators requested through GetIndicator are cached by type short name
 * plus arguments and recalculated at the current bar. Thread-static CurrentContext and
 * CurrentDataOfScope carry the active indicator and data-stream number across these calls. Clones
 * route _Arg and LastException to their clone origin.
 */
using LanguageExt;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using System.Security.Permissions;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Collections.Immutable;
using System.Security;
using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;

namespace BRIRETO.Clients.Charts.Custom
{
    using BRIRETO.Api.Contracts;
    using BRIRETO.Clients.Charts.Custom.Compilation;
    using BRIRETO.Clients.Charts.Custom.EL.Runtime;
    using BRIRETO.Clients.Charts.Custom.Logs;
    using BRIRETO.Clients.Charts.Custom.Ref;
    using BRIRETO.Clients.Charts.Custom.Utils;
    using BRIRETO.Clients.Charts.Dialogs;
    using BRIRETO.Clients.Charts.Expressions;
    using BRIRETO.WinForms.Classes;
    using BRIRETO.WinForms.Controls;
    using BRIRETO.WinForms.Dialogs.Messages;
    using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;

    /// <summary>
    /// Type descriptor, designer verb and component interfaces let an instance appear in property
    /// grids and offer an "Edit Code..." verb; the calculation itself lives in Recalculate and the
    /// overridable Calculate.
    /// </summary>
    [TypeDescriptionProvider(typeof(CITypeDescriptionProvider))]
    public class CustomIndicatorInternal : Indicator, IVerbProvider, IComponent, IDisposable, IHistorical
    {
        /// <summary>
        /// Data-stream number that CurrentDataContext resolves through Data(int); 0 or 1 gives the
        /// main Stock. Of sets it and Data&lt;T&gt; puts back the saved value, per thread.
        /// </summary>
        [ThreadStatic]
        private static int CurrentDataOfScope;
        /// <summary>
        /// Backing field for the lazily built DateTimeEL property.
        /// </summary>
        private DateTimeEL _DateTimeEL;
        /// <summary>
        /// Indicator whose code is running on this thread. GetIndicator and Recalculate set it and
        /// restore the previous value in finally, so a nested indicator call sees its own instance
        /// and the caller gets its context back afterwards.
        /// </summary>
        [ThreadStatic]
        public static CustomIndicatorInternal CurrentContext;

        [Browsable(false)]
        public readonly LogWriter Log;

        /// <summary>
        /// Recorded by the Source setter. Recalculate compares bar indexes with its main series
        /// count to set LastBarOnChart, and LastBarDateTime reads its final point.
        /// </summary>
        internal TimeSeriesBase OriginalMasterSeries;

        /// <summary>
        /// Cleared on every full recalculation; PreCalculate and PostCalculate forward to it around
        /// each Calculate call.
        /// </summary>
        protected readonly CallDependency Dependents = new CallDependency(null);

        /// <summary>
        /// Nested indicators created by GetIndicator, keyed by type short name plus argument list.
        /// ClearHashTable empties this cache on a full recalculation and on an Insert refresh.
        /// </summary>
        private readonly IDictionary<IndicatorBunch.Key, IndicatorBunch> _indicatorBunches = new ConcurrentDictionary<IndicatorBunch.Key, IndicatorBunch>();
        /// <summary>
        /// Caches the TimeSeriesAttribute per type, so GetShortName reflects over a type's
        /// attributes only once until the cache is cleared.
        /// </summary>
        private readonly IDictionary<ComparableType, TimeSeriesAttribute> _timeSeriesAttributeHashTable = new ConcurrentDictionary<ComparableType, TimeSeriesAttribute>();
        /// <summary>
        /// Service lookups captured from StaticAccess when the instance is constructed.
        /// </summary>
        private readonly IGetFunctionDefinition _getFunctionDefinition = StaticAccess.GetFunctionDefinition;
        private readonly IGetPropFieldAggregators _getPropFieldAggregators = StaticAccess.GetPropFieldAggregators;
        private readonly IFindCiRef _findCiRef = StaticAccess.FindCiRef;
        private readonly IRemoveIndicator _removeIndicator = StaticAccess.RemoveIndicator;

        /// <summary>
        /// Returns only the first subseries of the nested indicator's result array; use
        /// GetIndicatorM for all of them.
        /// </summary>
        public Series GetIndicator<T>(params object[] args)
        {
            return GetIndicatorM<T>(args)[0];
        }

        public ISeriesArray GetIndicatorM<T>(params object[] args)
        {
            return GetIndicator(typeof(T), args);
        }

        /// <summary>
        /// Matches on the type's FullName, not on Type identity, so cached indicators of any
        /// same-named type are removed. The ToList snapshot is taken first, and the key/value
        /// Remove drops an entry only while it still holds that exact bunch.
        /// </summary>
        internal void RemoveInternalIndicators(Type type)
        {
            _indicatorBunches
                .ToList()
                .Where(pair => pair.Value.Indicator.GetType().FullName == type.FullName)
                .ForEach(pair => ((ICollection<KeyValuePair<IndicatorBunch.Key, IndicatorBunch>>)_indicatorBunches).Remove(pair));
        }

        /// <summary>
        /// Returns the result array of a nested indicator of the given type for these arguments. It
        /// creates and caches the indicator on first use, then recalculates it up to this
        /// indicator's current position.
        /// </summary>
        protected ISeriesArray GetIndicator(Type type, params object[] args)
        {
            // Saved so the finally block can restore the caller's context even when creation or
            // recalculation throws.
            var previousContext = CurrentContext;
            try
            {
                CurrentContext = this;
                string shortName = GetShortName(type);
                var key = new IndicatorBunch.Key(shortName, args);

                // Lookup returns an Option; IfNone runs the factory only on a cache miss and
                // stores the new bunch under the key.
                IndicatorBunch bunch = _indicatorBunches.Lookup(key).IfNone(() =>
                {
                    IReadOnlyList<PropFieldAggregator> propFieldAggregators = _getPropFieldAggregators.Get(type);
                    // Arguments bind by position to the type's settable properties. Fewer
                    // arguments leave the rest at their defaults, while more arguments throw.
                    // Example: a type with 2 properties called with 3 arguments throws "Invalid
                    // list of arguments".
                    if (propFieldAggregators.Count < args.Length)
                    {
                        throw new Exception(string.Format("Invalid list of arguments in {0}: {1}", _getFunctionDefinition.Get(type, shortName), key));
                    }

                    IndicatorBunch created = CreateIndicatorBunch(type, args, propFieldAggregators);
                    _indicatorBunches[key] = created;
                    return created;
                });

                // Assigned on every call, not just at creation, because this indicator's master
                // series can change after the bunch was cached.
                bunch.Indicator.MasterSeries = MasterSeries;
                // Recalculates from one past _Arg.Start. If one argument was bound to the property
                // named Input, that argument is passed as the input series; it becomes null when
                // it is not a Series.
                return bunch.Recalculate(_Arg.Start + 1, bunch.InputIndex >= 0 ? args[bunch.InputIndex] as Series : null, Stock);
            }
            finally
            {
                CurrentContext = previousContext;
            }
        }

        protected void AlertModeless(string text)
        {
            MessageDialog.AlertModeless(OwnerStyle.LastFocused, text);
        }

        /// <summary>
        /// Builds a nested indicator by assigning each argument to the property at the same
        /// position. The property named Input is not assigned; its position is remembered so
        /// GetIndicator can feed that argument as the input series.
        /// </summary>
        private IndicatorBunch CreateIndicatorBunch(Type type, object[] args, IReadOnlyList<PropFieldAggregator> propFieldAggregators)
        {
            int inputIndex = -1;
            Indicator indicator = StaticAccess.CreateIndicator.Create(type);

            for (int i = 0; i < args.Length; i++)
            {
                PropFieldAggregator aggregator = propFieldAggregators[i];
                if (aggregator.Name == "Input")
                {
                    inputIndex = i;
                }
                else
                {
                    try
                    {
                        object value = args[i];
                        // An int property receiving a non-int gets a converted value. A Series
                        // gives its current Value, a double is truncated (14.9 becomes 14), and
                        // other types go through their TypeConverter. When the converter cannot
                        // produce an int, the value becomes 0.
                        if (aggregator.Type == typeof(int) && !(value is int))
                        {
                            int intValue = 0;
                            if (value is Series)
                            {
                                intValue = (int)(value as Series).Value;
                            }
                            else if (value is double)
                            {
                                intValue = (int)(double)value;
                            }
                            else
                            {
                                TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
                                if (converter?.CanConvertTo(typeof(int)) == true)
                                {
                                    intValue = (int)converter.ConvertTo(value, typeof(int));
                                }
                            }

                            value = intValue;
                        }

                        // Any exception from conversion or assignment is caught and ignored,
                        // leaving that property at its default.
                        aggregator.SetValue(indicator, value, null);
                    }
                    catch
                    {
                    }
                }
            }

            // Ties the new indicator to this one's master series, area profile and parent, so its
            // data and drawing come from the same chart context.
            indicator.MasterSeries = MasterSeries;
            indicator.AreaProfile = AreaProfile;
            indicator.ParentIndicator = this;
            return new IndicatorBunch(this, indicator, inputIndex);
        }

        /// <summary>
        /// Resolves the type's TimeSeriesAttribute short name, which is also the cache key prefix
        /// for nested indicators.
        /// </summary>
        private string GetShortName(Type type)
        {
            return GetShortName(type, new ComparableType(type));
        }

        private string GetShortName(Type type, ComparableType comparableType)
        {
            return _timeSeriesAttributeHashTable.Lookup(comparableType).IfNone(() =>
            {
                // Inherited attributes are included. First() throws InvalidOperationException when
                // the type carries no TimeSeriesAttribute at all.
                var attribute = type.GetCustomAttributes(typeof(TimeSeriesAttribute), true).First() as TimeSeriesAttribute;
                _timeSeriesAttributeHashTable[comparableType] = attribute;
                return attribute;
            }).ShortName;
        }

        /// <summary>
        /// Snapshots the nested bunches before clearing, so each removed indicator can still be
        /// detached. Each gets a null Source and is passed to the remove service; nested indicators
        /// that are not custom indicators reach it as null. The attribute cache is cleared too.
        /// </summary>
        protected virtual void ClearHashTable()
        {
            var bunches = _indicatorBunches.Values.ToList();
            _indicatorBunches.Clear();

            foreach (IndicatorBunch bunch in bunches)
            {
                bunch.Indicator.Source = null;
                _removeIndicator.Remove(bunch.Indicator as CustomIndicatorInternal);
            }

            _timeSeriesAttributeHashTable.Clear();
        }

        /// <summary>
        /// Contract-backed values read live from ContractInfo on every access.
        /// </summary>
        [ELSynonym, Browsable(false)]
        public double PriceScale => ContractInfo.PriceScale;
        [ELSynonym, Browsable(false)]
        public string Description => ContractInfo.Description;
        [ELSynonym("GetSymbolName"), Browsable(false)]
        public string Symbol => ContractInfo.Symbol;
        [ELSynonym("GetExchangeName"), Browsable(false)]
        public string Exchange => ContractInfo.Exchange;
        [ELSynonym, Browsable(false)]
        public int DeliveryMonth => ContractInfo.ExpirationDate.Month;
        [ELSynonym, Browsable(false)]
        public int DeliveryYear => ContractInfo.ExpirationDate.Year;
        [ELSynonym, Browsable(false)]
        public double MinMove => ContractInfo.MinMove;
        protected double Point => ContractInfo.Point;
        /// <summary>
        /// Maps the contract kind to a number: Future 0, Option 1, any spread kind 11, anything
        /// else 0.
        /// </summary>
        [ELSynonym, Browsable(false)]
        public int Category
        {
            get
            {
                ContractKind kind = ContractKind.Future;
                // When ContractInfo is not the chart's concrete ContractInfo, or carries no
                // IContract, the kind stays Future and the result is 0.
                var infoCast = ContractInfo as Clients.Charts.ContractInfo;

                if (infoCast?.Contract is IContract contract)
                {
                    kind = contract.BaseContract.ContractKind;
                }

                switch (kind)
                {
                    case ContractKind.Future:
                        return 0;

                    case ContractKind.Option:
                        return 1;

                    case ContractKind.FutureSpread:
                    case ContractKind.StockSpread:
                    case ContractKind.OptionSpread:
                        return 11;

                    default:
                        return 0;
                }
            }
        }
        /// <summary>
        /// A new AppInfo wrapper is built on each access.
        /// </summary>
        [ELComplexSynonym, Browsable(false)]
        public AppInfo AppInfo => new AppInfo(this);
        /// <summary>
        /// Serialized with the indicator and shown in the grid as On/Off under "Show Alerts".
        /// </summary>
        [Browsable(true), Category("Show Alerts"), DisplayName("Enabled"), XmlSerializable, TypeConverter(typeof(BoolOnOffConverter)), ELSynonym]
        public bool AlertEnabled { get; set; }
        /// <summary>
        /// Alerts fire only while the bar being calculated is the last one on the chart.
        /// </summary>
        [Browsable(false), ELSynonym]
        public bool CheckAlert => AlertEnabled && LastBarOnChart;

        /// <summary>
        /// Logs the text and queues a modeless alert dialog through the InvokeControl singleton.
        /// Empty text becomes the localized word "Alert". A text equal to the previous alert is
        /// dropped, so calling Alert on every tick of the last bar shows one dialog until the text
        /// changes.
        /// </summary>
        [ELSynonym]
        public void Alert(string text)
        {
            if (!CheckAlert)
            {
                return;
            }

            if (string.IsNullOrEmpty(text))
            {
                text = Resources.Localize("Alert");
            }

            // _lastAlertText is changed only below, so an identical message stays suppressed for
            // the life of this instance.
            if (text == _lastAlertText)
            {
                return;
            }

            _lastAlertText = text;

            Log.WriteLine(text);

            // Asserts unrestricted security permission only around queuing the dialog;
            // RevertAssert in finally ends the assert even if BeginInvoke throws.
            new SecurityPermission(PermissionState.Unrestricted).Assert();
            try
            {
                Singleton<InvokeControl>.Instance.BeginInvoke(new Action(() =>
                {
                    MessageDialog.Alert(OwnerStyle.LastFocused, Resources.Localize("{0} in {1}", text, Title), Resources.Localize("Alert for {0}", ContractInfo.Symbol), true);
                }));
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        public void Alert()
        {
            Alert(string.Empty);
        }

        /// <summary>
        /// Plays a sound file only on the last bar and returns true only when playback was started.
        /// A missing file, an earlier bar or any exception (which is logged) gives false.
        /// </summary>
        [ELSynonym]
        public bool PlaySound(string filename)
        {
            try
            {
                if (LastBarOnChart)
                {
                    bool exists = false;
                    // The file check and the playback each run under their own asserted
                    // permission, each reverted in its own finally.
                    new FileIOPermission(PermissionState.Unrestricted).Assert();
                    try
                    {
                        exists = File.Exists(filename);
                    }
                    finally
                    {
                        CodeAccessPermission.RevertAssert();
                    }

                    if (exists)
                    {
                        new SecurityPermission(PermissionState.Unrestricted).Assert();
                        try
                        {
                            Sound.Play(filename);
                            return true;
                        }
                        finally
                        {
                            CodeAccessPermission.RevertAssert();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Log.Error(ex);
            }

            return false;
        }

        /// <summary>
        /// Looks up a result subseries by name in the result array.
        /// </summary>
        [ELSynonym("Plot"), Accessible]
        public Series Plot(string name)
        {
            return RArray[name];
        }

        /// <summary>
        /// Unlike Stock, these read _Arg without a null check, so they need an arg built by the
        /// Source setter or Recalculate.
        /// </summary>
        [Browsable(false), Accessible, XmlIgnore]
        public ISeriesArray RArray => _Arg.RArray;

        [Browsable(false), Accessible, XmlIgnore]
        public Series Result => _Arg.Result;

        [Browsable(false), Accessible, XmlIgnore]
        public Series InputData => _Arg.Input;

        [Browsable(false), Accessible, XmlIgnore]
        public StockArray Stock
        {
            get
            {
                // Before any arg exists, it wraps the master series' reference with an empty name
                // so callers still get price data.
                if (_Arg == null)
                {
                    return new StockArray(MasterSeries.GetReference(""));
                }

                return _Arg.Stock;
            }
        }

        /// <summary>
        /// Basic tseries
        /// </summary>
        [ELSynonym("Close"), ELSynonym("C"), Browsable(false), Accessible, XmlIgnore]
        public Series Close => CurrentDataContext.Close;
        /// <summary>
        /// Each bar field goes through CurrentDataContext, so inside Data(Of(n), ...) it reads data
        /// stream n instead of the main stream.
        /// </summary>
        [ELSynonym("Low"), ELSynonym("L"), Browsable(false), Accessible, XmlIgnore]
        public Series Low => CurrentDataContext.Low;
        [ELSynonym("High"), ELSynonym("H"), Browsable(false), Accessible, XmlIgnore]
        public Series High => CurrentDataContext.High;
        [ELSynonym("Open"), ELSynonym("O"), Browsable(false), Accessible, XmlIgnore]
        public Series Open => CurrentDataContext.Open;
        [ELSynonym("Volume"), ELSynonym("V"), Browsable(false), Accessible, XmlIgnore]
        public Series Volume => CurrentDataContext.Volume;
        [ELSynonym, Browsable(false), Accessible, XmlIgnore]
        public Series UpVolume => CurrentDataContext.UpVolume;
        [ELSynonym, Browsable(false), Accessible, XmlIgnore]
        public Series DownVolume => CurrentDataContext.DownVolume;
        [ELSynonym("Ticks"), Browsable(false), Accessible, XmlIgnore]
        public Series Ticks => CurrentDataContext.Ticks;
        [ELSynonym, Browsable(false), Accessible, XmlIgnore]
        public Series UpTicks => CurrentDataContext.UpTicks;
        [ELSynonym, Browsable(false), Accessible, XmlIgnore]
        public Series DownTicks => CurrentDataContext.DownTicks;

        /// <summary>
        /// Holds the scope that Of replaced, so Data&lt;T&gt; can restore it.
        /// </summary>
        public struct SwitchDataLabel
        {
            public readonly int oldOneScope;
            internal SwitchDataLabel(int oldOneScope)
            {
                this.oldOneScope = oldOneScope;
            }
        }

        /// <summary>
        /// Pairs a secondary source with the limited view handed to indicator code, so its cursor
        /// can be moved as the main stream steps.
        /// </summary>
        private struct other_data_entity
        {
            public readonly HistoryTimeSeries HTS;
            public readonly LimitedStockSeries LSS;

            public other_data_entity(HistoryTimeSeries HTS, LimitedStockSeries LSS)
            {
                this.HTS = HTS;
                this.LSS = LSS;
            }
        }


        /// <summary>
        /// Switch data context
        /// </summary>
        [Accessible]
        public SwitchDataLabel Of(int n)
        {
            // C# evaluates arguments left to right. In Data(Of(2), Close), Of(2) first switches
            // the scope to stream 2, Close then reads stream 2, and Data restores the old scope.
            var ret = new SwitchDataLabel(CurrentDataOfScope);
            CurrentDataOfScope = n;
            return ret;
        }

        /// <summary>
        /// Switch data context: stop
        /// </summary>
        [Accessible]
        public T Data<T>(SwitchDataLabel of, T expr)
        {
            // Restores the scope saved by Of and passes the already-evaluated expression through.
            // Calling Of without a matching Data leaves the scope switched for this thread.
            CurrentDataOfScope = of.oldOneScope;
            return expr;
        }

        [Browsable(false)]
        public StockArray CurrentDataContext => Data(CurrentDataOfScope);

        [Accessible]
        public StockArray Data(int n)
        {
            // Streams 0 and 1, or the absence of a profile, both mean the main Stock.
            if (Profile == null || n < 2)
            {
                return Stock;
            }
            else
            {
                return GetLimitedData(n);
            }
        }

        [Accessible]
        public StockArray Data(string symbol)
        {
            // Finds the 1-based position of the first profile source whose symbol or base symbol
            // matches. Position 1 is the main Stock. With sources A, B, C, "B" gives stream 2,
            // while an unknown "Z" runs to 4 and GetLimitedData throws.
            if (Profile == null || string.IsNullOrEmpty(symbol))
            {
                return Stock;
            }

            int data_context = 1;
            foreach (HistoryTimeSeries s in Profile.Sources)
            {
                if (s.ContractInfo.Symbol == symbol || s.ContractInfo.BaseSymbol == symbol)
                {
                    if (data_context == 1)
                    {
                        return Stock;
                    }
                    else
                    {
                        break;
                    }
                }
                data_context++;
            }

            return GetLimitedData(data_context);
        }

        /// <summary>
        /// Returns a cached view for stream n or builds one. It takes the n-th profile source
        /// (1-based), wraps its main series and caps the view at the bar matching the main stream's
        /// latest bar. The cache is cleared on every full recalculation.
        /// </summary>
        private StockArray GetLimitedData(int n)
        {
            // 1 -- base data
            if (n == 1)
            {
                return Stock;
            }

            other_data_entity other_data;
            // > 1 -- context by number
            if (_otherData.TryGetValue(n, out other_data))
            {
                return other_data.LSS;
            }
            
            // 2+ -- other dataseries            
            HistoryTimeSeries selected = null;
            // Walks the sources in enumeration order; an n beyond the source count leaves selected
            // null.
            int index = 1;
            foreach (HistoryTimeSeries s in Profile.Sources)
            {
                if (index == n)
                {
                    selected = s;
                    break;
                }

                index++;
            }
            if (selected == null)
            {
                throw new Exception("Wrong data reference: " + n.ToString());
            }

            // limited stocks
            StockArray src = new StockArray(new SeriesReference((DataSeries)selected.MainSeries));

            // Caps the secondary stream so indicator code sees no bar beyond the one aligned with
            // the main stream's current bar.
            int up_limit = FindLatest(selected);
            LimitedStockSeries dest = new LimitedStockSeries(src, up_limit);

            // Add would throw for an existing key, but TryGetValue above already returned in that
            // case.
            _otherData.Add(n, new other_data_entity(selected, dest));

            return dest;
        }

        /// <summary>
        /// Takes the X index of the main stream's last visible bar (Close.Length - 1) and looks up
        /// the matching point in the secondary series, returning that point's local index. It
        /// returns 0 when no match exists and throws when the main bar has no index.
        /// </summary>
        private int FindLatest(HistoryTimeSeries selected)
        {
            var IndexX = Stock?.SeriesRef?.DataSeries?[Stock.Close.Length - 1]?.IndexX;
            if (IndexX == null)
            {
                throw new Exception("Wrong data reference: " + selected.Symbol);
            }

            // find border to recalculate
            DataPoint dp = selected?.MainSeries?.Find(IndexX.X, true);
            if (dp == null)
            {
                // base series out of range
                return 0;
            }

            return dp.LocalX;
        }

        /// <summary>
        /// Runs after each _Arg.Step, so every cached secondary view's limit follows the main
        /// stream's current bar.
        /// </summary>
        private void UpdateOtherDataCursors()
        {
            foreach (other_data_entity d in _otherData.Values)
            {
                int up_limit = FindLatest(d.HTS);
                d.LSS.up_limit = up_limit;
            }
        }

        /// <summary>
        /// Created on first access and bound to this indicator.
        /// </summary>
        [Browsable(false)]
        public DateTimeEL DateTimeEL => _DateTimeEL ?? (_DateTimeEL = new DateTimeEL(this));

        /// <summary>
        /// Read from the wall clock, not from the bar being calculated.
        /// </summary>
        [ELSynonym, Browsable(false)]
        public int CurrentTime => BRIRETO.Clients.Charts.Custom.EL.Runtime.DateTimeEL.ToHM(DateTime.Now);
        [ELSynonym, Browsable(false)]
        public int CurrentDate => BRIRETO.Clients.Charts.Custom.EL.Runtime.DateTimeEL.ToYMD(DateTime.Now);

        /// <summary>
        /// Reported to the script language as int although the runtime type is
        /// SimplifiedDateTimeEL.
        /// </summary>
        [ELSynonym(SimulatedType = typeof(int)), ELSynonym("D", SimulatedType = typeof(int)), Browsable(false)]
        public SimplifiedDateTimeEL Date => DateTimeEL.Date;

        [ELSynonym(SimulatedType = typeof(int)), ELSynonym("T", SimulatedType = typeof(int)), Browsable(false), XmlIgnore]
        public SimplifiedDateTimeEL Time => DateTimeEL.Time;

        /// <summary>
        /// Current wall-clock time as an OLE Automation date.
        /// </summary>
        [ELSynonym, Browsable(false)]
        public double ComputerDateTime() => DateTime.Now.ToOADate();

        /// <summary>
        /// Last alert text shown, used by Alert to suppress repeats.
        /// </summary>
        private string _lastAlertText = string.Empty;
        /// <summary>
        /// Secondary data views keyed by stream number; cleared at the start of every full
        /// recalculation.
        /// </summary>
        private readonly SortedList<int, other_data_entity> _otherData = new SortedList<int, other_data_entity>();
        /// <summary>
        /// Current bar status, one of the three constants below; Recalculate and RefreshInternal
        /// set it and BarStatus(int) reports it.
        /// </summary>
        internal int _BarStatus = BarStatus_Within;
        internal const int BarStatus_Within = 1;
        internal const int BarStatus_Opening = 0;
        internal const int BarStatus_Closing = 2;
        /// <summary>
        /// Backing field for _Arg, used only on an instance that is not a clone.
        /// </summary>
        private LimitedRecalculateArg _arg;
        
        private Exception _lastException;
        private License _license;
        
        /// <summary>
        /// Last bar index passed to Calculate, set to -1 on a full recalculation. PreCalculate
        /// therefore sees newBar true the first time each bar is reached.
        /// </summary>
        private int _lastCalculated;
        /// <summary>
        /// Count of leading bars skipped for empty input or overboard data. It is exposed as
        /// MinPointCount, so later passes start after them, and RefreshInternal resets it on
        /// Insert.
        /// </summary>
        private int _skippedOverboard;

        private StoredFont _textFont = new StoredFont();

        /// <summary>
        /// Leaves CurrentContext pointing at the new instance without restoring it, and creates the
        /// log writer bound to this indicator.
        /// </summary>
        protected CustomIndicatorInternal()
        {
            CurrentContext = this;
            this.Log = new LogWriter(StaticAccess.FileChartLogStorage, this);
        }

        public override string Title => CreateTitle(this);

        /// <summary>
        /// Records the source as OriginalMasterSeries. On the first non-null source with no arg
        /// yet, it builds an empty arg over the source, so properties reading _Arg work before the
        /// first Recalculate.
        /// </summary>
        [XmlIgnore]
        public override TimeSeriesBase Source
        {
            get => base.Source;

            set
            {
                base.Source = value;
                OriginalMasterSeries = value;
                if ((_Arg != null) || (value == null))
                {
                    return;
                }

                RecalculateArg arg = new RecalculateArg(new InputSeries(SourceSeriesRef), new ResultArray(this), new StockArray(SourceSeriesRef), 0, 0, DataChangedMode.None);

                _Arg = CreateArg(arg);
                _Arg.Step(-1);
            }
        }

        /// <summary>
        /// Changing the font refreshes the indicator with DataChangedMode.None; assigning an equal
        /// value does nothing.
        /// </summary>
        public StoredFont TextFont
        {
            get => _textFont;

            set
            {
                if (this._textFont != value)
                {
                    this._textFont = value;
                    this.RefreshInternal(DataChangedMode.None);
                }
            }
        }

        /// <summary>
        /// Calculates bars from arg.Start to arg.End. It first prepares state, then runs the user's
        /// Calculate once per bar with the shared arg stepped to that bar. The previous thread
        /// context is restored in finally.
        /// </summary>
        public override void Recalculate(RecalculateArg arg)
        {
            var customInd = CustomIndicatorInternal.CurrentContext;
            try
            {
                CustomIndicatorInternal.CurrentContext = arg.Context ?? this;

                // A pass starting at bar 0 is a full recalculation. It clears drawings, the stored
                // error, dependents and secondary streams, builds a new arg and empties the caches
                // before user Reinitialize runs. An exception here is stored and blocks the bar
                // loop below.
                if (arg.Start == 0)
                {
                    this.DrawingObjects.Cleanup();
                    this.LastException = null;
                    this._lastCalculated = -1;
                    this.Dependents.Clear();
                    this._Arg = this.CreateArg(arg);
                    this._otherData.Clear();

                    try
                    {
                        this.ReinitializeInternal();
                        this.Reinitialize();
                    }
                    catch (Exception ex)
                    {
                        this.Log.Error(ex);
                        this.LastException = ex;
                    }
                }
                else
                {
                    try
                    {
                        // A partial pass keeps the existing arg and its per-bar state, refreshing
                        // only its references to the incoming arg.
                        _Arg.UpdateOriginals(arg);
                    }
                    catch (Exception ex)
                    {
                        this.Log.Error(ex);
                        this.LastException = ex;
                    }
                }

                // Every slot in the requested range starts as NaN, so bars left by the early
                // returns below show no value.
                for (int i = arg.Start; i < arg.End; i++)
                {
                    for (int j = 0; j < arg.RArray.SubseriesCount; ++j)
                    {
                        arg.RArray[i, j] = double.NaN;
                    }
                }

                // An unlicensed indicator, or one with an unresolved exception, keeps the NaN
                // results and never runs user code.
                if (this.License == License.Unlicensed)
                {
                    return;
                }

                if (this.LastException != null)
                {
                    return;
                }

                bool skip = true;
                // Starts no earlier than MinPointCount, so leading bars skipped in an earlier pass
                // are not revisited.
                for (int n = Math.Max(this.MinPointCount, arg.Start); n < arg.End; ++n)
                {
                    _Arg.Step(n);

                    UpdateOtherDataCursors();

                    // With 100 points, bar 99 always counts as the last bar. Bar 98 also counts
                    // when TickByTickUpdate is off.
                    this.LastBarOnChart = n == this.OriginalMasterSeries.MainSeries.Count - 1 ||
                                          !this.TickByTickUpdate && n == this.OriginalMasterSeries.MainSeries.Count - 2;
                    // Earlier bars are Closing. On the last bar, a complete bar is Closing, an
                    // UpdateLast pass is Within, and any other mode is Opening.
                    _BarStatus = this.LastBarOnChart
                        ? this.MasterSeries.IsCompleteBar
                            ? CustomIndicatorInternal.BarStatus_Closing
                            : arg.Mode == DataChangedMode.UpdateLast
                                ? CustomIndicatorInternal.BarStatus_Within
                                : CustomIndicatorInternal.BarStatus_Opening
                        : CustomIndicatorInternal.BarStatus_Closing;

                    // Until the first bar with input, each empty-input bar is written as 0 and
                    // pushes _skippedOverboard past it. The first non-empty bar ends skipping for
                    // the rest of the pass.
                    if (skip && arg.Input.IsEmpty(n))
                    {
                        _skippedOverboard = n + 1;

                        for (int i = 0; i < arg.RArray.SubseriesCount; ++i)
                        {
                            arg.RArray[n, i] = 0;
                        }
                    }
                    else
                    {
                        skip = false;
                        // Marks every cached nested indicator as not yet recalculated for this
                        // bar.
                        _indicatorBunches.Values.ForEach(bunch => bunch.IsRecalculated = false);

                        // User code runs only when an area profile is attached; without one the
                        // bar keeps its NaN values.
                        if (AreaProfile != null)
                        {
                            try
                            {
                                CustomIndicatorInternal.CurrentContext = arg.Context ?? this;

                                try
                                {
                                    // newBar is false when the same bar is calculated again, as on
                                    // a tick update of the last bar.
                                    this.PreCalculate(this._lastCalculated < n);
                                    this.Calculate();
                                    this._lastCalculated = n;
                                    this.PostCalculate();
                                }
                                catch (Exception ex)
                                {
                                    // The first failure is logged and stored, ending this pass.
                                    // Later passes then return early until a full recalculation
                                    // clears LastException.
                                    this.Log.Error(ex);
                                    this.LastException = ex;
                                    return;
                                }
                            }
                            finally
                            {
                                // The log is flushed after every calculated bar, including the one
                                // that failed.
                                this.Log.Flush();
                            }
                        }

                        // When the input or the stock view ran past available data, this bar's
                        // outputs become NaN and it joins the skipped prefix.
                        if (_Arg.Input.Overboard || _Arg.Stock.Overboard)
                        {
                            _skippedOverboard = n + 1;

                            for (int i = 0; i < arg.RArray.SubseriesCount; ++i)
                            {
                                arg.RArray[n, i] = double.NaN;
                            }
                        }
                    }
                }
            }
            finally
            {
                CustomIndicatorInternal.CurrentContext = customInd;
            }
        }

        /// <summary>
        /// Type key compared by assembly-qualified name, falling back to FullName, so equal types
        /// map to one cache entry.
        /// </summary>
        private class ComparableType : IComparable<ComparableType>
        {
            private readonly string _value;

            public ComparableType(Type type)
            {
                if (type == null)
                {
                    throw new ArgumentNullException("type");
                }

                _value = type.AssemblyQualifiedName ?? type.FullName;
            }

            public int CompareTo(ComparableType other)
            {
                return String.Compare(_value, other._value);
            }

            public override bool Equals(object obj)
            {
                return obj is ComparableType other && string.Equals(_value, other._value);
            }

            public override int GetHashCode()
            {
                return _value?.GetHashCode() ?? 0;
            }
        }

        /// <summary>
        /// Clones read and write the clone origin's arg, following the CloneOrigin chain, so a
        /// clone and its origin step one shared arg.
        /// </summary>
        [Browsable(false)]
        internal LimitedRecalculateArg _Arg
        {
            get
            {
                if (!IsCloned)
                    return _arg;

                return ((CustomIndicatorInternal)CloneOrigin)._Arg;
            }

            set
            {
                if (IsCloned)
                {
                    ((CustomIndicatorInternal)CloneOrigin)._Arg = value;
                    return;
                }

                _arg = value;
            }
        }

        /// <summary>
        /// Checked on first use and cached; RefreshInternal resets it to Unknown on Insert so the
        /// next read checks again.
        /// </summary>
        internal License License
        {
            get
            {
                if (this._license == License.Unknown)
                {
                    this._license = LicenseManager.Instance.Check(this.GetType());
                }
                return this._license;
            }
        }

        protected internal override int MinPointCount => _skippedOverboard;
        
        /// <summary>
        /// Shared with the clone origin like _Arg, so an error raised by a clone also halts the
        /// origin.
        /// </summary>
        private Exception LastException
        {
            get
            {
                if (!IsCloned)
                    return _lastException;

                return ((CustomIndicatorInternal)CloneOrigin).LastException;
            }

            set
            {
                if (IsCloned)
                {
                    ((CustomIndicatorInternal)CloneOrigin).LastException = value;
                    return;
                }

                _lastException = value;
            }
        }

        /// <summary>
        /// Insert resets the caches, the skipped prefix, the license and the bar status. UpdateLast
        /// makes the status Within unless the bar already closed, and AddTrail makes it Opening.
        /// The base refresh then runs for every mode.
        /// </summary>
        protected internal override void RefreshInternal(DataChangedMode mode)
        {
            if (mode == DataChangedMode.Insert)
            {
                this.ClearHashTable();
                this._skippedOverboard = 0;
                this._license = License.Unknown;
                this._BarStatus = CustomIndicatorInternal.BarStatus_Within;
            }
            else if (mode == DataChangedMode.UpdateLast)
            {
                if (this._BarStatus != CustomIndicatorInternal.BarStatus_Closing)
                {
                    this._BarStatus = CustomIndicatorInternal.BarStatus_Within;
                }
            }
            else if (mode == DataChangedMode.AddTrail)
            {
                this._BarStatus = CustomIndicatorInternal.BarStatus_Opening;
            }

            base.RefreshInternal(mode);
        }

        /// <summary>
        /// Per-bar user logic, overridden by generated indicators; called once per bar in
        /// Recalculate with _Arg stepped to that bar.
        /// </summary>
        protected virtual void Calculate()
        {
        }


        private void ReinitializeInternal()
        {
            ClearHashTable();
        }

        /// <summary>
        /// Called after the caches are cleared on each full recalculation; exceptions are stored
        /// and block that pass.
        /// </summary>
        protected internal virtual void Reinitialize()
        {
        }

        /// <summary>
        /// A new single red line series named after ShortName is built on every access.
        /// </summary>
        [XmlIgnore]
        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new[]
                           {
                               new DataSeries(this, ShortName,
                                              new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red))
                           };
            }
        }

        /// <summary>
        /// Drawing objects are cleaned up before the base deletion runs.
        /// </summary>
        public override void Delete()
        {
            DrawingObjects.Cleanup();
            base.Delete();
        }

        /// <summary>
        /// Builds "ShortName(v1, v2)" from the indicator's property values. Expressions contribute
        /// their Text, null contributes an empty string, and other values use ToString. Properties
        /// 14 and 2.5 give "X(14, 2.5)". Reflection permission is asserted and reverted in finally.
        /// </summary>
        internal static string CreateTitle(Indicator indicator)
        {
            new ReflectionPermission(PermissionState.Unrestricted).Assert();
            try
            {
                var propValues = string.Empty;
                var propFieldAggregators = indicator.Context.PropFieldAggregators;
                for (int i = 0; i < propFieldAggregators.Count; i++)
                {
                    var propval = propFieldAggregators[i].GetValue(indicator, null);

                    var valstr = string.Empty;
                    if (propval is Expression)
                    {
                        valstr = (propval as Expression).Text;
                    }
                    else if (propval != null)
                    {
                        valstr = propval.ToString();
                    }

                    propValues += valstr + ", ";
                }

                if (!string.IsNullOrEmpty(propValues))
                {
                    // Removes the final ", " separator; with no properties the title is "X()".
                    propValues = propValues.Substring(0, propValues.Length - 2); // cut tail commas
                }

                return indicator.ShortName + "(" + propValues + ")";

            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Moves the shared arg back to End - 2 and returns it. StepRestore moves it to End again;
        /// with End at 100 the pair steps to 98, then to 100.
        /// </summary>
        internal RecalculateArg StepBack()
        {
            _Arg.Step(_Arg.End - 2);
            return _Arg;
        }

        internal void StepRestore(RecalculateArg arg)
        {
            _Arg.Step(_Arg.End);
        }

        event EventHandler IComponent.Disposed
        {
            add { throw new Exception("The method or operation is not implemented."); }
            remove { throw new Exception("The method or operation is not implemented."); }
        }

        ISite IComponent.Site { get; set; }

        void IDisposable.Dispose()
        {
            
        }

        #region verbs

        /// <summary>
        /// provides designer with different verbs
        /// </summary>
        protected virtual IEnumerable<DesignerVerbExt> GetVerbs()
        {
            // Offers "Edit Code..." only when a source reference for this indicator is found and
            // its kind is not Binary.
            if (_findCiRef.Find(this).Map(ciRef => ciRef.Kind != SourceKind.Binary).IfNone(false))
            {
                yield return new DesignerVerbExt("Edit Code...", true, verbOpenEditor);
            }
        }

        /// <summary>
        /// Opens the editor for the indicator's source reference; nothing happens when none is
        /// found.
        /// </summary>
        private void verbOpenEditor(object sender, System.EventArgs e)
        {
            LanguageExt.Option<CIRef> refOpt = _findCiRef.Find(this);
            refOpt.IfSome(ciRef => StaticAccess.EditCiRef.Edit(ciRef));
        }

        /// <summary>
        /// Implements <see cref="IVerbProvider"/>
        /// </summary>
        IEnumerable<DesignerVerbExt> IVerbProvider.Verbs
        {
            get
            {
                return GetVerbs();
            }
        }

        /// <summary>
        /// The designer lists the verb provider under the indicator title.
        /// </summary>
        string IVerbProvider.Name
        {
            get
            {
                return Title;
            }
        }
        /// <summary>
        /// Passes whether the bar is new to the dependents before Calculate.
        /// </summary>
        public void PreCalculate(bool newBar)
        {
            Dependents.PreCalculate(newBar);
        }

        public void PostCalculate()
        {
            Dependents.PostCalculate();
        }

        #endregion

        /// <summary>
        /// Subclasses can supply their own limited arg; called on every full recalculation and when
        /// the Source setter builds the first arg.
        /// </summary>
        internal virtual LimitedRecalculateArg CreateArg(RecalculateArg arg)
        {
            return new LimitedRecalculateArg(arg);
        }

        /// <summary>
        /// Ask Quote
        /// </summary>
        [ELSynonym, Browsable(false)]
        public double InsideAsk => this.ContractInfo.AskPrice;

        /// <summary>
        /// Bid Quote
        /// </summary>
        [ELSynonym, Browsable(false)]
        public double InsideBid => this.ContractInfo.BidPrice;

        /// <summary>
        /// Current price of the underlying contract; the quote synonyms below return 0 when it is
        /// null.
        /// </summary>
        [Browsable(false)]
        public IPrice CurrentQuote => (this.ContractInfo as Clients.Charts.ContractInfo).Contract?.CurrentPrice;

        /// <summary>
        /// Trade Volume
        /// </summary>
        [ELSynonym, Browsable(false)]
        public double TradeVolume => (double)(CurrentQuote?.LastVol ?? 0);

        /// <summary>
        /// Last Price
        /// </summary>
        [ELSynonym, Browsable(false)]
        public double Last => CurrentQuote?.LastPrice ?? 0;

        /// <summary>
        /// Daily High
        /// </summary>
        [ELSynonym, Browsable(false)]
        public double DailyHigh => CurrentQuote?.HighPrice ?? 0;

        /// <summary>
        /// Daily Low
        /// </summary>
        [ELSynonym, Browsable(false)]
        public double DailyLow => CurrentQuote?.LowPrice ?? 0;

        [ELSynonym, Browsable(false)]
        public double DailyOpen => CurrentQuote?.OpenPrice ?? 0;

        /// <summary>
        /// Gets the session start time in the HHMM int format.
        /// </summary>
        /// <returns>session start time in HHMM format</returns>
        [ELSynonym]
        public int SessionStartTime(double SessionType, double SessionNum)
        {
            // Uses the contract's session start when SessionType is 1 or the series session is not
            // Custom. Otherwise it uses the custom session's start. Either result is returned as
            // an HHMM int through ToHM.
            TimeSpan retTime = TimeSpan.Zero;

            if ((SessionType == 1) || (MasterSeries != null && MasterSeries.Session.Type != SessionTimeType.Custom))
            {
                if (ContractInfo != null)
                {
                    retTime = ContractInfo.StartTime; 
                }
            }
            else if (MasterSeries != null)
            {
                retTime = (TimeSpan)MasterSeries.Session.StartTime;
            }

            return BRIRETO.Clients.Charts.Custom.EL.Runtime.DateTimeEL.ToHM(retTime);
        }

        /// <summary>
        /// Gets the session end time in the HHMM int format.
        /// </summary>
        /// <returns>session end time in HHMM format</returns>
        [ELSynonym]
        public int SessionEndTime(double SessionType, double SessionNum)
        {
            TimeSpan retTime = TimeSpan.Zero;

            if ((SessionType == 1) || (MasterSeries != null && MasterSeries.Session.Type != SessionTimeType.Custom))
            {
                if (ContractInfo != null)
                {
                    retTime = ContractInfo.StopTime;
                }
            }
            else if (MasterSeries != null)
            {
                retTime = (TimeSpan)MasterSeries.Session.StopTime;
            }

            return BRIRETO.Clients.Charts.Custom.EL.Runtime.DateTimeEL.ToHM(retTime);
        }

        /// <summary>
        /// Gets the session start day as an integer.
        /// </summary>
        [ELSynonym]
        public int SessionStartDay(int SessionType, int SessionNum)
        {
            // Returns 1 when the start time in HHMM is below 1600, otherwise 0; a 0930 start (930)
            // gives 1.
            if (SessionStartTime(SessionType, SessionNum) < 1600)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Gets the session end day as an integer.
        /// </summary>
        [ELSynonym]
        public int SessionEndDay(int SessionType, int SessionNum)
        {
            int iSessionStartTime = SessionStartTime(SessionType, SessionNum);
            int iSessionEndTime = SessionEndTime(SessionType, SessionNum);

            // Returns 4 when the start time in HHMM is above 1730, otherwise 5.
            if (iSessionStartTime > 1730)
            {
                return 4;
            }

            return 5;
        }

        /// <summary>
        /// Gets the number of sessions.
        /// </summary>
        /// <returns>session count</returns>
        [ELSynonym]
        public int SessionCount(int SessionType)
        {
            int iSessionStartDay = SessionStartDay(SessionType, 0);
            int iSessionEndDay = SessionEndDay(SessionType, 0);

            // A 0930 start gives 5 - 1 + 1 = 5, an 1800 start gives 4 - 0 + 1 = 5, and a 1700
            // start gives 5 - 0 + 1 = 6.
            return iSessionEndDay - iSessionStartDay + 1;
        }

        [ELSynonym]
        public int BarStatus(int dataId)
        {
            // -1 when the chosen stream has no bars; otherwise the one shared status, whatever
            // stream was asked for.
            var Data = this.Data(dataId);

            if ((Data == null) || (Data.Close.Length == 0))
            {
                return -1;
            }

            return this._BarStatus;
        }

        [Browsable(false), ELSynonym, Accessible, XmlIgnore]
        public int CurrentBar
        {
            get
            {
                // Bars counted after the skipped prefix; 50 results with 10 skipped gives 40.
                return Result.Length - MinPointCount;
            }
        }

        [Browsable(false), ELSynonym]
        public int MaxBarsBack
        {
            get
            {
                return MinPointCount;
            }
        }

        [Browsable(false), ELSynonym, Accessible]
        public int BarNumber
        {
            get
            {
                return CurrentBar;
            }
        }

        [Browsable(false), ELSynonym]
        public double BigPointValue
        {
            get
            {
                // Reads the contract's DPP value.
                return ContractInfo.DPP;
            }
        }

        [Browsable(false), ELSynonym]
        public double PointValue
        {
            get
            {
                return ContractInfo.PointValue;
            }
        }

        private System.DateTime LastBarDateTime
        {
            get
            {
                // DateTime.MinValue stands in when the master series has no points.
                Vector<DataPoint> points = OriginalMasterSeries.MainSeries.Points;
                return points.IsEmpty ? System.DateTime.MinValue : points[points.Count - 1].Timestamp;
            }
        }

        [Browsable(false), ELSynonym, Accessible]
        public int LastCalcMMTime
        {
            get
            {
                // Minutes since midnight of the last bar; 14:30 gives 870.
                DateTime ts = this.LastBarDateTime;
                return ts.Hour * 60 + ts.Minute;
            }
        }

        [Browsable(false), ELSynonym, Accessible]
        public int LastCalcJDate
        {
            get
            {
                // Whole-day OLE Automation date of the last bar's date.
                DateTime ts = this.LastBarDateTime.Date;
                return (int)ts.ToOADate();
            }
        }

        [ELSynonym("Print"), ELSynonym("MessageLog")]
        public override void Print(params object[] p)
        {
            // Strings are appended as they are. Other values get a leading space, doubles with two
            // decimals, and null appends "null" with no space. Print("x=", 1.5) writes "x= 1.50".
            string msg = string.Empty;

            foreach (var o in p)
            {
                if (o != null)
                {
                    if (o is string)
                    {
                        msg += o.ToString();
                    }
                    else
                    {
                        msg += " ";

                        if (o is double)
                        {
                            double doubleVal = (double)o;

                            msg += doubleVal.ToString("f2");
                        }
                        else
                        {
                            msg += o.ToString();
                        }
                    }
                }
                else
                {
                    msg += "null";
                }
            }

            this.Log.WriteLine(msg);
        }

        [ELSynonym]
        public void ClearPrintLog()
        {
            this.Log.Clear();
        }

        /// <summary>
        /// Set for each bar inside Recalculate; alerts and sounds depend on it.
        /// </summary>
        [ELSynonym, Browsable(false), XmlIgnore]
        public bool LastBarOnChart { get; private set; }

        [ELSynonym, Browsable(false), Accessible]
        public int BarInterval
        {
            get
            {
                // Daily frames report whole days (2880 minutes gives 2); other frames report their
                // size.
                if (CurrentTimeframe.IsDaily)
                {
                    return (int)CurrentTimeframe.Minutes / 1440;
                }

                return CurrentTimeframe.Size;
            }
        }

        [Browsable(false), ELSynonym, Accessible]
        public int BarType
        {
            get
            {
                // 0 for tick bars, 1 for intraday minute frames, 2 for daily and longer.
                if (CurrentTimeframe.Unit == BarUnit.Ticks)
                {
                    return 0;
                }
                else if (CurrentTimeframe.Minutes < 1440)
                {
                    return 1;
                }

                return 2;
            }
        }

        private DrawingObjects _DrawingObjects;

        /// <summary>
        /// A clone creates its drawing objects bound to its clone origin, so drawings go to the
        /// origin's instance.
        /// </summary>
        [ELComplexSynonym, Browsable(false)]
        public DrawingObjects DrawingObjects => _DrawingObjects ?? (_DrawingObjects = new DrawingObjects((CustomIndicatorInternal)CloneOrigin ?? this));

        /// <summary>
        /// Wraps a named method of the given type as a series, evaluated through
        /// CustomMethodSeries.
        /// </summary>
        protected Series Call(Type t, string FunctionName, params object[] parameters)
        {
            return new CustomMethodSeries(t, FunctionName, parameters);
        }

        /// <summary>
        /// Returns True when the condition holds and False otherwise.
        /// </summary>
        protected double iff(bool condition, double True, double False)
        {
            if (!condition)
            {
                return False;
            }

            return True;
        }
    }
}

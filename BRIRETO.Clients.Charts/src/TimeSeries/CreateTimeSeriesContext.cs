/*
 * Builds TimeSeriesContext metadata for a time series type by reflection. Create rejects abstract
 * types, types not derived from TimeSeriesBase, and Bars. Otherwise it takes a
 * TimeSeriesAttribute, or derives one from a StrategyAttribute, and makes one prototype instance.
 * It packs type facts, parameter aggregators and deferred delegates into the context. The
 * delegates for subseries names, calls and the formula description all read that one prototype,
 * while the factory delegate makes a fresh instance on every call.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Threading;
using LanguageExt;
using static LanguageExt.Prelude;
using IRegisterIndicator = BRIRETO.Clients.Charts.Custom.Compilation.IRegisterIndicator;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface ICreateTimeSeriesContext
    {
        Option<TimeSeriesContext> Create(Type type);
        Option<TimeSeriesContext> Create(Type type, string assemblyLocation);
    }

    class CreateTimeSeriesContext : ICreateTimeSeriesContext
    {
        private readonly IGetFormulaDescription _getFormulaDescription;
        private readonly IGetPropFieldAggregators _getPropFieldAggregators;
        private readonly IGenerateCall _generateCall;
        private readonly IGetSubseriesNames _getSubseriesNames;
        private readonly IRegisterIndicator _registerIndicator;

        public CreateTimeSeriesContext(
            IGetFormulaDescription getFormulaDescription,
            IGetPropFieldAggregators getPropFieldAggregators,
            IGenerateCall generateCall,
            IGetSubseriesNames getSubseriesNames,
            IRegisterIndicator registerIndicator)
        {
            _getFormulaDescription = getFormulaDescription;
            _getPropFieldAggregators = getPropFieldAggregators;
            _generateCall = generateCall;
            _getSubseriesNames = getSubseriesNames;
            _registerIndicator = registerIndicator;
        }

        public Option<TimeSeriesContext> Create(Type type)
        {
            // Uses the type's own assembly path; the two-argument overload lets callers pass
            // another location.
            return Create(type, type.Assembly.Location);
        }

        public Option<TimeSeriesContext> Create(Type type, string assemblyLocation)
        {
            if (type.IsAbstract ||
                type.IsSubclassOf(typeof (TimeSeriesBase)) == false ||
                type == typeof (Bars))
                return None;

            // A TimeSeriesAttribute wins. Only without one is a StrategyAttribute tried, and its
            // Name then fills both name and short name, with an empty category and AreaScale.Any.
            // When neither attribute exists the result is None.
            return GetTimeSeriesAttribute(type).OrElse(() =>
            {
                var attribute = GetStrategyAttribute(type);
                return attribute.Map(att => new TimeSeriesAttribute(att.Name, att.Name, "", AreaScale.Any));
            }).Map(attribute =>
            {
                // This prototype backs the deferred delegates built below. It gets the finished
                // context assigned back to it, so the context and the instance refer to each
                // other.
                var instance = CreateInstance(type);
                var context = Create(
                    type,
                    attribute, 
                    () => CreateRegisteredInstance(type),
                    instance,
                    _getPropFieldAggregators.Get(type),
                    assemblyLocation);
                instance.Context = context;
                return context;
            });
        }

        private TimeSeriesContext Create(
            Type type,
            TimeSeriesAttribute attribute,
            Func<TimeSeriesBase> createTimeSeriesBase,
            TimeSeriesBase instance,
            IReadOnlyList<PropFieldAggregator> propFieldAggregators,
            string assemblyLocation)
        {
            // The trailing lambdas are deferred, so call strings, subseries names and the formula
            // description come from the prototype only when the context asks for them. The
            // strategy name is empty when the type has no StrategyAttribute.
            return new TimeSeriesContext(
                type,
                attribute.Name,
                attribute.ShortName,
                attribute.Category,
                attribute.SourceCategories,
                attribute.ResultScale,
                attribute.SourceScale,
                attribute.ExecutionMode,
                type.GetKeyPrefix(),
                IsIndicator(type),
                IsStrategy(type),
                IsTa(type),
                type.Assembly.GetName().Name,
                IsInternal(type),
                type.Namespace,
                type.Name,
                GetStrategyAttribute(type).Map(att => att.Name).IfNone(""),
                type.FullName,
                assemblyLocation,
                propFieldAggregators,
                () => GetSubseries(instance),
                () => GetExample(type, instance, propFieldAggregators, attribute.ShortName),
                () => GetCallWithEnums(instance, propFieldAggregators, attribute.ShortName),
                () => GetCallWithoutEnums(instance, propFieldAggregators, attribute.ShortName),
                createTimeSeriesBase,
                () => new CodeTypeReference(type),
                () => CreateFormulaDescription(type, IsSourceSeries(type), instance));
        }

        private string GetCallWithEnums(TimeSeriesBase instance, IReadOnlyList<PropFieldAggregator> propFieldAggregators, string shortName)
        {
            return _generateCall.Generate(instance, propFieldAggregators, shortName, true);
        }

        /// <summary>
        /// Passes false, so GenerateCall stops before the first enum-valued parameter that follows
        /// the first one.
        /// </summary>
        private string GetCallWithoutEnums(TimeSeriesBase instance, IReadOnlyList<PropFieldAggregator> propFieldAggregators, string shortName)
        {
            return _generateCall.Generate(instance, propFieldAggregators, shortName, false);
        }

        /// <summary>
        /// This is the context's factory: each call makes a new instance. CustomIndicatorInternal
        /// instances are registered with IRegisterIndicator before they are returned; other types
        /// are returned as created.
        /// </summary>
        private TimeSeriesBase CreateRegisteredInstance(Type type)
        {
            var instance = CreateInstance(type);
            if (instance is CustomIndicatorInternal c)
                _registerIndicator.Register(c);
            return instance;
        }

        private TimeSeriesBase CreateInstance(Type type)
        {
            // Needs a public parameterless constructor; Activator.CreateInstance throws otherwise.
            return (TimeSeriesBase) Activator.CreateInstance(type);
        }

        private string GetExample(Type type, TimeSeriesBase timeSeries, IReadOnlyList<PropFieldAggregator> propFieldAggregators, string shortName)
        {
            // HistoryTimeSeries and its subclasses get an empty example; every other type gets the
            // call with enum members included.
            if (IsSourceSeries(type))
                return "";
            return _generateCall.Generate(timeSeries, propFieldAggregators, shortName, true);
        }

        private IReadOnlyList<string> GetSubseries(TimeSeriesBase timeSeries)
        {
            return _getSubseriesNames.Get(timeSeries);
        }

        private bool IsStrategy(Type type)
        {
            // A strategy must implement IStrategy, directly or through a base, be concrete, and
            // carry a StrategyAttribute, inherited ones included.
            return InheritsIStrategy(type) && type.IsAbstract == false && GetStrategyAttribute(type).IsSome;
        }

        private static bool InheritsIStrategy(Type t)
        {
            return t.GetInterfaces().Any(i => i == typeof(IStrategy));
        }

        private static Option<StrategyAttribute> GetStrategyAttribute(Type t)
        {
            // Passing true for inherit also finds the attribute on base classes; only the first
            // match is used.
            return t.GetCustomAttributes(typeof (StrategyAttribute), true).Cast<StrategyAttribute>().HeadOrNone();
        }

        private bool IsInternal(Type type)
        {
            return type.Assembly == typeof (Indicators.Indicator).Assembly;
        }

        private bool IsTa(Type type)
        {
            return type.IsSubclassOf(typeof(Custom.TALib.TALibBaseWrapper)) || type.IsSubclassOf(typeof(Custom.TALib.TALibBaseCandlestick));
        }

        private bool IsSourceSeries(Type type)
        {
            return type == typeof (HistoryTimeSeries) || type.IsSubclassOf(typeof (HistoryTimeSeries));
        }

        private bool IsIndicator(Type type)
        {
            // A type that implements IStrategy is never flagged as an indicator, even when it
            // derives from Indicator.
            return type.IsSubclassOf(typeof (Indicators.Indicator)) && InheritsIStrategy(type) == false;
        }

        private Option<TimeSeriesAttribute> GetTimeSeriesAttribute(Type type)
        {
            var attributes = type.GetCustomAttributes(typeof (TimeSeriesAttribute), true);
            // Exactly one TimeSeriesAttribute is used directly. With zero or several, the code
            // falls through to the IndicatorBase rule below.
            if (attributes.Count() == 1)
                return (TimeSeriesAttribute) (attributes[0] as TimeSeriesAttribute);

            // An IndicatorBase subclass without an attribute gets a generated one named after the
            // type, in the category that CleanupIndicators and GetTimeSeriesContextDefinitions
            // check. A class named Indicator gives None.
            if (type.IsSubclassOf(typeof (Custom.NinjaTrader.Indicator.IndicatorBase)))
                if (type.Name == "Indicator")
                    return None;
                else
                    return Some(new TimeSeriesAttribute(type.Name, type.Name, "NinjaTrader indicators", AreaScale.Any));

            return None;
        }

        private string CreateFormulaDescription(Type type, bool isSourceSeries, TimeSeriesBase instance)
        {
            if (isSourceSeries)
                return "";

            // Precondition: the prototype of any non-source type that reaches here must be an
            // Indicators.Indicator, since the cast throws InvalidCastException otherwise.
            return _getFormulaDescription.Get((Indicators.Indicator)instance, type);
        }
    }
}

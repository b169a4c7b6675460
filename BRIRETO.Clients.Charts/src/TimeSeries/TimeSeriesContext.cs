/*
 * Describes one kind of time series: identity strings, scales, flags and factory delegates
 * supplied at construction. Most required arguments are checked for null up front, and
 * SourceCategories may stay null. Subseries, Example and the two call strings are computed on
 * first read through Lazy and then cached, while the code type reference and formula description
 * delegates run on every call. CreateInstance makes a new series and links it back to this
 * context, which TimeSeriesBase reads for its names, scales and execution mode.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Threading;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal class TimeSeriesContext : MarshalByRefObject
    {
        private readonly Func<TimeSeriesBase> _createInstance;
        private readonly Func<CodeTypeReference> _createCodeTybeReference;
        private readonly Func<string> _createFormulaDescription;
        /// <summary>
        /// Lazy with its default thread-safe mode, so each delegate runs at most once even with
        /// concurrent first reads, and an exception it throws is cached and rethrown on later
        /// reads.
        /// </summary>
        private readonly Lazy<IReadOnlyList<string>> _lazySubseries;
        private readonly Lazy<string> _lazyExample;
        private readonly Lazy<string> _lazyCallWithEnums;
        private readonly Lazy<string> _lazyCallWithoutEnums;

        public TimeSeriesContext(
            Type timeSeriesType,
            string name,
            string shortName,
            string category,
            string sourceCategories,
            AreaScale resultScale,
            AreaScale sourceScale,
            ChartExecutionMode executionMode,
            string keyPrefix,
            bool isIndicator,
            bool isStrategy,
            bool isTa,
            string assemblyName,
            bool isInternal,
            string ns,
            string typeName,
            string strategyName,
            string typeFullName,
            string assemblyLocation,
            IReadOnlyList<PropFieldAggregator> propFieldAggregators,
            Func<IReadOnlyList<string>> getSubseries,
            Func<string> example,
            Func<string> callWithEnums,
            Func<string> callWithoutEnums,
            Func<TimeSeriesBase> createInstance,
            Func<CodeTypeReference> createCodeTybeReference,
            Func<string> createFormulaDescription)
        {
            // These four delegates are checked first; the remaining arguments are checked as they
            // are assigned, so a null one throws before the object can be used.
            if (getSubseries == null)
                throw new ArgumentNullException(nameof(getSubseries));

            if (example == null)
                throw new ArgumentNullException(nameof(example));

            if (callWithEnums == null)
                throw new ArgumentNullException(nameof(callWithEnums));

            if (callWithoutEnums == null)
                throw new ArgumentNullException(nameof(callWithoutEnums));

            // The only reference argument stored without a null check besides SourceCategories.
            TimeSeriesType = timeSeriesType;
            _createInstance = createInstance ?? throw new ArgumentNullException(nameof(createInstance));
            _createCodeTybeReference = createCodeTybeReference ?? throw new ArgumentNullException(nameof(createCodeTybeReference));
            _createFormulaDescription = createFormulaDescription ?? throw new ArgumentNullException(nameof(createFormulaDescription));
            Name = name ?? throw new ArgumentNullException(nameof(name));
            ShortName = shortName ?? throw new ArgumentNullException(nameof(shortName));
            Category = category ?? throw new ArgumentNullException(nameof(category));
            // May be null, matching the attribute's optional field.
            SourceCategories = sourceCategories;
            ResultScale = resultScale;
            SourceScale = sourceScale;
            ExecutionMode = executionMode;
            KeyPrefix = keyPrefix ?? throw new ArgumentNullException(nameof(keyPrefix));
            IsIndicator = isIndicator;
            IsStrategy = isStrategy;
            IsTa = isTa;
            AssemblyName = assemblyName ?? throw new ArgumentNullException(nameof(assemblyName));
            IsInternal = isInternal;
            Namespace = ns ?? throw new ArgumentNullException(nameof(ns));
            TypeName = typeName ?? throw new ArgumentNullException(nameof(typeName));
            StrategyAttributeName = strategyName ?? throw new ArgumentNullException(nameof(strategyName));
            TypeFullName = typeFullName ?? throw new ArgumentNullException(nameof(typeFullName));
            AssemblyLocation = assemblyLocation ?? throw new ArgumentNullException(nameof(assemblyLocation));
            PropFieldAggregators = propFieldAggregators ?? throw new ArgumentNullException(nameof(propFieldAggregators));
            _lazyExample = new Lazy<string>(example);
            _lazyCallWithEnums = new Lazy<string>(callWithEnums);
            _lazyCallWithoutEnums = new Lazy<string>(callWithoutEnums);
            _lazySubseries = new Lazy<IReadOnlyList<string>>(getSubseries);
        }

        public Type TimeSeriesType { get; }
        public string Name { get; }
        public string ShortName { get; }
        public string Category { get; }
        /// <summary>
        /// Unlike most members, these three can be changed after construction. A series that has
        /// already cached IsForceSingleExecution keeps its earlier result.
        /// </summary>
        public string SourceCategories { get; set; }
        public AreaScale ResultScale { get; }
        public AreaScale SourceScale { get; set; }
        public ChartExecutionMode ExecutionMode { get; set; }
        public string KeyPrefix { get; }
        /// <summary>
        /// Prefix and name joined by a bar; "Ind" and "SMA" give "Ind|SMA". TimeSeriesContextStore
        /// uses it as its key.
        /// </summary>
        public string KeyName => KeyPrefix + "|" + Name;
        public bool IsIndicator { get; }
        public bool IsTa { get; }
        public string AssemblyName { get; }
        public bool IsInternal { get; }
        public string Namespace { get; }
        public string TypeName { get; }
        public string TypeFullName { get; }
        public string AssemblyLocation { get; }
        public string StrategyAttributeName { get; }

        public IReadOnlyList<PropFieldAggregator> PropFieldAggregators { get; }

        public IReadOnlyList<string> Subseries => _lazySubseries.Value;

        public string Example => _lazyExample.Value;

        public string CallWithEnums => _lazyCallWithEnums.Value;

        public string CallWithoutEnums => _lazyCallWithoutEnums.Value;

        public bool IsStrategy { get; }

        public TimeSeriesBase CreateInstance()
        {
            var instance = _createInstance();
            // Linking the context is required: TimeSeriesBase reads Name, ShortName and the scales
            // from it without null checks.
            instance.Context = this;
            return instance;
        }

        public CodeTypeReference GetCodeTypeReference()
        {
            // Runs the delegate on every call; nothing is cached.
            return _createCodeTybeReference();
        }

        public string GetFormulaDescription()
        {
            return _createFormulaDescription();
        }
    }
}

/*
 * Public strategy facade. Each event's add and remove forward the handler to a separate event
 * object, so subscriptions live there and not in this class. Reads go to the template and strategy
 * stores. Start and Stop delegate to their own services and pass on whatever those throw.
 * Strategies are converted to the client type on every Get, and default parameters are built from
 * a template's defaults through the injected transform.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Strategies.State;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Api.Utils;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Strategies
{
    internal class StrategiesApi : IStrategiesApi
    {
        private readonly IStrategyConfirmedEvent _strategyConfirmedEvent;
        private readonly IStrategyStartedEvent _strategyStartedEvent;
        private readonly IStrategyStoppedEvent _strategyStoppedEvent;
        private readonly IStrategyChangedEvent _strategyChangedEvent;
        private readonly IStrategyTemplates _strategyTemplates;
        private readonly IStrategies _strategies;
        private readonly IStartStrategy _startStrategy;
        private readonly IStopStrategy _stopStrategy;
        private readonly ITransform<IStrategyParamTemplates, IStrategyParams> _paramsTransform;

        /// <summary>
        /// Subscribing here attaches the handler to ServerStrategyConfirmed on the injected event
        /// object; removing detaches it there.
        /// </summary>
        public event GFApiEventHandler<StrategyConfirmedEventArgs> StrategyConfirmed
        {
            add { _strategyConfirmedEvent.ServerStrategyConfirmed += value; }
            remove { _strategyConfirmedEvent.ServerStrategyConfirmed -= value; }
        }

        /// <summary>
        /// Forwards handlers to ServerStrategyStarted on the injected event object.
        /// </summary>
        public event GFApiEventHandler<StrategyStartedEventArgs> StrategyStarted
        {
            add { _strategyStartedEvent.ServerStrategyStarted += value; }
            remove { _strategyStartedEvent.ServerStrategyStarted -= value; }
        }

        /// <summary>
        /// Forwards handlers to ServerStrategyStopped on the injected event object.
        /// </summary>
        public event GFApiEventHandler<StrategyStoppedEventArgs> StrategyStopped
        {
            add { _strategyStoppedEvent.ServerStrategyStopped += value; }
            remove { _strategyStoppedEvent.ServerStrategyStopped -= value; }
        }

        /// <summary>
        /// Forwards handlers to StrategyChanged on the injected event object.
        /// </summary>
        public event GFApiEventHandler<StrategyChangedEventArgs> StrategyChanged
        {
            add { _strategyChangedEvent.StrategyChanged += value; }
            remove { _strategyChangedEvent.StrategyChanged -= value; }
        }

        public StrategiesApi(IStrategyConfirmedEvent strategyConfirmedEvent,
            IStrategyStartedEvent strategyStartedEvent,
            IStrategyStoppedEvent strategyStoppedEvent,
            IStrategyChangedEvent strategyChangedEvent,
            IStrategyTemplates strategyTemplates,
            IStrategies strategies,
            IStartStrategy startStrategy,
            IStopStrategy stopStrategy,
            ITransform<IStrategyParamTemplates, IStrategyParams> paramsTransform)
        {
            _strategyConfirmedEvent = strategyConfirmedEvent;
            _strategyStartedEvent = strategyStartedEvent;
            _strategyStoppedEvent = strategyStoppedEvent;
            _strategyChangedEvent = strategyChangedEvent;
            _strategyTemplates = strategyTemplates;
            _strategies = strategies;
            _startStrategy = startStrategy;
            _stopStrategy = stopStrategy;
            _paramsTransform = paramsTransform;
        }

        public IReadOnlyList<StrategyTemplate> GetTemplates()
        {
            return _strategyTemplates.Get();
        }

        public IReadOnlyList<Api.Strategies.Strategy> Get()
        {
            // Each stored strategy is converted with DomainToClientTransforms.ToClient into a new
            // list, so internal objects are not handed out.
            return _strategies.Get().Select(DomainToClientTransforms.ToClient).ToList();
        }

        public IStrategyParams GetDefaultStrategyParams(string type)
        {
            // The template's parameter templates become a parameter tree filled with default
            // values; for an unknown type, ValueUnsafe yields the default value (null) rather than
            // throwing.
            return _strategyTemplates.Get(type)
                .Map(t => t.ParamTemplates)
                .Map(_paramsTransform.Transform)
                .ValueUnsafe();
        }

        public StrategyID Start(string type, IReadOnlyList<IStrategyParam> parameters, OrderDraft orderDraft)
        {
            // Only the ID is returned. A missing template, invalid parameters or an invalid draft
            // throw from StartStrategy.
            return _startStrategy.Start(type, parameters, orderDraft).ID;
        }

        public void Stop(StrategyID strategyID)
        {
            // Throws InvalidOperationException for an unknown ID; otherwise it may change nothing,
            // depending on the strategy's state.
            _stopStrategy.Stop(strategyID);
        }
    }
}

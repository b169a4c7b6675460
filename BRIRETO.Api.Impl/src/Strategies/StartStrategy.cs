/*
 * Starts a server-side strategy from a type name, a parameter tree and a root order draft. It
 * copies the caller's parameters into internal objects and looks up the template for the type. It
 * validates the parameters and the draft, creates the root order, and builds a Pending strategy
 * that shares the root order's numeric ID. It then sends a start message and records the strategy
 * in the store. Validation runs before the order is created, so bad input throws before any
 * message goes out; an unknown type throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Orders.Drafts;
using BRIRETO.Api.Impl.Strategies.Params;
using BRIRETO.Api.Impl.Strategies.State;
using BRIRETO.Api.Msgs.Order.Sent.Strategies;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Api.Impl.Strategies
{
    internal class StartStrategy : IStartStrategy
    {
        private readonly IStrategyTemplates _strategyTemplates;
        private readonly IStrategies _strategies;
        private readonly Messages.ISendMsg _sendMsg;
        private readonly ICreateOrder _createOrder;
        private readonly IValidateStrategyParams _validateStrategyParams;
        private readonly IValidateOrderDraft _validateOrderDraft;

        public StartStrategy(
            IStrategyTemplates strategyTemplates,
            IStrategies strategies,
            Messages.ISendMsg sendMsg,
            ICreateOrder createOrder,
            IValidateStrategyParams validateStrategyParams,
            IValidateOrderDraft validateOrderDraft)
        {
            _strategyTemplates = strategyTemplates;
            _strategies = strategies;
            _sendMsg = sendMsg;
            _createOrder = createOrder;
            _validateStrategyParams = validateStrategyParams;
            _validateOrderDraft = validateOrderDraft;
        }

        public Strategy Start(string strategyType, IReadOnlyList<IStrategyParam> strategyParams, OrderDraft rootOrderDraft)
        {
            // Only the parameter list is null-checked here; the draft goes to the validator
            // unchecked.
            if (strategyParams == null) throw new ArgumentNullException(nameof(strategyParams));

            // Runs before the template lookup, so the whole tree is copied even when the type
            // turns out to be unknown.
            var paramList = new StrategyParams(strategyParams.Select(Create));

            return _strategyTemplates.Get(strategyType).Match(
                template =>
                {
                    // Parameters are checked against the template tree first, so a missing or
                    // mistyped parameter throws before the draft is validated or any order exists.
                    _validateStrategyParams.Validate(template.ParamTemplates, paramList);
                    _validateOrderDraft.ValidateExceptional(rootOrderDraft);
                    var rootOrder = _createOrder.Create(rootOrderDraft);
                    var strategy = new Strategy(
                        StrategyID.Create(rootOrder.ID.Value),
                        strategyType,
                        ServerStrategyState.Pending,
                        paramList,
                        rootOrder,
                        new Dictionary<Api.Orders.OrderID, Orders.Order>()
                    );
                    _sendMsg.Send(new StartStrategyMsg
                    {
                        ID = strategy.ID.Value,
                        Type = strategy.Type,
                        Params = ToMessage(strategy, paramList),
                        RootOrder = CreateOrderMsgFuncs.CreateSingle(rootOrder, rootOrderDraft)
                    });
                    // The store is updated only after the send returns; StrategiesStore.Add uses
                    // Dictionary.Add, which throws if the ID is already present, and raises
                    // MaxStrategyID.
                    _strategies.Add(strategy);
                    return strategy;
                },
                () => throw new ArgumentException($"Invalid strategy type '{strategyType}'"));
        }

        /// <summary>
        /// Recursively copies one caller parameter and all its children into internal StrategyParam
        /// objects.
        /// </summary>
        private StrategyParam Create(IStrategyParam param)
        {
            return new StrategyParam(
                param.Type,
                param.Name,
                param.Value,
                new StrategyParams(param.Children.Select(Create))
            );
        }

        /// <summary>
        /// Wraps the serialized parameter list with the strategy's ID and type.
        /// </summary>
        internal Api.Msgs.Strategies.StrategyParamsMsg ToMessage(Strategy strategy, IEnumerable<IStrategyParam> parameters)
        {
            return new Api.Msgs.Strategies.StrategyParamsMsg
            {
                StrategyID = strategy.ID.Value,
                StrategyType = strategy.Type,
                List = parameters.Select(ToMessage).ToList()
            };
        }

        /// <summary>
        /// Serializes one parameter and, recursively, its children; the value is turned into text
        /// by FormatValue according to the parameter's type.
        /// </summary>
        internal Api.Msgs.Strategies.StrategyParamMsg ToMessage(IStrategyParam parameter)
        {
            return new Api.Msgs.Strategies.StrategyParamMsg()
            {
                Name = parameter.Name,
                Type = parameter.Type,
                Value = Api.Msgs.Strategies.StrategyParamMsg.FormatValue(parameter.Type, parameter.Value),
                Children = parameter.Children.Select(ToMessage).ToList()
            };
        }
    }
}

/*
 * Builds the startup state of strategies from server messages: templates with their nested
 * parameter templates, active strategies with their parameters, and links between orders and
 * strategies. Templates are converted recursively and stored in one Set call. Strategies are
 * paired with their parameter messages by ID before they are stored. Links are passed one by one
 * to the link processor, which looks up strategies and orders by ID, so a link can only attach to
 * a strategy already present in the store it reads. ToString renders one parameter template
 * message as a single line of text.
 */
namespace BRIRETO.Api.Impl.Strategies.Processing
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using BRIRETO.Api.Impl.Orders;
    using BRIRETO.Api.Impl.Strategies.Params;
    using BRIRETO.Api.Impl.Strategies.State;
    using BRIRETO.Api.Impl.Utils;
    using BRIRETO.Api.Msgs.Order.Received.Strategies;
    using BRIRETO.Api.Msgs.Strategies;
    using BRIRETO.Api.Orders;
    using BRIRETO.Api.Strategies;
    using Strategy = BRIRETO.Api.Impl.Strategies.Strategy;
    using BRIRETO.Api.Strategies.Params;
    using BRIRETO.Api.Values.Strategies;
    using static LanguageExt.Prelude;

    internal class InitStrategies : IInitStrategies
    {
        private readonly IStrategyTemplates _strategyTemplates;
        private readonly IStrategies _strategies;
        private readonly IProcessStrategyLink _processStrategyLink;
        /// <summary>
        /// Converts a parameter message into the parameter collection attached to each active
        /// strategy.
        /// </summary>
        private readonly ITransform<StrategyParamsMsg, IStrategyParams> _strategyParamsTransform;

        public InitStrategies(
            IStrategyTemplates strategyTemplates,
            IStrategies strategies,
            IProcessStrategyLink processStrategyLink,
            ITransform<StrategyParamsMsg, IStrategyParams> strategyParamsTransform)
        {
            _strategyTemplates = strategyTemplates;
            _strategies = strategies;
            _processStrategyLink = processStrategyLink;
            _strategyParamsTransform = strategyParamsTransform;
        }

        public void InitTemplates(IReadOnlyList<StrategyTemplateMsg> strategyTemplateMsgs)
        {
            var strategyTemplates = strategyTemplateMsgs.Select(CreateStrategyTemplate).ToList();
            _strategyTemplates.Set(strategyTemplates);
        }

        public void InitActiveStrategies(IReadOnlyList<StrategyParamsMsg> strategyParamsMsgs, IReadOnlyList<StrategyMsg> strategyMsgs)
        {
            // Keyed by strategy ID, so two parameter messages for the same ID make ToDictionary
            // throw.
            var paramsCache = strategyParamsMsgs.ToDictionary(strategyParams => strategyParams.StrategyID, strategyParams => strategyParams);

            // Strategy messages without a matching parameter message are dropped. Each kept
            // strategy starts with no root order and no linked orders, which link processing fills
            // in later.
            var strategies = strategyMsgs.Where(item => paramsCache.ContainsKey(item.ID))
                .Select(item => new Strategy(
                    StrategyID.Create(item.ID),
                    item.Type,
                    item.State,
                    _strategyParamsTransform.Transform(paramsCache[item.ID]),
                    None,
                    new Dictionary<OrderID, Order>()))
                .ToList();
            _strategies.Set(strategies);
        }

        public void InitLinks(IReadOnlyList<StrategyLinkMsg> strategyLinkMsgs)
        {
            // Links are processed in list order. A link whose order or strategy is not found is
            // logged, and in some cases it is held as pending instead of being applied.
            strategyLinkMsgs.ForEach(_processStrategyLink.Process);
        }

        private StrategyTemplate CreateStrategyTemplate(StrategyTemplateMsg strategyTemplateMsg)
        {
            return new StrategyTemplate(
                strategyTemplateMsg.Type,
                strategyTemplateMsg.Description,
                CreateStrategyParamTemplateList(strategyTemplateMsg.Params.NotNull()));
        }

        private StrategyParamTemplates CreateStrategyParamTemplateList(IEnumerable<StrategyParamTemplateMsg> paramInfos)
        {
            return new StrategyParamTemplates(
                paramInfos.NotNull().Select(CreateStrategyParamTemplate).ToList());
        }

        /// <summary>
        /// Recurses through Children so the nested templates mirror the message tree. The default
        /// value arrives in message form and is converted by the parameter's data type before it is
        /// stored.
        /// </summary>
        private StrategyParamTemplate CreateStrategyParamTemplate(StrategyParamTemplateMsg paramTemplateMsg)
        {
            return new StrategyParamTemplate(
                paramTemplateMsg.Name,
                paramTemplateMsg.DataType,
                paramTemplateMsg.Description,
                paramTemplateMsg.Category,
                StrategyParamMsg.UnformatValue(paramTemplateMsg.DataType, paramTemplateMsg.DefaultValue, null),
                paramTemplateMsg.IsOptional,
                paramTemplateMsg.DomainValues,
                new StrategyParamTemplates(
                    paramTemplateMsg.Children.NotNull().Select(CreateStrategyParamTemplate).ToList()));
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are compiled only in builds that
        /// define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        private void DumpStrategyInfoList(IEnumerable<StrategyTemplateMsg> templates)
        {
            templates.NotNull().ForEach(a =>
            {
            });
        }

        [Conditional("DEBUG")]
        private void DumpStrategyInfo(StrategyTemplateMsg templateMsg)
        {
        }

        [Conditional("DEBUG")]
        private void DumpStrategyInfoParams(int indent, IEnumerable<StrategyParamTemplateMsg> paramTemplates)
        {
            paramTemplates.ForEach(a =>
            {
                var line = new string('\t', indent);
            });
        }

        /// <summary>
        /// Example: an optional template named Qty with domain values a and b, and no default,
        /// category or description, gives "Qty? : &lt;type&gt; = NULL, { 'a' 'b' }, 'NULL',
        /// 'NULL'". A null domain list gives "{ }".
        /// </summary>
        public string ToString(StrategyParamTemplateMsg msg)
        {
            var domain = "{ ";
            if (msg.DomainValues != null)
            {
                foreach (var value in msg.DomainValues)
                {
                    domain += ("'" + value + "' ");
                }
            }

            domain += "}";
            return $"{msg.Name ?? "NULL"}{(msg.IsOptional ? "?" : "")} : {msg.DataType} = {msg.DefaultValue ?? "NULL"}, {domain}, '{msg.Category ?? "NULL"}', '{msg.Description ?? "NULL"}'";
        }

        [Conditional("DEBUG")]
        private void DumpInfoStrategies(IReadOnlyList<StrategyTemplate> strategyTemplates)
        {
            foreach (var strategyTemplate in strategyTemplates)
            {
                foreach (var param in FlattenParamTemplates(strategyTemplate.ParamTemplates.ToList()))
                {
                }
            }
        }

        /// <summary>
        /// Composed structures are replaced by their flattened children and do not appear
        /// themselves. A structure holding A and a nested structure holding B therefore yields A,
        /// B.
        /// </summary>
        private IEnumerable<IStrategyParamTemplate> FlattenParamTemplates(IReadOnlyList<IStrategyParamTemplate> paramTemplates)
        {
            return paramTemplates.SelectMany(t =>
                t.DataType == ServerStrategyParamType.ComposedStructure
                    ? FlattenParamTemplates(t.Children.ToList())
                    : t.Yield());
        }
    }
}

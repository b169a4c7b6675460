/*
 * Converts a domain symbol lookup request into the SymbolLookupRequestMsg that RequestSymbolLookup
 * sends, mapping each part separately. Text criteria go through CriterionMsgTransformations. The
 * expression tree is walked recursively: nodes become node messages with converted children, and
 * criteria are dispatched by concrete type to typed converters. Any expression or criterion type
 * not handled by the switches throws InvalidOperationException.
 */
using System;
using System.Linq;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Contracts.Lookup.Expression;
using MsgTypes = BRIRETO.Api.Msgs.Contracts.Lookup;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Contracts.Lookup;
using BRIRETO.Api.Msgs.Order.Sent.Contracts;
using BRIRETO.Api.Values.Contracts.Lookup;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    static class SymbolLookupCriteriaMsgFuncs
    {
        public static SymbolLookupRequestMsg ToMsg(this SymbolLookupRequest request, SymbolLookupRequestID requestID)
        {
            var msg = new SymbolLookupRequestMsg();
            msg.RequestID = requestID.Value;
            // ResultCount becomes MaxRecords unchanged, so a BySymbol lookup asks for one record.
            msg.MaxRecords = request.ResultCount;
            // ValueUnsafe yields null for an absent option, so a text criterion not set on the
            // request stays null in the message.
            msg.SymbolText = Optional(request.Symbol).Map(CriterionMsgTransformations.ToMsg).ValueUnsafe();
            msg.DescriptionText = Optional(request.Description).Map(CriterionMsgTransformations.ToMsg).ValueUnsafe();
            msg.BaseSymbolText = Optional(request.BaseSymbol).Map(CriterionMsgTransformations.ToMsg).ValueUnsafe();
            msg.Expression = Optional(request.Expression).Map(ToMsg).ValueUnsafe();
            return msg;
        }

        /// <summary>
        /// A criterion is tried before a node; a null expression matches neither type pattern and
        /// reaches the throwing default, so every node needs both children.
        /// </summary>
        static MsgTypes.ISymbolLookupExpressionMsg ToMsg(ISymbolLookupExpression expression)
        {
            switch (expression)
            {
                case ISymbolLookupCriterion criterion:
                    return criterion.ToMsg();
                case SymbolLookupExpressionNode node:
                    return node.ToMsg();
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Operator is copied as-is; Left and Right recurse back through the dispatcher, so nested
        /// nodes of any depth are converted.
        /// </summary>
        static SymbolLookupExpressionNodeMsg ToMsg(this SymbolLookupExpressionNode node)
        {
            return new SymbolLookupExpressionNodeMsg
            {
                Left = ToMsg(node.Left),
                Operator = node.Operator,
                Right = ToMsg(node.Right)
            };
        }

        /// <summary>
        /// Each listed type is cast by its pattern and sent to the matching
        /// CriterionMsgTransformations overload; a criterion type without a case here throws
        /// instead of being sent.
        /// </summary>
        public static MsgTypes.ISymbolLookupExpressionMsg ToMsg(this ISymbolLookupCriterion criterion)
        {
            switch (criterion)
            {
                case CompoundTypeCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                case ContractGroupIDCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                case ContractKindsCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                case ContractTypeCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                case ExchangeIDCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                case HasOptionsCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                case BaseContractIDCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                case LockingTypeCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                case OptionTypeCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                case ParentContractIDCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                case StrikeRangeCriterion c:
                    return CriterionMsgTransformations.ToMsg(c);
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}

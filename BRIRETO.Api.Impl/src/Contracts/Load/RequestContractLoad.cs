using System;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Grouping;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Contracts.Load.Request;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Order.Sent.Contracts;

namespace BRIRETO.Api.Impl.Contracts.Load
{
	/// <summary>
	///     Sends a contract load request to the order server under a new request ID; the answer comes back
	///     in a ContractLoadResponseMsg carrying that ID (see ProcessContractLoadResponse).
	/// </summary>
	internal class RequestContractLoad : IRequestContractLoad
	{
		private readonly ISendMsg _sendMsg;
		private readonly IGetNextContractLoadRequestID _getNextContractLoadRequestID;

		public RequestContractLoad(ISendMsg sendMsg, IGetNextContractLoadRequestID getNextContractLoadRequestID)
		{
			_sendMsg = sendMsg;
			_getNextContractLoadRequestID = getNextContractLoadRequestID;
		}

		public ContractLoadRequestID Request(ContractLoadRequest contractLoadRequest)
		{
			if (contractLoadRequest == null)
				throw new ArgumentNullException(nameof(contractLoadRequest));

			var requestID = _getNextContractLoadRequestID.GetNext();
			_sendMsg.Send(new ContractLoadRequestMsg
			{
				RequestID = requestID.Value,
				ResultCount = contractLoadRequest.ResultCount,
				SkipCount = contractLoadRequest.SkipCount,
				Expression = contractLoadRequest.Expression == null ? null : ToMsg(contractLoadRequest.Expression),
				GroupDescription = contractLoadRequest.GroupDescription == null ? null : ToMsg(contractLoadRequest.GroupDescription)
			});
			return requestID;
		}

		private static IContractLoadExpressionMsg ToMsg(IContractLoadExpression expression)
		{
			switch (expression)
			{
				case ContractLoadExpressionNode node:
					return new ContractLoadExpressionNodeMsg { Left = ToMsg(node.Left), Operator = node.Operator, Right = ToMsg(node.Right) };
				case CompoundTypeCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case ContractGroupIDCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case ContractKindsCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case ContractTypeCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case ExchangeIDCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case HasOptionsCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case BaseContractIDCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case LegIDCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case LockingTypeCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case OptionTypeCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case ParentContractIDCriterion c: return CriterionMsgTransformations.ToMsg(c);
				case StrikeRangeCriterion c: return CriterionMsgTransformations.ToMsg(c);
				default:
					throw new ArgumentOutOfRangeException(nameof(expression), expression.GetType().Name, "Unknown contract load expression");
			}
		}

		private static IContractLoadGroupDescriptionMsg ToMsg(IContractLoadGroupDescription groupDescription)
		{
			switch (groupDescription)
			{
				case UniqueExpirationDescription d: return CriterionMsgTransformations.ToMsg(d);
				default:
					throw new ArgumentOutOfRangeException(nameof(groupDescription), groupDescription.GetType().Name, "Unknown contract load grouping");
			}
		}
	}
}

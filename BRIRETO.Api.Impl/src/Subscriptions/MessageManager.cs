/*
 * Batches subscribe and unsubscribe messages while updates are suspended, and otherwise sends each
 * one right away. Suspend opens an empty bulk request, each Send appends to it, and Resume sends
 * it as one message if it is not empty. Suspend and Resume must alternate, or a GFException is
 * thrown.
 */
using System.Collections.Generic;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
using LanguageExt;

namespace BRIRETO.Api.Impl.Subscriptions
{
	internal class MessageManager : IMessageManager
	{
		private readonly ISendMsg _sendMsg;
		private Option<BulkRequestMsg> _bulkRequest;

		public MessageManager(ISendMsg sendMsg)
		{
			_sendMsg = sendMsg;
		}

		public void Suspend()
		{
			if (_bulkRequest.IsSome)
			{
				throw new GFException("Updates already suspended");
			}

			_bulkRequest = new BulkRequestMsg { Messages = new List<IPriceRequestMsg>() };
		}

		public void Resume()
		{
			_bulkRequest.Match(request => { if (request.Messages.Count > 0) _sendMsg.Send(request); }, () => { throw new GFException("Updates not suspended"); });

			// The bulk request is cleared even when nothing was sent, so the next Suspend starts
			// empty.
			_bulkRequest = Option<BulkRequestMsg>.None;
		}

		public void Send(SubscribeMsg subscribeMsg)
		{
			_bulkRequest.Match(req => req.Messages.Add(subscribeMsg), () => _sendMsg.Send(subscribeMsg));
		}

		public void Send(UnsubscribeMsg unsubscribeMsg)
		{
			_bulkRequest.Match(req => req.Messages.Add(unsubscribeMsg), () => _sendMsg.Send(unsubscribeMsg));
		}
	}
}

/*
 * Replays the subscribe message of each stored subscription, then re-requests implied volatility
 * for the contracts that have a non-default volatility entry.
 */
using System;
using System.Linq;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Volatilities;
using BRIRETO.Api.Impl.Messages;
namespace BRIRETO.Api.Impl.Subscriptions
{
	internal class ResubscribeAllImpl : IResubscribeAll
	{
		private readonly ISubscriptions _subscriptions;
		private readonly ISendMsg _sendMsg;
		private readonly IContracts _contracts;
		private readonly IContractVolatilities _contractVolatilities;
		private readonly ISubscribeVolatility _subscribeVolatility;

		public ResubscribeAllImpl(ISubscriptions subscriptions, ISendMsg sendMsg, IContractVolatilities contractVolatilities, ISubscribeVolatility subscribeVolatility, IContracts contracts)
		{
			_subscriptions = subscriptions;
			_sendMsg = sendMsg;
			_contractVolatilities = contractVolatilities;
			_subscribeVolatility = subscribeVolatility;
			_contracts = contracts;
		}

		public void ResubscribeAll()
		{
			// Only updatable subscriptions are resent, and those on continuous contracts are
			// skipped. A subscription with a null contract passes the filter.
			_subscriptions.Get().Where(subscription => subscription.Updatable && (subscription.Contract == null || !subscription.Contract.IsContinuous))
				.ForEach(subscription => _sendMsg.Send(subscription.ToMessage()));

			if (_contractVolatilities.IsSubscribed)
			{
				// Volatility entries whose symbol has no known contract drop out through Bind, so
				// only resolved contract IDs are sent.
				_subscribeVolatility.Subscribe(_contractVolatilities.Get()
					.Where(v => !v.IsDefault)
					.Bind(v => _contracts.Get(v.Symbol))
					.Map(c => c.ID)
					.ToList());
			}
		}
	}
}

/*
 * Calculates market implied volatility on the client for subscribed contracts and stores each
 * result through the API thread. ContractPriceUpdate queues Calculate on the thread pool for a
 * contract and for each of its options that passes a 500 ms throttle. Calculate enqueues an
 * UpdateImpliedVolatility action in _results, and the worker thread run by Start hands each action
 * to _apiInvoke.BeginInvoke. _optionsToCalculate is both the subscribed set and the record of when
 * each contract last had a result stored, so Subscribe must come before any calculation.
 */
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Collections.Dictionaries;
using BRIRETO.Collections.Queues;
using BRIRETO.Domain.Common;
using BRIRETO.Domain.Options.Greeks;
using System;
using System.Collections.Generic;
using System.Threading;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.InterestRates;
using BRIRETO.Api.Impl.Subscriptions;
using BRIRETO.Api.Impl.Subscriptions.Greeks;
using BRIRETO.Api.Impl.Threading;
using BRIRETO.Api.Options;
using BRIRETO.Api.Subscriptions;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Options
{
	class ClientVolatilityCalculator
	{
		readonly IInterestRates          _interestRates;
		readonly IOptionModels           _optionModels;
		readonly IOptionVolatilitySourceStore  _optionVolatilitySourceStore;

		readonly IStoreContractImpliedVolatility _storeContractImpliedVolatility;
		readonly IApiInvoke _apiInvoke;

		/// <summary>
		/// Starts at DateTime.MinValue on Subscribe so the first price update is never throttled.
		/// </summary>
		readonly SafeDictionary<ContractID, DateTime> _optionsToCalculate = new SafeDictionary<ContractID, DateTime>();
		readonly Dictionary<SubscriptionID, Subscription> _parentSubscriptions = new Dictionary<SubscriptionID, Subscription>();

		readonly SyncQueue<Action> _results = new SyncQueue<Action>();

		Thread _worker;
		public bool IsStarted => _worker != null;

		readonly ManualResetEvent _stopping = new ManualResetEvent(false);

		public ClientVolatilityCalculator(IStoreContractImpliedVolatility storeContractImpliedVolatility,
			IOptionVolatilitySourceStore optionVolatilitySourceStore, IInterestRates interestRates,
			IOptionModels optionModels, IApiInvoke apiInvoke)
		{
			_storeContractImpliedVolatility = storeContractImpliedVolatility;
			_optionVolatilitySourceStore = optionVolatilitySourceStore;
			_interestRates = interestRates;
			_optionModels = optionModels;
			_apiInvoke = apiInvoke;
		}

		public void ContractPriceUpdate(Contract contract)
		{
			if (!CanExecute()) return;

			if (IsReadyToCalculate(contract.ID))
			{
				var tmpContract = contract;
				ThreadPool.QueueUserWorkItem(_ => Calculate(tmpContract));
			}

			// A price update on an underlying also recalculates its options, because their
			// calculation uses its mid price.
			if (!contract.HasOptions)
				return;

			foreach (var option in contract.Options)
			{
				if (IsReadyToCalculate(option.Key))
				{
					var tmpOption = option;
					ThreadPool.QueueUserWorkItem(_ => Calculate(tmpOption.Value));
				}
			}
		}

		public void Start()
		{
			if (!IsStarted)
			{
				// Clears the signal left by an earlier Stop, which would otherwise end the new
				// loop after one pass.
				_stopping.Reset();

				_worker = new Thread(ResultWorker)
				{
					IsBackground = true
				};

				_worker.Start();
			}
		}

		public void Stop()
		{
			if (IsStarted)
			{
				// Subscriptions and queued results are dropped, so after a restart contracts must
				// be subscribed again.
				_optionsToCalculate.Clear();
				_results.Clear();

				_stopping.Set();

				_worker.Join();
				_worker = null;
			}
		}

		public void Subscribe(Subscription subscription, LanguageExt.Option<Subscription> parentSubscription)
		{
			var contract = subscription.Contract;
			_optionsToCalculate.TryAdd(contract.ID, DateTime.MinValue);

			parentSubscription.IfSome(parentSub =>
			{
				_parentSubscriptions[subscription.ID] = parentSub;
			});
		}

		public void Unsubscribe(Subscription subscription)
		{
			_optionsToCalculate.Remove(subscription.Contract.ID);

			// The parent subscription stored by Subscribe is unsubscribed along with its child.
			if (_parentSubscriptions.TryGetValue(subscription.ID, out var parentSub))
			{
				_parentSubscriptions.Remove(subscription.ID);
				parentSub.Unsubscribe();
			}
		}

		void Calculate(Contract contract)
		{
			// Skips when the option or its parent lacks a current price or has one marked PnLOnly;
			// a contract without a parent is skipped too.
			if (contract.CurrentPrice.IsNoneOr(p => p.PnLOnly) || contract.ParentContract.Bind(pc => pc.CurrentPrice).IsNoneOr(p => p.PnLOnly))
				return;

			// Any None in the chain (no model type, no model or no volatility) ends it without a
			// result.
			_optionModels
				.Get(contract)
				.Bind(modelType => _optionModels.Get(modelType))
				.Bind(optionModel => CalculateImpliedVolatility(contract, optionModel))
				.IfSome(vol => _results.Enqueue(() => UpdateImpliedVolatility(contract, vol)));
		}

		Option<double> CalculateImpliedVolatility(Contract contract, OptionModel optionModel)
		{
			var maybeOptionPrice = contract.CurrentPrice;

			var maybeUnderlyingContract = contract.ParentContract;
			var maybeUnderlyingPrice = maybeUnderlyingContract.Bind(pc => pc.CurrentPrice);

			return maybeOptionPrice.Bind(optionPrice =>
				maybeUnderlyingPrice
					.Where(p => p.HasAllFields(PriceFields.BidPrice, PriceFields.AskPrice))
					.Map(underlyingPrice =>
					{
						var r = _interestRates.Get(contract.Currency.ID).Map(rate => rate.CurrentRate)
						                      .IfNone(InterestRate.Default.CurrentRate);
						// The strike is snapped to the underlying's tick size: strike 101.3 with
						// tick 0.5 gives 202.6, which rounds to 203, so the strike becomes 101.5.
						// Decimal Math.Round sends midpoints to even, so 202.5 becomes 202.
						var data = new OptionData
						{
							ExpirationUtc = contract.ExpirationTime,
							IsPut = contract.IsPut,
							Strike = (double) (System.Math.Round((decimal) contract.Strike / (decimal) maybeUnderlyingContract.ValueUnsafe().TickSize) * (decimal)
											   maybeUnderlyingContract.ValueUnsafe().TickSize),
							UnderlyingPrice = underlyingPrice.MidPrice
						};
						// The volatility is read back from data.Volatility after the call; the
						// call's return value is unused.
						optionModel.CalculateMarketImpliedVolatility(data, optionPrice.MidPrice, r, 0);
						return data.Volatility;
					}));
		}

		bool CanExecute() => _optionVolatilitySourceStore.Get() == OptionVolatilitySource.Client;

		bool IsReadyToCalculate(ContractID contractId)
		{
			// If a result was stored at t, an update at t+300 ms is skipped and one at t+600 ms is
			// queued; unsubscribed contracts are never ready.
			return _optionsToCalculate.Lookup(contractId)
			                          .Exists(last => DateTime.UtcNow >= last + TimeSpan.FromMilliseconds(500));
		}

		void ResultWorker()
		{
			// WaitOne(0) only polls the stop signal, so the loop ends after the pass in which Stop
			// sets it.
			do
			{
				//Dequeue everything and execute on api thread
				_results.OptionDequeue(100)
				        .IfSome(action => { _apiInvoke.BeginInvoke(action); });
			} while (!_stopping.WaitOne(0));
		}
		
		void UpdateImpliedVolatility(Contract contract, double volatility)
		{
			// A result for a contract that was unsubscribed while the result was queued is
			// dropped.
			if (_optionsToCalculate.Lookup(contract.ID).IsNone)
				return;

			_optionsToCalculate[contract.ID] = DateTime.UtcNow;
			_storeContractImpliedVolatility.StoreImpliedVolatility(
				contract, new ImpliedVolatilityMsg
				{
					Market = volatility.NullifyZero()?.NullifyNaN(),
					MarketTimestamp = DateTime.UtcNow,
					Model = _optionModels.Get(contract).ValueUnsafe()
				});
		}
	}
}

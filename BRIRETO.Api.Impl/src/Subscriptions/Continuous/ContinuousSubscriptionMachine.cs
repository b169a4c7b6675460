/*
 * Keeps continuous subscriptions attached to the monthly contract that is current now. Subscribe
 * checks what the base contract still lacks; if the product calendar or the offsets are missing,
 * it parks the subscription in _pendings under a typed key and sends a request. The matching
 * Process* callback later removes the key and calls Subscribe again. Once both are present, the
 * chunk for the current time picks the sub-contract, whose price, DOM and histogram are copied
 * onto the continuous contract shifted by FinalOffset. A switch task set for the chunk's stop date
 * then repeats the whole process through UpdateSubscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Lookup;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Subscriptions.Doms;
using BRIRETO.Api.Impl.Subscriptions.Histograms;
using BRIRETO.Api.Impl.Threading;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Values.Contracts.Continuous;
using BRIRETO.Collections.Dictionaries;
using BRIRETO.Domain.Common.Contracts;
using BRIRETO.Domain.Common.Schedules;
using BRIRETO.Domain.Common.Slicing;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Subscriptions.Continuous
{
    internal partial class ContinuousSubscriptionMachine : IContinuousSubscriptionMachine
    {
        private readonly IApiInvoke _apiInvoke;
        private readonly IContracts _contracts;
        private readonly IRequestProductCalendar _requestProductCalendar;
        private readonly IRequestSymbolLookup _requestSymbolLookup;
        /// <summary>
        /// Subscriptions waiting on a calendar, contract or offsets reply, keyed by the awaited ID
        /// and the kind of reply; several subscriptions may wait on the same key.
        /// </summary>
        private readonly IDictionary<PendingKey, PendingParameters> _pendings = new BaseDictionary<PendingKey, PendingParameters>();
        private readonly Scheduler _scheduler;
        private readonly ISendMsg _sendMsg;
        private readonly IApiLog _log;
        private readonly IStoreContractPrice _storeContractPrice;

        public ContinuousSubscriptionMachine(Scheduler scheduler, IApiInvoke apiInvoke,
            IRequestProductCalendar requestProductCalendar,
            IRequestSymbolLookup requestSymbolLookup, IContracts contracts, 
            IApiLog log,
            ISendMsg sendMsg,
            IStoreContractPrice storeContractPrice)
        {
            _scheduler = scheduler;
            _apiInvoke = apiInvoke;
            _requestProductCalendar = requestProductCalendar;
            _requestSymbolLookup = requestSymbolLookup;
            _contracts = contracts;
            _log = log;
            _sendMsg = sendMsg;
            _storeContractPrice = storeContractPrice;
        }

        public void ProcessProductCalendar(ProductCalendarInfoMsg calendar, BaseContract baseContract)
        {
            ProcessPendings(new PendingKey(baseContract.ID.Value, PendingKeyType.Calendar));
        }

        public void ProcessContract(Contract contract)
        {
            ProcessPendings(new PendingKey(contract.ID.Value, PendingKeyType.Contract));
        }

        public void ProcessOffsets(Contract contract)
        {
            ProcessPendings(new PendingKey(contract.ID.Value, PendingKeyType.Offsets));
        }

        /// <summary>
        /// The key is removed before resubscribing, so a subscription that must wait again goes
        /// under a fresh entry. The list is copied and cleared so that the loop runs over a
        /// snapshot. A reply with no waiting subscriptions does nothing.
        /// </summary>
        private void ProcessPendings(PendingKey key)
        {
            _pendings.Lookup(key).IfSome(parameters =>
            {
                _pendings.Remove(key);
                var subscriptions = parameters.Subscriptions.ToList();
                parameters.Subscriptions.Clear();
                foreach (var sub in subscriptions)
                {
                    Subscribe(sub);
                }
            });
        }

        public void Start()
        {
            _scheduler.Start();
        }

        public void Stop()
        {
            _scheduler.Stop();
        }

        /// <summary>
        /// Drops every wait list without resubscribing, so parked subscriptions stay unresolved
        /// until Subscribe is called for them again.
        /// </summary>
        public void Reset()
        {
            _pendings.Clear();
        }

        /// <summary>
        /// Resolves one missing piece per call: a missing calendar is requested first, and offsets
        /// are checked only on the call made after the calendar arrives. Example: a base contract
        /// with no calendar and an AllHours rule without FinalOffset goes through a calendar
        /// request, then an offsets request, then the chunk lookup, which takes three calls in all.
        /// </summary>
        public void Subscribe(ContinuousSubscription subscription)
        {
            var continuousContract = subscription.Contract;
            var baseContract = continuousContract.BaseContract;
            // Only the calendar ID is reset here; the contract and offsets IDs keep their last
            // values until they are overwritten.
            subscription.PendingCalendarID = 0;

            if (needsCalendar(baseContract) || needsOffsets(baseContract))
            {
                if (needsCalendar(baseContract))
                {
                    requestCalendar(subscription, baseContract);
                }

                else if (needsOffsets(baseContract))
                {
                    requestOffsets(subscription, continuousContract);
                }
            }
            else
            {
                // If no chunk matches the current time, nothing is subscribed and nothing is left
                // pending.
                GetNowChunk(baseContract).IfSome(nowChunk =>
                {
                    var currentMonth = nowChunk.ContractMonth;
                    // The sub-contract may not be known locally yet; in that case the second
                    // branch below waits for it.
                    _contracts.Get(BRIRETO.Api.Contracts.ContractID.Create(currentMonth.ContractID)).Match(subContract =>
                    {
                        subscription.PendingContractID = 0;
                        subscription.SubContract = subContract;
                        
                        subscription.Subscribe(subContract);

                        subContract.CurrentPrice.IfSome(currentPrice =>
                        {
                            // The continuous price is the sub-contract price shifted by
                            // FinalOffset, or by 0 when no offset is stored.
                            _storeContractPrice.Store(continuousContract, currentPrice, continuousContract.BaseContract.FinalOffset??0);
                        });
                        
                        // The continuous DOM is rebuilt from the sub-contract's last DOM message,
                        // with each price level shifted by the offset; later messages reach it
                        // through ProcessDom.
                        continuousContract.DOM =
                            Doms.DomFuncs.GetUpdatedCopy(subContract.DOM, continuousContract.BaseContract.FinalOffset ?? 0, _log);
                        subContract.Histogram.IfSome(hist =>
                        {
                            continuousContract.Histogram =HistogramFactory.Create(hist,continuousContract.BaseContract.FinalOffset ?? 0);
                        });
                        
                        // A stop date of DateTime.MaxValue means the chunk never ends, so no
                        // switch task is added.
                        var stopDate = nowChunk.StopDate;
                        if (stopDate < DateTime.MaxValue)
                        {
                            _scheduler.Add(subscription.MakeSwitchTask(stopDate, () =>
                            {
                                // Clearing FinalOffset makes needsOffsets true again for an
                                // AllHours rule, so the resubscribe asks for fresh offsets before
                                // picking the next month. The update is queued through
                                // _apiInvoke.BeginInvoke instead of running inside the task
                                // action.
                                continuousContract.BaseContract.FinalOffset = null;
                                _apiInvoke.BeginInvoke(() => { UpdateSubscription(subscription); });

                                return true;
                            }));
                        }
                    }, () =>
                    {
                        // The ID is recorded so that Unsubscribe can take this subscription off
                        // the wait list. The lookup text is the base symbol followed by the
                        // expiration month string, and ProcessContract for that contract ID
                        // resumes the subscription.
                        subscription.PendingContractID = currentMonth.ContractID;
                        AddPendingSubscription(subscription.PendingContractID, PendingKeyType.Contract, subscription);
                        _requestSymbolLookup.Request(baseContract.Symbol +
                                                     ContractMonthYear.ExpirationMonthToStringMYY(
                                                         currentMonth.ExpirationMonth));
                    });
                });
            }
        }

        /// <summary>
        /// The slicer splits the base contract's schedule into chunks. The index for DateTime.Now
        /// is checked against the chunk count, and an index past the end is logged and yields None.
        /// </summary>
        private Option<Slicer.Chunk> GetNowChunk(BaseContract baseContract)
        {
            var slicer = SlicerFactories.ToSlicer(baseContract);
            var nowIndex = slicer.GetIndex(DateTime.Now);
            if (nowIndex >= slicer.Chunks.Length)
            {
                _log.LogCore("Continuous Contracts: incorrect index");
                return None;
            }

            return slicer.Chunks[nowIndex];
        }

        private void requestOffsets(ContinuousSubscription subscription, Contract contract)
        {
            subscription.PendingOffsetsID = contract.ID.Value;
            AddPendingSubscription(subscription.PendingOffsetsID, PendingKeyType.Offsets, subscription);
            RequestContinuousContractOffsets(contract);
        }

        private void requestCalendar(ContinuousSubscription subscription, BaseContract baseContract)
        {
            subscription.PendingCalendarID = baseContract.ID.Value;
            AddPendingSubscription(subscription.PendingCalendarID, PendingKeyType.Calendar, subscription);
            _requestProductCalendar.Request(baseContract.ID);
        }

        private void AddPendingSubscription(int id, PendingKeyType type, ContinuousSubscription subscription)
        {
            AddSubscription(new PendingKey(id, type), subscription);
        }

        /// <summary>
        /// Offsets are needed only when none are stored and the price adjustment rule is AllHours;
        /// any other rule goes ahead with a null FinalOffset, which the callers treat as 0.
        /// </summary>
        private static bool needsOffsets(BaseContract baseContract)
        {
            return !baseContract.FinalOffset.HasValue &&
                   baseContract.ContinuousContractRule.Adjustment == SplicingRulePriceAdjustment.AllHours;
        }


        private static bool needsCalendar(BaseContract baseContract)
        {
            return baseContract.ProductCalendar == null;
        }


        /// <summary>
        /// Appends to the list of an existing entry, or creates an entry holding only this
        /// subscription. PendingParameters is a struct but holds a reference to its list, so the
        /// Add reaches the stored entry.
        /// </summary>
        private void AddSubscription(PendingKey key, ContinuousSubscription subscription)
        {
            _pendings.Lookup(key).Match(parameters => { parameters.Subscriptions.Add(subscription); }, () =>
            {
                _pendings[key] = new PendingParameters(subscription);
            });
        }

        /// <summary>
        /// Stops the switch task first so it no longer fires for this subscription, then removes
        /// the subscription from each wait list it may be in, and finally unsubscribes from the
        /// sub-contract. Entries whose lists become empty stay in _pendings until their reply
        /// arrives or Reset runs.
        /// </summary>
        public void Unsubscribe(ContinuousSubscription subscription)
        {
            subscription.StopTask();

            CleanPendingItem(subscription.ID, new PendingKey(subscription.PendingCalendarID, PendingKeyType.Calendar));
            CleanPendingItem(subscription.ID, new PendingKey(subscription.PendingContractID, PendingKeyType.Contract));
            CleanPendingItem(subscription.ID, new PendingKey(subscription.PendingOffsetsID, PendingKeyType.Offsets));

            subscription.SubContract.IfSome(subcontract => { subscription.Unsubscribe(subcontract); });
            subscription.SubContract = None;
        }

        private void CleanPendingItem(SubscriptionID subscriptionID, PendingKey key)
        {
            _pendings.Lookup(key).IfSome(parameters =>
            {
                parameters.Subscriptions.RemoveAll(s => s.ID == subscriptionID);
            });
        }

        /// <summary>
        /// Used by the switch task: Unsubscribe clears SubContract and the pending entries, and the
        /// following Subscribe picks the chunk for the new current time.
        /// </summary>
        public void UpdateSubscription(ContinuousSubscription subscription)
        {
            Unsubscribe(subscription);
            Subscribe(subscription);
        }

        /// <summary>
        /// Key for _pendings. Equality compares both the ID and the kind, so a calendar wait and a
        /// contract wait with the same number stay apart.
        /// </summary>
        private struct PendingKey : IEquatable<PendingKey>
        {
            private readonly int _id;
            private readonly PendingKeyType _keyType;

            public PendingKey(int id, PendingKeyType keyType)
            {
                _id = id;
                _keyType = keyType;
            }

            public bool Equals(PendingKey other)
            {
                return _id == other._id && _keyType == other._keyType;
            }
        }

        /// <summary>
        /// Holds the list of subscriptions waiting on one key.
        /// </summary>
        private struct PendingParameters
        {
            public readonly List<ContinuousSubscription> Subscriptions;

            public PendingParameters(ContinuousSubscription subscription)
            {
                Subscriptions = new List<ContinuousSubscription> {subscription};
            }
        }
        
        private enum PendingKeyType
        {
            Calendar,
            Contract,
            Offsets
        }
    }
}

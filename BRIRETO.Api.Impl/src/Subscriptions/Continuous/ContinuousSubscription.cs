/*
 * Base type for a subscription on a continuous contract that is served by subscribing to one
 * monthly sub-contract at a time. Derived types supply Subscribe and Unsubscribe for a concrete
 * contract. ContinuousSubscriptionMachine stores the chosen sub-contract in SubContract and the
 * key of any request it waits on in the Pending*ID properties. Each instance owns at most one
 * switch task, because MakeSwitchTask disables the previous task before returning a new one.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Domain.Common.Schedules;
using LanguageExt;

namespace BRIRETO.Api.Impl.Subscriptions.Continuous
{
    internal abstract class ContinuousSubscription : Subscription
    {
        protected readonly IContractSubscriptions xs;
        private Task _switchTask;
        public abstract void Subscribe(Contract contract);
        public abstract void Unsubscribe(Contract contract);
        public Option<Contract> SubContract { get; set; }
        public int PendingCalendarID { get; set; }
        public int PendingContractID { get; set; }
        public int PendingOffsetsID { get; set; }

        /// <summary>
        /// The duration ends at DateTime.MaxValue, so the subscription itself has no end date;
        /// moving to the next month happens through the switch task instead.
        /// </summary>
        protected ContinuousSubscription(SubscriptionID id,
            Contract contract,
            IContractSubscriptions contractSubscriptions,
            SubscriptionType subscriptionType,
            Action<Subscription> unsubscribe)
            : base(
                id, contract,
                new Duration(DateTime.MaxValue, null, 0, Continuity.Continuous),
                new BarDescription(subscriptionType, 0),
                unsubscribe)
        {
            xs = contractSubscriptions;
        }

        public ScheduledTask MakeSwitchTask(DateTime executionDate, Func<bool> action)
        {
            // The scheduler may still hold the old task, so that task is disabled rather than just
            // dropped.
            _switchTask?.Stop();
            return _switchTask = new Task(executionDate, action);
        }

        public bool StopTask()
        {
            _switchTask?.Stop();
            return true;
        }

        private class Task : ScheduledTask
        {
            private DateTimeOffset _execDate;

            public override DateTimeOffset Next => _execDate;

            public Task(DateTimeOffset executionDate, Func<bool> action)
                : base("switch continuous subscription", TimeSpan.Zero, action)
            {
                _execDate = executionDate;
            }

            /// <summary>
            /// Moves Next to DateTimeOffset.MaxValue, a run time no real date reaches; the task
            /// itself stays wherever it was added.
            /// </summary>
            public void Stop()
            {
                _execDate = DateTimeOffset.MaxValue;
            }
        }
    }
}

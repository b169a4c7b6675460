/*
 * Keeps a list of server strategies in step with the global client. The constructor attaches login
 * and strategy event handlers and then fills the list. A completed login rebuilds the whole list.
 * Each confirmed, started, stopped or changed strategy is passed singly to Changed. Dispose
 * detaches the same handlers. Both attaching and detaching happen only when Global.Client is
 * non-null at that moment, and the list stays empty while the aggregate connection is down.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Strategies;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Views.Strategy
{
    public class StrategyList : ExtList<Api.Strategies.Strategy>
    {
        public IEnumerable<Api.Strategies.Strategy> Strategies
        {
            get {
                // While disconnected this yields an empty list. Otherwise it drops strategies
                // whose ID value is zero or negative, so IDs 0, -1 and 5 leave only 5.
                return Client.Connection.Aggregate.IsConnected
                    ? Client.Strategies.Get().Where(s => s.ID.Value > 0)
                    : new List<Api.Strategies.Strategy>();
            }
        }

        /// <summary>
        /// Global.Client is read again on every access, so the constructor and Dispose each see its
        /// value at the time they run.
        /// </summary>
        private ITalriTia Client
        {
            get {
                return Global.Client;
            }
        }

        public StrategyList() : base(FilteredExtList<Api.Strategies.Strategy>.NoFilter)
        {
            // With no client, nothing is subscribed and no initial load happens, so the list
            // starts empty.
            if (Client == null)
                return;

            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;

            Client.Strategies.StrategyConfirmed += TalriTia_OnStrategyConfirmed;
            Client.Strategies.StrategyStarted += TalriTia_OnStrategyStarted;
            Client.Strategies.StrategyStopped += TalriTia_OnStrategyStopped;
            Client.Strategies.StrategyChanged += TalriTia_OnStrategyChanged;

            Load(Strategies);
        }

        public override void Dispose()
        {
            // This must mirror the constructor's subscriptions so that the client's events stop
            // calling into this list after disposal.
            if (Client != null)
            {
                Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
                Client.Strategies.StrategyConfirmed -= TalriTia_OnStrategyConfirmed;
                Client.Strategies.StrategyStarted -= TalriTia_OnStrategyStarted;
                Client.Strategies.StrategyStopped -= TalriTia_OnStrategyStopped;
                Client.Strategies.StrategyChanged -= TalriTia_OnStrategyChanged;
            }

            base.Dispose();
        }

        private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs _)
        {
            // A login can change IsConnected, so the list is rebuilt from the Strategies property
            // rather than patched item by item.
            Reload();
        }

        private void TalriTia_OnStrategyStopped(ITalriTia client, StrategyStoppedEventArgs e)
        {
            RefreshStrategy(e.Strategy);
        }

        private void TalriTia_OnStrategyStarted(ITalriTia client, StrategyStartedEventArgs e)
        {
            RefreshStrategy(e.Strategy);
        }

        private void TalriTia_OnStrategyConfirmed(ITalriTia client, StrategyConfirmedEventArgs e)
        {
            RefreshStrategy(e.Strategy);
        }

        private void TalriTia_OnStrategyChanged(ITalriTia client, StrategyChangedEventArgs e)
        {
            RefreshStrategy(e.Strategy);
        }

        /// <summary>
        /// All four strategy events arrive here, and each passes only the affected strategy to
        /// Changed instead of reloading the list.
        /// </summary>
        private void RefreshStrategy(Api.Strategies.Strategy strategy)
        {
            Changed(strategy);
        }
    }
}

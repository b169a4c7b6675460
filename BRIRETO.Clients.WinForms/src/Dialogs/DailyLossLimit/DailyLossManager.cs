/*
 * Watches each trading account's balance against per-account loss rules and reacts when a rule's
 * condition starts to hold. Initialize must run first: it stores the client and the config lists,
 * and it subscribes to account-summary changes, login completion and outgoing orders. Summary
 * changes and logins lead to CheckBalance, which raises alerts and writes a log line; for Exit
 * rules it also closes every position. Outgoing orders pass through Instance_OrderSending, which
 * rejects orders that do not reduce a position while a LiquidationOnly rule holds. While the setup
 * dialog is open it is held in _dialog, so alerts and triggered-rule updates reach it.
 */
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Clients.WinForms.Classes.Strategy.Exit;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.WinForms.ExtList.Formats;
using LanguageExt.UnsafeValueAccess;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    public class DailyLossManager
    {
        public MailSettings MailSettings { get; private set; }
        /// <summary>
        /// Shared instance used by the rest of the client. The implicit constructor does nothing,
        /// so Initialize has to be called before any event can arrive.
        /// </summary>
        public static DailyLossManager Instance { get; } = new DailyLossManager();

        /// <summary>
        /// Working list used by every lookup. Configs created on the fly for newly seen accounts
        /// are added here only, never to _originalConfigs.
        /// </summary>
        readonly DailyLossConfigList _dailyLossConfigs = new DailyLossConfigList();
        
        ITalriTia _client;
        DailyLossLimitSetupDialog _dialog;

        /// <summary>
        /// The caller's own list object, kept by reference; the setup dialog's save callback
        /// replaces entries in it by AccountKey.
        /// </summary>
        DailyLossConfigList _originalConfigs;

        public void Initialize(ITalriTia client, DailyLossConfigList dailyLossConfigs, MailSettings mailSettings)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            // Registers the TotalBalance column set with the shared column-provider registry.
            BRIRETO.WinForms.Filtering.ColumnProviders.Register(new TotalBalanceView());

            _client = client;
            _originalConfigs = dailyLossConfigs;
            // A second call would append the same configs again and subscribe each event handler a
            // second time.
            _dailyLossConfigs.AddRange(dailyLossConfigs);

            client.Accounts.AccountSummaryChanged += TalriTia_OnAccountSummaryChanged;
            client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;

            Classes.Hub.Orders.OrderSending += Instance_OrderSending;
            MailSettings = mailSettings;
        }

        /// <summary>
        /// The disclaimer is shown first, and cancelling it leaves everything untouched. With a
        /// null account the first stored config is edited; if no config is stored, nothing opens.
        /// </summary>
        public void ShowDailyLossForm(IAccount account)
        {
            using (var disclaimer = new DisclaimerForm())
            {
                if (disclaimer.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }

            DailyLossConfig config;
            if (account == null && _dailyLossConfigs.Count > 0)
            {
                config = _dailyLossConfigs[0];
            }
            else if (account != null)
            {
                config = GetOrCreateDailyLossConfig(account);
            }
            else
                return;
                
            using (var dialog = new DailyLossLimitSetupDialog(
                config, 
                cfg => {
                    // Removing and then adding keeps at most one saved entry per AccountKey,
                    // whether or not one existed before.
                    _originalConfigs.RemoveAll(c => c.AccountKey == cfg.AccountKey);
                    _originalConfigs.Add(cfg);
                    }))
            {
                // Held only while the modal dialog is open, so CheckBalance can refresh it and
                // send alerts to it; it is reset to null afterwards.
                _dialog = dialog;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Re-evaluates every account after an accepted edit, so new thresholds take
                    // effect without waiting for the next summary change.
                    foreach (DailyLossConfig item in _dailyLossConfigs)
                        CheckBalance(item, item.Account);
                }
                _dialog = null;
            }
        }

        /// <summary>
        /// The lookup is by account.Spec. A missing config is built from that key alone and
        /// appended to the working list, so later lookups find it.
        /// </summary>
        public DailyLossConfig GetOrCreateDailyLossConfig(IAccount account)
        {
            DailyLossConfig config = GetDailyLossConfig(account);
            if (config == null)
            {
                config = new DailyLossConfig(account.Spec);
                _dailyLossConfigs.Add(config);
            }
            return config;
        }

        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs e)
        {
            foreach (IAccount account in _client.Accounts.Get())
            {
                // Ensures that every account known after login has a config and is evaluated once
                // straight away.
                GetOrCreateDailyLossConfig(account).RefreshAccount();
                OnAccountSummaryChanged(account);
            }
        }

        private void TalriTia_OnAccountSummaryChanged(ITalriTia a, AccountSummaryChangedEventArgs e)
        {
            OnAccountSummaryChanged(e.Account);
        }

        private void OnAccountSummaryChanged(IAccount account)
        {
            var config = GetOrCreateDailyLossConfig(account);
            // Called before CheckBalance so that the check runs on the day data this call sets.
            config.SetCurrentDayData();
            CheckBalance(config, account);
        }

        /// <summary>
        /// The check is edge-triggered: a rule acts only on the check where its condition turns
        /// from false to true. A balance that stays past a threshold therefore does not repeat the
        /// action on every summary update. Rules that are already triggered are skipped until they
        /// are reset.
        /// </summary>
        private void CheckBalance(DailyLossConfig conf, IAccount account)
        {
            if (!IsMonitoringNow(conf) || account == null)
            {
                return;
            }
            
            if (!conf.IsBalanceValid())
            {
                return;
            }

            foreach (DailyLossRule rule in conf.Rules)
            {
                if (!rule.IsTriggered())
                {
                    // Read before Check runs, because the test below compares the new result
                    // against this earlier one.
                    bool lastCheckRes = rule.GetLastCheckResult();
                    if (rule.Check(conf.TotalBalance) && !lastCheckRes)
                    {
                        // Steps the rule first, so the IsTriggered test right after sees the state
                        // that results from this occurrence.
                        rule.StepOccurrence();
                        string alertMsg = $"{Resources.Localize("Account {0} exceeds the Rule: {1}. Action performed: {2}.", conf.AccountKey, rule.Condition.ToString(), Singleton<CamelFormatter<DailyLossAction>>.Instance.Format(rule.Action))}";
                        if (rule.IsTriggered())
                        {
                            alertMsg += "\n" + Resources.Localize("Press the 'Reset' button in Risk Monitor to reset the alert for this condition");
                        }
                        if (rule.Action == DailyLossAction.Exit)
                        {
                            // Liquidation starts before the dialog is refreshed and the alert is
                            // shown.
                            AutoLiquidate(conf, account);
                        }
                        // Null-conditional because no dialog may be open; DoAlert also receives
                        // the possibly null dialog.
                        _dialog?.UpdateTriggeredRules();
                        rule.DoAlert(_dialog, alertMsg);
                        conf.Log(string.Format("Account: {0}. Rule: {1}. Action performed: {2}.", conf.AccountKey, rule.Condition, Singleton<CamelFormatter<DailyLossAction>>.Instance.Format(rule.Action)));
                    }
                }
            }
        }

        /// <summary>
        /// A config with IsMonitoring off is never monitored. IsAlwaysActive skips both windows.
        /// Otherwise each enabled window is tested against DateTime.Now in local time, and if
        /// either one fails, monitoring is off for now.
        /// </summary>
        private bool IsMonitoringNow(DailyLossConfig conf)
        {
            if (!conf.IsMonitoring)
            {
                return false;
            }
            if (!conf.IsAlwaysActive)
            {
                if (conf.UseDateInterval && !conf.DateInterval.CheckDateTimeRange(DateTime.Now))
                {
                    return false;
                }
                if (conf.UseTimeInterval)
                {
                    if (!conf.TimeInterval.CheckTimeRange(DateTime.Now.TimeOfDay))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs for each order about to be sent, and setting e.Reject blocks it. An order passes
        /// untouched if it lacks an account or a contract, if its account has no config, or if it
        /// falls outside the monitoring window.
        /// </summary>
        private void Instance_OrderSending(UIOrderDraft orderDraft, OrderProcessingEventArg e)
        {
            orderDraft.Account.IfSome(account =>
            {
                if (orderDraft.Contract == null)
                {
                    return;
                }
                DailyLossConfig conf = GetDailyLossConfig(account);
                if (conf == null)
                {
                    return;
                }
                if (!IsMonitoringNow(conf))
                {
                    return;
                }
                // ValueUnsafe yields null when the account holds no position in this contract.
                IPosition pos = account.AvgPositions.Lookup(orderDraft.Contract).ValueUnsafe();
                // An order is allowed only when it reduces an open position: a sell against a net
                // long, or a buy against a net short. Example: with net volume +5, a Buy is
                // blocked and a Sell passes. A flat or missing position blocks every order. Only
                // the side is compared, not the order size.
                bool canSend = pos != null && ((pos.Net.Volume > 0 && orderDraft.Side == OrderSide.Sell) || (pos.Net.Volume < 0 && orderDraft.Side == OrderSide.Buy));
                if (IsLiqOnlyLevel(conf) && !canSend)
                {
                    e.Reject = true;
                    e.Reason = Resources.Localize("Risk monitor condition for liquidation only mode reached.");
                }
            });
        }

        /// <summary>
        /// Reads the rule conditions live rather than the triggered state. Liquidation-only mode
        /// therefore lasts exactly as long as some LiquidationOnly rule passes Check on the current
        /// balance. A config without an account never counts.
        /// </summary>
        private bool IsLiqOnlyLevel(DailyLossConfig conf)
        {
            if (conf.Account != null)
            {
                foreach (DailyLossRule rule in conf.Rules)
                {
                    if (rule.Action == DailyLossAction.LiquidationOnly)
                    {
                        if (rule.Check(conf.TotalBalance))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Each position gets its own exit-strategy run with a fresh context. Every entry in
        /// AvgPositions is passed, with no filter on size.
        /// </summary>
        private void AutoLiquidate(DailyLossConfig conf, IAccount account)
        {
            IReadOnlyList<IPositionWrapper> positions = GetPositions(account);
            foreach (IPositionWrapper iteratedPosition in positions)
            {
                new BasicExitStrategyEx(true, true).Execute(new StrategyContext(), iteratedPosition);
            }
        }

        private List<IPositionWrapper> GetPositions(IAccount account)
        {
            // Wraps each average position as an IPositionWrapper. ToList builds a separate list,
            // so the liquidation loop does not walk the live collection.
            return account.AvgPositions.Values.Select(pos => new OrdinaryPositionWrapper(pos)).Cast<IPositionWrapper>().ToList();
        }

        private DailyLossConfig GetDailyLossConfig(IAccount account)
        {
            // Returns the first config whose AccountKey equals the account's Spec, or null; the
            // account itself must not be null.
            return _dailyLossConfigs.Find(c => c.AccountKey == account.Spec);
        }
    }
}

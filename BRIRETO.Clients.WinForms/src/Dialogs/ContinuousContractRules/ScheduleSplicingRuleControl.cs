/*
 * Editor for the schedule splicing rules of one base contract, shown as a list view of displayable
 * rule items. The constructor loads rows at once, then subscribes to the product calendar update
 * event and requests the calendar; when the matching update arrives it unsubscribes and reloads.
 * Without a calendar, each stored rule is shown with its contract's symbol and expiration. With
 * one, every calendar month gets a row, reusing the stored rule for that contract or creating a
 * disabled rule dated a set number of days before expiration. GetResult saves row state and
 * returns only the enabled rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Clients.WinForms.Classes.Global;

using LanguageExt;

using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    public partial class ScheduleSplicingRuleControl : SplicingRuleControl
    {
        private readonly ITalriTia _client;
        private readonly IBaseContract _baseContract;
        private readonly ScheduleSlicingRuleItemExtListView _listView;
        /// <summary>
        /// Number of days subtracted from a month's expiration date to date a newly created default
        /// rule.
        /// </summary>
        private readonly int _defaultDateDelta;

        public ScheduleSplicingRuleControl(ITalriTia client, IBaseContract baseContract, IReadOnlyList<ScheduleRuleItem> ruleItems, int defaultDateDelta)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _baseContract = baseContract ?? throw new ArgumentNullException(nameof(baseContract));
            RuleItems = ruleItems ?? throw new ArgumentNullException(nameof(ruleItems));
            _defaultDateDelta = defaultDateDelta;

            InitializeComponent();

            _listView = new ScheduleSlicingRuleItemExtListView
            {
                Parent = this,
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // Loads rows before the requested calendar arrives, so the list immediately shows
            // stored rules, or calendar months if the base contract already has a calendar.
            ReloadRules();

            // Subscribes before requesting, so the handler is already attached when the response
            // event is raised.
            client.Contracts.Continuous.ProductCalendarUpdated += TalriTia_OnProductCalendarUpdated;
            client.Contracts.Continuous.RequestProductCalendar(baseContract.ID);
        }

        public override bool IsChanged
        {
            // Reports edits made in the list view's columns as well as the flag set through the
            // base property.
            get => base.IsChanged || _listView.ColumnView.IsChanged;
            protected set => base.IsChanged = value;
        }

        private bool IsProductCalendarAvailable => _baseContract.ProductCalendar != null && _baseContract.ProductCalendar.Count > 0;

        private IReadOnlyList<ScheduleRuleItem> RuleItems { get; }

        public override object GetResult()
        {
            // Each row saves its state before the change flag is cleared; disabled rules stay in
            // the view but are left out of the returned list.
            _listView.List.ForEach(dispItem => dispItem.SaveState());
            _listView.ColumnView.IsChanged = false;
            return _listView.List.Select(dispItem => dispItem.Item).Where(item => item.IsEnabled).ToList();
        }

        private IReadOnlyList<DisplayableScheduleRuleItem> SynchronizedRuleItems
        {
            get
            {
                // A null or empty calendar falls back to the stored rules alone.
                if (!IsProductCalendarAvailable)
                    return ScheduleRulesToDisplayable(RuleItems).ToList();
                return ContractMonthsToDisplayable(RuleItems, _baseContract.ProductCalendar).ToList();
            }
        }

        private static readonly ContractMonthExpDateComparer contractMonthExpDateComparer = new ContractMonthExpDateComparer();
        /// <summary>
        /// Orders months by expiration date, with null entries first.
        /// </summary>
        class ContractMonthExpDateComparer : IComparer<ContractMonth>
        {
            public int Compare(ContractMonth x, ContractMonth y)
            {
                if (x == null)
                    if (y == null)
                        return 0;
                    else
                        return -1;
                else
                    if (y == null)
                    return 1;
                else
                    return x.ExpirationDate.CompareTo(y.ExpirationDate);
            }
        }

        private static readonly ScheduleRuleItemIDComparer scheduleRuleItemIDComparer = new ScheduleRuleItemIDComparer();
        /// <summary>
        /// Orders rules by ContractID, with null entries first.
        /// </summary>
        class ScheduleRuleItemIDComparer : IComparer<ScheduleRuleItem>
        {
            public int Compare(ScheduleRuleItem x, ScheduleRuleItem y)
            {
                if (x == null)
                    if (y == null)
                        return 0;
                    else
                        return -1;
                else
                    if (y == null)
                    return 1;
                else
                    return x.ContractID.CompareTo(y.ContractID);
            }
        }

        private void TalriTia_OnProductCalendarUpdated(ITalriTia a, ProductCalendarUpdatedEventArgs e)
        {
            // The event carries updates for any base contract, so others are ignored; after the
            // matching one the handler detaches, which makes the reload a one-time step.
            if (_baseContract.ID != e.BaseContract.ID) return;
            _client.Contracts.Continuous.ProductCalendarUpdated -= TalriTia_OnProductCalendarUpdated;
            ReloadRules();
        }

        private void ReloadRules()
        {
            IsChanged = false;
            // ReloadRules also clears the base change flag; if the list view's List is null,
            // nothing is loaded.
            _listView.List?.Load(SynchronizedRuleItems);
        }

        private ScheduleRuleItem GetScheduleRuleItem(ContractMonth month, IReadOnlyList<ScheduleRuleItem> sortedRuleItems)
        {
            // When no stored rule has the month's ContractID, a disabled rule is created dated
            // expiration minus _defaultDateDelta days, e.g. an expiration on the 20th with a delta
            // of 3 gives the 17th.
            return sortedRuleItems
                .Find(i => i.ContractID == month.ContractID)
                .IfNone(() => new ScheduleRuleItem(month.ContractID, month.ExpirationDate.Subtract(TimeSpan.FromDays(_defaultDateDelta)), false));
        }

        private IEnumerable<DisplayableScheduleRuleItem> ContractMonthsToDisplayable(IEnumerable<ScheduleRuleItem> ruleItems, IEnumerable<ContractMonth> contractMonths)
        {
            var sortedContractMonthsList = contractMonths.ToList();
            var sortedContractRulesList = ruleItems.ToList();
            // Rows come out in the expiration order of the months.
            sortedContractMonthsList.Sort(contractMonthExpDateComparer);
            sortedContractRulesList.Sort(scheduleRuleItemIDComparer);

            // A contract the client knows supplies its own symbol and expiration; otherwise the
            // row shows the base symbol followed by the month's symbol, with the month's
            // expiration date.
            return sortedContractMonthsList.Select(contractMonth => Optional(_client.Contracts.Get(contractMonth.ContractID))
                .Map(contract => new DisplayableScheduleRuleItem(contract.Symbol, contract.ExpirationDate, GetScheduleRuleItem(contractMonth, sortedContractRulesList)))
                .IfNone(() => new DisplayableScheduleRuleItem(_baseContract.Symbol + contractMonth.Symbol, contractMonth.ExpirationDate, GetScheduleRuleItem(contractMonth, sortedContractRulesList))));
        }

        private IEnumerable<DisplayableScheduleRuleItem> ScheduleRulesToDisplayable(IEnumerable<ScheduleRuleItem> items)
        {
            // A stored rule whose contract is not found is shown as the base symbol followed by
            // "??", with the minimum date.
            return items.Select(item => Optional(_client.Contracts.GetElectronicOrPit(item.ContractID.Value))
                .Map(contract => new DisplayableScheduleRuleItem(contract.Symbol, contract.ExpirationDate, item))
                .IfNone(new DisplayableScheduleRuleItem(_baseContract.Symbol + "??", DateTime.MinValue.Date, item)));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the calendar handler in case the update never arrived, so the client
                // stops calling into the disposed control.
                _client.Contracts.Continuous.ProductCalendarUpdated -= TalriTia_OnProductCalendarUpdated;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

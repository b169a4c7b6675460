/*
 * Shows a live time-and-sales list for one contract, chosen in the activity control at the top of
 * the panel. OnShow hooks the client's global tick and price events and subscribes to the selected
 * contract, and OnHide undoes both. Incoming ticks become TrendTicks that all go into _fullList,
 * while only those passing the block-volume filter go into the visible list. Reload rebuilds the
 * visible list from _fullList when the filter changes. Font and column settings are saved through
 * the panel's XML state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Api.Subscriptions.Ticks;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Panels {
    public partial class TickStreamBasePanel : SymbolPersistentPanel, IColumnSetupListViewContainer {

        public TickStreamBasePanel(IEnumerable<ContractKind> supportedContractKinds) {
            InitializeComponent();

            todaysActivity.ContractSelector.ContractKindFilter = supportedContractKinds;

            // Replaces the designer's sort on TrendTick, so the newest ticks appear first.
            lvTimeAndSales.SortColumn = "Day/Time";
            lvTimeAndSales.Sorting = SortOrder.Descending;

            prefWidth = PrefTodaysActivityWidth;
            // Readonly fields may still be set here, so the selector's measured preferred width
            // replaces the 196 default used by the resize handler.
            prefSelWidth = todaysActivity.ContractSelector.PreferredSize.Width;
        }

        private ITalriTia Client => Classes.Global.Global.Client;

        [XmlSerializable]
        public bool LinkedToQuotes {
            get { return todaysActivity.LinkToQuotes; }
            set { todaysActivity.LinkToQuotes = value; }
        }

        const int PrefTodaysActivityWidth = 320;
        readonly int prefWidth = TickStreamBasePanel.PrefTodaysActivityWidth;
        readonly int prefSelWidth = 196;

        protected override void OnShow() {
            base.OnShow();
            // Handlers are attached before Resubscribe so that ticks for the new subscription
            // already have a handler.
            Client.Subscriptions.Ticks.TicksReceived += TalriTia_OnTicksReceived;
            Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
            Resubscribe();
        }

        void TalriTia_OnPriceChanged(ITalriTia a, PriceChangedEventArgs e) {
            // Only price changes for the displayed contract refresh the activity bar.
            if (e.Contract.ID == todaysActivity.Contract?.ID) {
                todaysActivity.UpdateBar();
            }
        }

        protected override void OnHide() {
            // Unsubscribing also clears _subscribedContract, so the next OnShow's Resubscribe does
            // not return early and subscribes again.
            Unsubscribe();
            Client.Subscriptions.Ticks.TicksReceived -= TalriTia_OnTicksReceived;
            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            base.OnHide();
        }

        void TalriTia_OnTicksReceived(ITalriTia a, BRIRETO.Api.Subscriptions.Ticks.TicksReceivedEventArgs e) {
            OnTicksReceived(e.Subscription, e.Ticks);
        }

        void OnTicksReceived(ISubscription subscription, IReadOnlyList<Tick> ticks) {
            // The tick event is shared by every subscription on the client, so ticks from other
            // panels' subscriptions are dropped by matching the ID.
            if (_tickSubscription.Exists(t => t.ID == subscription.ID)) {
                lvTimeAndSales.ColumnView.Contract = _subscribedContract;

                ticks.Select(tick =>
                    new TickMsg {
                        Price = tick.Price,
                        TimestampUtc = tick.Timestamp.ToLocalTime(),
                        Volume = tick.Volume,
                    }).ForEach(tick => {
                        // The trend is computed against the last tick in _fullList, not the last
                        // visible one, so filtered-out ticks still shape the trend of later rows.
                        TrendTick a = new TrendTick(tick, _fullList.Count > 0 ? _fullList[_fullList.Count - 1] : null);
                        if (TestFilter(tick))
                            lvTimeAndSales.List.Add(a);
                        _fullList.Add(a);
                    });
            }
        }

        readonly List<TrendTick> _fullList = new List<TrendTick>();

        /// <summary>
        /// A tick passes when the filter is off or its volume is strictly above the threshold. With
        /// the designer default of 10000, a 10000 tick is hidden and a 10001 tick is shown.
        /// </summary>
        bool TestFilter(TickMsg tick) { return !chbBlockFilter.Checked || edVolumeFilter.Value < tick.Volume; }

        protected override void OnContractResolved(IContract contract) {
            todaysActivity.Contract = contract;
        }

        void todaysActivity_SelectedContractChanged(object sender, EventArgs e) {
            IContract contract = todaysActivity.Contract;
            Resubscribe();
            if (contract != null) {
                SetStoringContract(contract);
                lvTimeAndSales.ColumnView.ShowExchange = false;
                lvTimeAndSales.ResetView();
            }
            HeaderText = TabHeader = contract != null ? contract.Symbol + " " + Category : Category;
        }

        void Resubscribe() {
            // Compares by ID, so reselecting the same contract, or no contract when none is
            // subscribed, keeps the existing subscription and data.
            if (todaysActivity.Contract?.ID == _subscribedContract?.ID) return;

            Unsubscribe();

            IContract contract = todaysActivity.Contract;
            _subscribedContract = contract;

            // Both lists are emptied before the null check, so clearing the contract also empties
            // the view.
            lvTimeAndSales.List.Clear();

            _fullList.Clear();

            if (contract == null) return;

            // Optional turns a null result into None, so Unsubscribe and the tick-ID check work
            // whether or not Subscribe returned a subscription.
            _tickSubscription = Optional(Client.Subscriptions.Ticks.Subscribe(_subscribedContract.ID, Client.Subscriptions.Ticks.Duration.Create(DateTime.UtcNow)));
            _priceSubscription = Optional(Client.Subscriptions.Price.Subscribe(_subscribedContract.ID));
        }

        void Unsubscribe() {
            // Each subscription is released at most once, because the option is reset to None, so
            // repeated calls are harmless.
            _tickSubscription.IfSome(subs => {
                subs.Unsubscribe();
                _tickSubscription = None;
            });
            _priceSubscription.IfSome(subs => {
                subs.Unsubscribe();
                _priceSubscription = None;
            });
            _subscribedContract = null;
        }

        IContract _subscribedContract;

        Option<ITickSubscription> _tickSubscription = None;
        Option<IPriceSubscription> _priceSubscription = None;

        private void chbBlockFilter_CheckedChanged(object sender, EventArgs e) {
            Reload();
        }

        /// <summary>
        /// Rows keep the trends they got on arrival; only their membership in the visible list
        /// changes.
        /// </summary>
        void Reload() {
            this.lvTimeAndSales.List.Clear();

            foreach (TrendTick trendTick in _fullList) {
                if (TestFilter(trendTick.Tick))
                    lvTimeAndSales.List.Add(trendTick);
            }
        }

        private void edVolumeFilter_ValueChanged(object sender, EventArgs e) {
            // When the filter is off the threshold has no effect, so no rebuild is needed.
            if (chbBlockFilter.Checked) {
                Reload();
                // Puts the caret after the value's digits, so typing can continue after the
                // rebuild.
                edVolumeFilter.Select(edVolumeFilter.Value.ToString().Length, 0);
            }
        }

        private void actExportToCSV_Click(object sender, EventArgs e) {
            lvTimeAndSales.ExportToCsvFile();
        }

        private void actFont_Click(object sender, EventArgs e) {
            using (var fd = new FontDialogEx()) {
                fd.Font = this.lvTimeAndSales.Font;
                if (fd.ShowDialog((IWin32Window)null) == DialogResult.OK) {
                    this.lvTimeAndSales.Font = fd.Font;
                    this.lvTimeAndSales.ResetView();

                    // GetPanels is called with the exact runtime type, so only panels of the same
                    // kind are offered the font.
                    List<TickStreamBasePanel> panels =
                        ViewManager.Manager.GetPanels(GetType()).Select(bp => (TickStreamBasePanel) bp).ToList();
                    // The question is asked only when another panel of this type is open.
                    if (panels.Count > 1 && MessageDialog.Confirm(this.FindForm(),
                            BRIRETO.WinForms.Classes.Resources.Localize("Do you want apply font settings to all same views?"),
                            BRIRETO.WinForms.Classes.Resources.Localize("Save to All"), true)) {
                        foreach (
                            TickStreamBasePanel panel in
                                panels.Where(pn => pn != this)) {
                            panel.lvTimeAndSales.Font = fd.Font;
                            panel.lvTimeAndSales.ResetView();
                        }
                    }
                }
            }
        }

        [XmlSerializable]
        public BRIRETO.WinForms.Classes.UIStoredFont ListFont {
            get {
                return (BRIRETO.WinForms.Classes.UIStoredFont)this.lvTimeAndSales.Font;
            }
            set {
                this.lvTimeAndSales.Font = (Font)value;
            }
        }

        public override void ReadState(XmlElement state) {
            base.ReadState(state);
            this.lvTimeAndSales.ColumnStates.ReadState(state);
            // The view is rebuilt so the column states just read take effect.
            this.lvTimeAndSales.ResetView();
        }

        public override void WriteState(XmlWriter state) {
            base.WriteState(state);
            this.lvTimeAndSales.ColumnStates.WriteState(state);
        }

        private void actColSetup_Click(object sender, EventArgs e) {
            QuickViewPanel<TimeAndSalesListView>.ColumnSetup(this);
        }

        BRIRETO.WinForms.ExtList.Views.IColumnSetupSupport IColumnSetupListViewContainer.ListView => this.lvTimeAndSales;

        private void todaysActivity_Resize(object sender, EventArgs e) {
            // If the selector's preferred width is 196, diff is 124. An activity control 320 or
            // wider gives the selector 196. At 280 wide, it gets the larger of its minimum width
            // and 156.
            int diff = prefWidth - prefSelWidth;
            int width = todaysActivity.Width >= prefWidth
                ? prefSelWidth
                : Math.Max(todaysActivity.ContractSelector.MinimumSize.Width, todaysActivity.Width - diff);
            if (todaysActivity.ContractSelector.Width != width)
                todaysActivity.ContractSelector.Width = width;
        }
    }
}

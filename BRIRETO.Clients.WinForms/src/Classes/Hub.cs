/*
 * The screens' shared state: the account, order, lookup and exit-strategy hubs of the one client
 * (static, made when Global.Client is set) and the selection that panels follow (the current
 * contract, contracts and position). Sounds configured for a keyword play through PlaySound.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class Hub
    {
        public static Hub Instance { get; } = new Hub();

        private static AccountsHub _accounts;
        private static OrdersHub _orders;
        private static LookupHub _lookup;
        private static ExitStrategiesHub _exitStrategies;

        public static IGFAdminClient Client => Global.Global.Client;

        public static AccountsHub Accounts { get { Initialize(Client); return _accounts; } }
        public static OrdersHub Orders { get { Initialize(Client); return _orders; } }
        public static LookupHub Lookup { get { Initialize(Client); return _lookup; } }
        public static ExitStrategiesHub ExitStrategies { get { Initialize(Client); return _exitStrategies; } }

        private static IGFAdminClient _hubsClient;

        /// <summary>Makes the hubs of the client once (again when Global.Client is set to another client); Global.Client's setter calls it.</summary>
        public static void Initialize(IGFAdminClient client)
        {
            if (client == null || client == _hubsClient) return;
            _hubsClient = client;
            _accounts = new AccountsHub(client);
            _orders = new OrdersHub(client);
            _lookup = new LookupHub(client);
            _exitStrategies = new ExitStrategiesHub();
            _accounts.Initialize();
            _lookup.Initialize();
            client.Subscriptions.Price.PriceChanged += (_, e) =>
            {
                if (e.Price != null && (e.Price.Fields & PriceFields.LastPrice) != 0)
                    Global.Global.GlobalConfig.PriceAlerts.Check(e.Contract, e.Price.LastPrice);
            };
        }

        public TrackedProperty<IContract> SelectedContract { get; } = new TrackedProperty<IContract>();
        public TrackedProperty<List<IContract>> SelectedContracts { get; } = new TrackedProperty<List<IContract>>();
        public TrackedProperty<IPositionWrapper> SelectedPosition { get; } = new TrackedProperty<IPositionWrapper>();

        public int MaxOrderQty { get; set; } = 99999;

        public void Roll(List<IPositionWrapper> positions) => AutoRollSignalsForm.Execute(positions, false);

        /// <summary>Exit all is refused while any of the accounts is read-only.</summary>
        public bool IsExitAllRestricted(IEnumerable<IAccount> accounts) => accounts.Any(account => account != null && account.IsReadOnly);

        /// <summary>Whether an order of the account or block belongs to the selected account or block.</summary>
        public static bool AccountOrBlockFilter(IAccountOrBlock selected, IAccount account, IAllocationBlock block)
        {
            if (selected == null) return false;
            return selected.IsBlock
                ? block != null && block.Name == selected.AllocationBlock.Name
                : account != null && block == null && account.ID == selected.Account.ID;
        }

        /// <summary>Plays the sound set for the keyword (New Bar, Chat Message, Channel N...) unless its alert is off.</summary>
        public static void PlaySound(string keyword)
        {
            var presentation = Global.Global.GlobalConfig.AlertPresentations[keyword];
            if (presentation.Level != PresentationLevel.NoPresentation)
                Sound.Play(presentation.Sound, presentation.FirstConfigItem.LoopSound);
        }
    }
}

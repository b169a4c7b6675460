/*
 * Base class for order strategies that decides on each execution whether the strategy runs locally
 * or is started on the server. Execute runs on the server only when the client defines the
 * "ServerStrategies" property, the user confirms, and the server returns default parameters for
 * this Type. In that case the subclass's FillParameters builds the parameter set. Otherwise the
 * subclass's ExecuteOnClient runs. Contract is set only by Init, so it stays null until Init has
 * been called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.Classes;
using BRIRETO.Api;
using BRIRETO.Utils;
using Log = BRIRETO.Domain.Common.Logging.Log;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Management
{
    public abstract class OrderStrategy : IOrderStrategy
    {
        private ITalriTia Client => Global.Global.Client;

        public virtual string Name => Type;
        public abstract string Type { get; }

        public abstract object SelectedItem { get; set; }

        public abstract int Quantity { get; }

        protected IContract Contract;

        public void Init(IContract contract)
        {
            Contract = contract;
        }

        public IStrategyContext Execute(UINewOrderDraft initialOrder)
        {
            bool server = Client.Properties.IsDefined("ServerStrategies");
            if (server)
            {
                // The confirmation result replaces the flag, so a declined confirmation falls back
                // to client execution.
                server = StrategyManager.Instance.ConfirmStrategiesExecution(true);
            }
            try
            {
                // If the property is absent, no parameters are requested and serverParams stays
                // null, so ExecuteOnClient runs. A null answer from the server for this Type also
                // leads to client execution.
                var serverParams = server ? Client.Strategies.GetDefaultStrategyParams(Type) : null;
                return serverParams == null ? ExecuteOnClient(initialOrder) : ExecuteOnServer(initialOrder, serverParams);
            }
            catch (Exception ex)
            {
                var msg = Resources.Localize("Cannot start strategy: {0}", ex.Message);
                Log.WriteLine(Severity.Error, msg);
                System.Windows.Forms.MessageBox.Show(msg, Resources.Localize("Strategy error"),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // Callers also get null after a successful server start, so a null result alone
                // does not signal failure.
                return null;
            }
        }
        private IStrategyContext ExecuteOnServer(UINewOrderDraft initialOrder, IStrategyParams strategyParams)
        {
            var parameters = FillParameters(initialOrder, strategyParams);

            Log.WriteLine($"Strategy execution on server: {Type}");
            Client.Strategies.Start(Type, parameters.ToList(), 
                initialOrder.ToApiUnsafe());
            // A strategy started on the server has no local context object.
            return null;
        }

        public abstract IEnumerable<object> GetItems();

        public abstract IEnumerable<OrderItem> GetOrders(int qty, double price);

        protected abstract IStrategyParams FillParameters(UIOrderDraft initialOrder, IStrategyParams strategyParams);

        protected abstract IStrategyContext ExecuteOnClient(UINewOrderDraft initialOrder);

        public override string ToString()
        {
            // Name defaults to Type, so the display text is the localized Type unless a subclass
            // overrides Name.
            return Resources.Localize(Name);
        }
    }
}

/*
 * Wraps a server-side strategy template as a client OrderStrategy whose parameters are edited in a
 * property dialog and then sent to the server. The constructor finds the template by type on the
 * global client; First throws when no template has that type. Parameter values sit in a dictionary
 * keyed by name and are filled from template defaults on first read. FillParameters copies them
 * into the server's default parameter set. Running on the client throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Management
{
    [System.ComponentModel.TypeConverter(typeof(ServerStrategyTypeConverter))]
    class ServerStrategyContainer : OrderStrategy
    {
        /// <summary>
        /// Holds only values that were read or set; any other parameter falls back to its template
        /// default.
        /// </summary>
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public ServerStrategyContainer(string strategyTemplateType)
        {
            Type = strategyTemplateType;
            Params = Global.Global.Client.Strategies.GetTemplates().First(t => t.Type == Type).ParamTemplates;
        }

        public IStrategyParamTemplates Params { get; }

        public object this[string paramName]
        {
            get
            {
                // Storing the default on first read makes later reads return that same object
                // until it is set.
                if (!_values.ContainsKey(paramName))
                {
                    return _values[paramName] = Params.Get(paramName).DefaultValue;
                }
                else
                {
                    return _values[paramName];
                }
            }
            set
            {
                _values[paramName] = value;
            }
        }


        public override string Type { get; }

        /// <summary>
        /// Always reads null; setting any non-null item, such as the only item GetItems offers,
        /// opens the configuration dialog.
        /// </summary>
        public override object SelectedItem
        {
            get
            {
                return null;
            }
            set
            {
                if (value == null)
                    return;
                Configure();
            }
        }

        public override int Quantity => 1;

        protected override IStrategyParams FillParameters(UIOrderDraft initialOrder, IStrategyParams strategyParams)
        {
            // Ignores both arguments: it starts from the server's defaults for this type and
            // overwrites each value with the one held here.
            IStrategyParams res = Global.Global.Client.Strategies.GetDefaultStrategyParams(Type);
            foreach (var param in res)
            {
                param.Value = this[param.Name];
            }
            return res;
        }

        protected override IStrategyContext ExecuteOnClient(UINewOrderDraft initialOrder)
        {
            throw new NotSupportedException("Execution of this strategy locally is not supported");
        }

        public override IEnumerable<object> GetItems()
        {
            yield return StrategyUIHost.ConfigureItemName;
        }

        public void Configure()
        {
            BRIRETO.WinForms.Dialogs.PropertyDialog.EditLocalized(this, Name);
        }

        /// <summary>
        /// Yields one item per parameter named Factor (case-insensitive), priced that many ticks
        /// away in the direction of qty's sign. E.g. price 100, TickSize 0.25, factor 4: qty 2
        /// gives 101, qty -2 gives 99. With no Factor parameter the sequence is empty. The (int)
        /// cast requires the stored value to be a boxed int.
        /// </summary>
        public override IEnumerable<OrderItem> GetOrders(int qty, double price)
        {
            return Params
                .Where(param => param.Name.Equals("Factor", StringComparison.OrdinalIgnoreCase))
                .Select(param => (int)this[param.Name])
                .Select(factor => price + Contract.TickSize * (qty > 0 ? 1 : -1) * factor)
                .Select(k => new OrderItem(qty, k));
        }
    }
}

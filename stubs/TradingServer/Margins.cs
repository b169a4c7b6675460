// Part of the plain stand-in for the trading server, which can't be had here (see Program.cs): the margin calculator.
// The rule: each contract of the request is margined on its largest possible net position: the hypothetical position's
// range [MinValue, MaxValue] widened by the orders' buy quantity upwards and their sell quantity downwards. Its initial
// margin is 5% of that many contracts' value (quantity x the base's contract size x the walk's last price); maintenance
// is 80% of initial. The net option value is the options' hypothetical positions (MaxValue) at that value.
using System;
using System.Linq;
using BRIRETO.Api.Msgs.Order.Received.Risk;
using BRIRETO.Api.Msgs.Order.Sent.Risk;
using BRIRETO.Api.Values.Contracts;

namespace TradingServer
{
    internal static class Margins
    {
        public const double InitialRate = 0.05, MaintenanceShare = 0.8;

        public static MarginCalculatorResultMsg Calculate(Server server, MarginCalculatorMsg r)
        {
            var ids = (r.Positions?.Select(p => p.ContractID) ?? new int[0]).Concat(r.Orders?.Select(o => o.ContractID) ?? new int[0]).Distinct();
            double initial = 0, options = 0;
            foreach (var id in ids.Where(server.Catalog.Contracts.ContainsKey))
            {
                var contract = server.Catalog.Contracts[id];
                var position = r.Positions?.FirstOrDefault(p => p.ContractID == id);
                var buy = r.Orders?.Where(o => o.ContractID == id).Sum(o => o.BuyQty) ?? 0;
                var sell = r.Orders?.Where(o => o.ContractID == id).Sum(o => o.SellQty) ?? 0;
                var largest = Math.Max(Math.Abs((position?.MaxValue ?? 0) + buy), Math.Abs((position?.MinValue ?? 0) - sell));
                var value = contract.Base.ContractSize * server.Walk(contract).Last;
                initial += largest * value * InitialRate;
                if (contract.Base.ContractKind == ContractKind.Option) options += (position?.MaxValue ?? 0) * value;
            }

            return new MarginCalculatorResultMsg
            {
                RequestID = r.RequestID, Initial = initial, Maintenance = initial * MaintenanceShare, NetOptionValue = options
            };
        }
    }
}

// Part of the plain stand-in for the trading server, which can't be had here (see Program.cs): user-defined strategies (custom
// compounds). An order on a strategy of the client's own legs names no contract: the strategy becomes a contract of the catalog (the
// same type and legs: the same contract), under a base of its first leg's symbol and its type, priced from its legs' walks (Walk.cs)
// and filled leg by leg, as the calendar spread.
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Msgs.Order.Sent.Orders;
using BRIRETO.Api.Values.Contracts;

namespace TradingServer
{
    internal sealed partial class Trader
    {
        /// <summary>Sends the strategy's contract with its base, then takes the order on it; a strategy of unknown legs is refused as an unknown contract.</summary>
        public void SubmitCustomCompound(CreateSingleOrderMsg m)
        {
            var compound = m.Single.Order.CustomCompound;
            if (compound.Legs?.Count > 0 && compound.Legs.All(l => _server.Catalog.Contracts.ContainsKey(l.ContractID)))
            {
                var c = CustomCompound(compound);
                Send(new ContractResponseMsg { BaseContractID = c.Base.ID, BaseContract = c.Base, Contracts = new List<ContractMsg> { c.Msg } });
                m.Single.Order.ContractID = c.Msg.ID;
            }

            Submit(m.Single, block: m.AllocBlock);
        }

        private Listed CustomCompound(CompoundMsg compound)
        {
            var catalog = _server.Catalog;
            var key = compound.Legs.Select(l => (l.ContractID, l.Quantity)).ToList();
            var found = catalog.Contracts.Values.FirstOrDefault(c => c.Msg.ContractKind == ContractKind.CustomCompound && c.Msg.Compound.CompoundType == compound.CompoundType &&
                                                                     c.Msg.Compound.Legs.Select(l => (l.ContractID, l.Quantity)).SequenceEqual(key));
            if (found != null) return found;

            var legs = compound.Legs.Select(l => catalog.Contracts[l.ContractID]).ToList();
            var first = legs[0].Base;
            var b = catalog.Bases.Values.FirstOrDefault(x => x.ContractKind == ContractKind.GenericCompound && x.Symbol == first.Symbol && x.CompoundType == compound.CompoundType);
            if (b == null)
            {
                b = new BaseContractMsg
                {
                    ID = _server.NextId(), Name = first.Symbol, Symbol = first.Symbol, Description = first.Symbol + " " + compound.CompoundType,
                    ContractKind = ContractKind.GenericCompound, CompoundType = compound.CompoundType, ExchangeID = first.ExchangeID, GroupID = first.GroupID,
                    CurrencyID = first.CurrencyID, ContractSize = first.ContractSize, PriceFormat = first.PriceFormat, StrikeDisplayFactor = 1,
                    StopTime = first.StopTime, DayClose = first.DayClose
                };
                catalog.Bases.Add(b.ID, b);
            }

            var shortest = legs.OrderBy(l => l.Msg.ExpirationDate).First().Msg;
            var contract = new Listed
            {
                Base = b, Legs = legs,
                Symbol = compound.CompoundType + " " + string.Join(" ", legs.Select((l, i) => $"{compound.Legs[i].Quantity:+0;-0} {l.Symbol}")),
                Msg = new ContractMsg
                {
                    ID = _server.NextId(), BaseContractID = b.ID, TickSize = legs.Min(l => l.Msg.TickSize), ContractSize = legs.Min(l => l.Msg.ContractSize),
                    ExpirationDate = shortest.ExpirationDate, ExpirationTime = shortest.ExpirationTime, ExpirationMonth = shortest.ExpirationMonth,
                    ContractKind = ContractKind.CustomCompound, IsSubscribable = true,
                    Compound = new CompoundMsg
                    {
                        CompoundType = compound.CompoundType,
                        Legs = compound.Legs.Select(l => new CompoundLegMsg { ContractID = l.ContractID, Quantity = l.Quantity, Weight = 1 }).ToList()
                    }
                }
            };
            catalog.Contracts.Add(contract.Msg.ID, contract);
            return contract;
        }
    }
}

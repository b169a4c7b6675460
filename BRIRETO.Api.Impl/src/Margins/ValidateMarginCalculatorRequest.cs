/*
 * Checks a margin-calculation request and returns the first problem found as a message, or None
 * when it passes. It looks up every position and order contract first. It then checks, in fixed
 * order: account, position contracts, position ranges, order contracts, sides and quantities, list
 * sizes, and finally the largest possible net per contract and per base contract. The net check
 * adds up in long, so totals beyond the int range can be detected instead of wrapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Margin.Calculation;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Connection;
using LanguageExt.UnsafeValueAccess;


namespace BRIRETO.Api.Impl.Margins
{
    class ValidateMarginCalculatorRequest : IValidateMarginCalculatorRequest
    {
        private readonly IAccounts _accounts;
        private readonly IContracts _contracts;
        private readonly IIsAdmin _isAdmin;
        /// <summary>
        /// Admin status on the order server raises both limits to 1000. Otherwise positions are
        /// capped at 256 and orders at 128.
        /// </summary>
        private int MaxPositions => _isAdmin.Get(ServerType.Order) ? 1000 : 256;
        private int MaxOrders => _isAdmin.Get(ServerType.Order) ? 1000 : 128;

        public ValidateMarginCalculatorRequest(IAccounts accounts, IContracts contracts, IIsAdmin isAdmin)
        {
            _accounts = accounts;
            _contracts = contracts;
            _isAdmin = isAdmin;
        }
        
        public LanguageExt.Option<string> Validate(MarginCalculationRequest request)
        {
            // Keyed by the position or order object itself, so the later loops can fetch each
            // item's contract without a second lookup.
            var positionContracts = request.Positions.ToDictionary(p => p, p => _contracts.Get(p.ContractID));
            var orderContracts = request.Orders.ToDictionary(o => o, o => _contracts.Get(o.ContractID));

            if (_accounts.Get(request.AccountId).IsNone)
            {
                return "AccountId does not exist";
            }

            if (positionContracts.Values.Any(contract => contract.IsNone))
            {
                return "ContractID does not exist";
            }

            // Unwrapping relies on the previous check having returned for any missing contract.
            if (positionContracts.Values.Any(contract => contract.ValueUnsafe().IsCompound))
            {
                return "ContractID cannot be compound";
            }

            if (request.Positions.Any(p => p.MinHypoNet > p.MaxHypoNet))
            {
                return "MinHypoNet must be greater than MaxHypoNet";
            }

            if (!orderContracts.Values.All(contract => contract.IsSome))
            {
                return "ContractID does not exist";
            }

            if (request.Orders.Any(o => o.Side == OrderSide.None))
            {
                return "Side cannot be None";
            }

            if (request.Orders.Any(o => o.Qty < 0))
            {
                return "Qty must be >= 0";
            }
            
            if (request.Positions.Count > MaxPositions)
            {
                return $"Cannot contain more than {MaxPositions} {nameof(request.Positions)}";
            }
            
            if (request.Orders.Count > MaxOrders)
            {
                return $"Cannot contain more than {MaxOrders} {nameof(request.Orders)}";
            }

            // Each dictionary sums the largest net the request could produce, per contract and per
            // base contract: position MaxHypoNet plus signed order quantities. A contract with a
            // parent is counted under the parent's base contract, otherwise under its own.
            var contractCheck = new Dictionary<Contract, long>();
            var baseContractCheck = new Dictionary<BaseContract, long>();
            foreach (var position in request.Positions)
            {
                var contract = positionContracts[position].ValueUnsafe();
                // TryGetValue leaves the value at 0 for a contract not yet seen, so the first
                // entry starts the sum from zero.
                contractCheck.TryGetValue(contract, out var contractValue);
                contractCheck[contract] = contractValue + position.MaxHypoNet;
                var baseContract = contract.ParentContract.Map(pc => pc.BaseContract).IfNone(() => contract.BaseContract);
                baseContractCheck.TryGetValue(baseContract, out var baseValue);
                baseContractCheck[baseContract] = baseValue + position.MaxHypoNet;
            }


            foreach (var (order, contract) in orderContracts.Select(pair => (order: pair.Key, contract: pair.Value.ValueUnsafe())))
            {
                // For a contract with legs, the order counts against each leg, weighted. Buying 10
                // of a spread with legs weighted 1 and -1 adds 10 to the first leg and -10 to the
                // second. The product is cast to long, which drops any fractional part.
                if (contract.Legs.Any())
                {
                    foreach (var leg in contract.Legs)
                    {
                        contractCheck.TryGetValue(leg.Contract, out var contractValue);
                        contractCheck[leg.Contract] = contractValue + (long) (order.Qty * (order.Side.IsBuySide() ? 1 : -1) * leg.Weight);
                        var baseContract = leg.Contract.ParentContract.Map(c => c.BaseContract).IfNone(() => leg.Contract.BaseContract);
                        baseContractCheck.TryGetValue(baseContract, out var baseValue);
                        baseContractCheck[baseContract] = baseValue + (long) (order.Qty * (order.Side.IsBuySide() ? 1 : -1) * leg.Weight);
                    }

                }
                else
                {
                    contractCheck.TryGetValue(contract, out var contractValue);
                    contractCheck[contract] = contractValue + (order.Qty * (order.Side.IsBuySide() ? 1 : -1));
                    var baseContract = contract.ParentContract.Map(c => c.BaseContract).IfNone(() => contract.BaseContract);
                    baseContractCheck.TryGetValue(baseContract, out var baseValue);
                    baseContractCheck[baseContract] = baseValue + (order.Qty * (order.Side.IsBuySide() ? 1 : -1));
                }
            }

            // Only the upper bound is tested. For example, two positions on one contract with
            // MaxHypoNet 2,000,000,000 each total 4,000,000,000, which is above 2,147,483,647, so
            // the request fails. Large negative totals are not rejected here.
            if (contractCheck.Values.Any(c => c > Int32.MaxValue))
            {
                return $"Total possible net position for any contract should be less than {Int32.MaxValue}";
            }

            if (baseContractCheck.Values.Any(c => c > Int32.MaxValue))
            {
                return $"Total possible net position for any base contract should be less than {Int32.MaxValue}";
            }

            return LanguageExt.Option<string>.None;
        }
    }
}

/*
 * Decides whether a post-allocation block may be applied to an order's fills for one contract,
 * returning the first failing result code or Success. Templates are first resolved into
 * PostAllocationBlockItem instances by looking up account IDs. Checks then run in a fixed order:
 * order account permission, block contents, account types and clearing houses, external-account
 * rules, fill distribution, total quantity and total price. If every item sits at the average
 * price while the fills do not, a separate path applies. Otherwise, lots at each fill price must
 * match the filled quantity at that price.
 */
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Legs;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.PostAllocation.Blocks;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.PostAlloc;
using BRIRETO.Domain.Common.Structures;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using BRIRETO.Api.ClearingHouses;
using System.Linq;
using System;
using BRIRETO.Api.Impl.Allocation.Validation;

namespace BRIRETO.Api.Impl.PostAllocation
{
    internal class ValidatePostAllocationInstructions : IValidatePostAllocationInstructions
    {
        private readonly IOrders _orders;
        private readonly IContracts _contracts;
        private readonly IAccounts _accounts;

        public ValidatePostAllocationInstructions(IOrders orders, IContracts contracts, IAccounts accounts)
        {
            _orders = orders;
            _contracts = contracts;
            _accounts = accounts;
        }

        /// <summary>
        /// Throws InvalidOperationException when the order or contract ID is unknown, rather than
        /// returning a result code.
        /// </summary>
        public PostAllocationValidationResult Validate(IPostAllocationBlockTemplate block, OrderID orderID, ContractID contractID)
        {
            return _orders.Get(orderID).Match(
                order =>
                {
                    return _contracts.Get(contractID).Match(
                        contract => Validate(block, order, contract),
                        () => { throw new InvalidOperationException($"Contract with ID {contractID} not found"); });
                },
                () => { throw new InvalidOperationException($"Order with ID {orderID} not found"); });
        }

        public PostAllocationValidationResult Validate(
            IPostAllocationBlockTemplate block,
            Order order,
            Contract contract)
        {
            return Validate(ToPostAllocationBlock(block), order, contract);
        }

        private PostAllocationBlock ToPostAllocationBlock(IPostAllocationBlockTemplate block)
        {
            return new PostAllocationBlock(
                block.Rule,
                block.Items.Select(item =>
                {
                    // An account ID that is set but not found yields None; if the item also has no
                    // external account, the item constructor throws.
                    Option<IAccount> account = Prelude.Optional(item.AccountID)
                        .Bind(_accounts.Get)
                        .Map<IAccount>(DomainToClientTransforms.ToClient);

                    // A missing clearing house ID becomes its default value through ValueUnsafe.
                    Option<ExternalAccount> extAccount = Prelude.Optional(item.ExternalAccount)
                        .Map(ext => new ExternalAccount(ext.Spec, Prelude.Optional(ext.ClearingHouseID).ValueUnsafe(), ext.FirmID));

                    return new PostAllocationBlockItem(account, extAccount, item.Lots, item.AllocationPrice);
                }).ToList());
        }

        public PostAllocationValidationResult Validate(
            IPostAllocationBlock block,
            Order order,
            Contract contract)
        {
            // This runs first and ensures order.Account is non-null, which the later checks
            // dereference without testing.
            if (!IsValidAccount(order))
            {
                return PostAllocationValidationResult.E06_NoPostAllocationAccount;
            }

            // ValidateAllocationBlock returns None for an empty block, so an empty block still
            // goes on to the later checks.
            Option<PostAllocationValidationResult> validation = ValidateAllocationBlock(block);
            if (validation.IsSome)
            {
                return validation.ValueUnsafe();
            }

            if (!IsValidAccountTypes(block))
            {
                return PostAllocationValidationResult.E09_InvalidAccouunttype;
            }

            // Every item with an internal account must share the order account's clearing house.
            if (!IsValidAbItemAccount(order, block))
            {
                return PostAllocationValidationResult.E06_NoPostAllocationAccount;
            }

            // This branch also covers items without an internal account and items whose account is
            // a counter-party.
            if (HasExternalAccount(block))
            {
                if (order.Account.PostAllocationPermission == PostAllocationPermission.None)
                {
                    return PostAllocationValidationResult.E04_PostAllocationIsNotAllowed;
                }

                if (order.CurrentState != OrderState.Filled)
                {
                    return PostAllocationValidationResult.E08_MayBeAppliedToFilledOrders;
                }
            }

            if (!IsValidAccount(block, order))
            {
                return PostAllocationValidationResult.E06_NoPostAllocationAccount;
            }

            // Must precede the quantity and price checks, because they call First() on the
            // aggregated leg fills and rely on exactly one entry existing.
            if (!IsValidDistribution(order, contract))
            {
                return PostAllocationValidationResult.E05_InvalidParameters;
            }

            if (!IsQuantityMatched(block, order, contract))
            {
                return PostAllocationValidationResult.E02_QuantityMismatch;
            }

            // For a compound order, the given contract must be one of its legs.
            if (order.Contract.IsCompound && order.Contract.Legs.All(l => !Equals(l.Contract, contract)))
            {
                return PostAllocationValidationResult.E05_InvalidParameters;
            }

            if (!IsPriceMatched(block, order, contract))
            {
                return PostAllocationValidationResult.E03_PriceMismatch;
            }

            // (hack type): for each proper allocaction (1-2-2) in past, aps (1-2-1) was applied for bypassing one additional validation (sum match)
            if (IsAps(block, order, contract))
            {
                // On this path the per-fill price check is skipped, but only the Allocate rule is
                // accepted and every item needs a non-counter-party internal account.
                if (block.Rule != PostAllocationRule.Allocate)
                {
                    return PostAllocationValidationResult.E05_InvalidParameters;
                }

                if (block.Items.Any(ab => ab.Account == null || ab.Account.Type == AccountType.CounterParty))
                {
                    return PostAllocationValidationResult.E10_InvalidCounterPartyAccount;
                }

                return PostAllocationValidationResult.Success;
            }

            if (!IsEachFillPriceMatched(block, order, contract))
            {
                return PostAllocationValidationResult.E03_PriceMismatch;
            }

            return PostAllocationValidationResult.Success;
        }

        private static bool IsAps(IPostAllocationBlock block, Order order, Contract contract)
        {
            double eps = GetEps(contract);

            LegFills<Leg> legFills = AggregateLegFills(order, contract).First();
            
            double sum = block.Items.Sum(x => x.AllocationPrice * x.Lots);
            double avgPrice = sum / TotalLots(block);

            if (block.Items.All(ab => GFTools.EqualDouble(ab.AllocationPrice, avgPrice, eps)))
            {
                return legFills.Fills.Any(fill => !GFTools.EqualDouble(fill.Price, avgPrice, eps));
            }
            
            return false;
        }

        private static int TotalLots(IPostAllocationBlock block)
        {
            return block.Items.Sum(i => i.Lots);
        }

        private static bool IsValidDistribution(Order order, Contract contract)
        {
            List<LegFills<Leg>> legFills = AggregateLegFills(order, contract);
            return legFills.Count == 1;
        }

        /// <summary>
        /// True if any item has no internal account, or has a counter-party or external account.
        /// </summary>
        private static bool HasExternalAccount(IPostAllocationBlock block)
        {
            return block.Items.Any(i => !(i.Account != null && i.Account.Type != AccountType.CounterParty) || i.Account.Type == AccountType.External);
        }

        // Avaliable only for clearinghouse accounts
        private static bool IsValidAbItemAccount(Order order, IPostAllocationBlock block)
        {
            // Items with a null Account are external and are not compared.
            return !block.Items.Any(i => i.Account != null
                && i.Account.ClearingHouse.ID != order.Account.ClearingHouse.ID);
        }

        private bool IsValidAccountTypes(IPostAllocationBlock block)
        {
            // ValidateABAccounts.Validate may receive nulls for external items; the block is valid
            // only when it reports nothing.
            return ValidateABAccounts.Validate(block.Items.Select(i => i.Account).ToList()).IsEmpty();
        }

        private static bool IsValidAccount(Order order)
        {
            if (order.Account != null)
            {
                // Any permission value other than the enum's default allows post-allocation.
                return order.Account.PostAllocationPermission != default(PostAllocationPermission);
            }

            return false;
        }

        private static bool IsValidAccount(IPostAllocationBlock block, Order order)
        {
            // When the order account is a Customer account, every item must have an internal
            // account.
            return order.Account.Type != AccountType.Customer
                   || block.Items.All(i => i.Account != null);
        }

        private static double GetEps(Contract contract)
        {
            // The tolerance is one hundredth of a tick; for example, a tick of 0.25 gives 0.0025.
            return contract.TickSize / 100.0;
        }

        private static List<LegFills<Leg>> AggregateLegFills(Order order, Contract contract)
        {
            // Fills are grouped against a single leg built from the contract with ratio 1.
            return FillsFuncs.GetLeggedFills(order.Fills.Values.ToList(), new Leg(contract, 1, 1.0).AsList());
        }

        private static bool IsPriceMatched(IPostAllocationBlock block, Order order, Contract contract)
        {
            LegFills<Leg> legFills = AggregateLegFills(order, contract).First();

            // Compares notional values. Example: items 3 @100 and 2 @101 give 502, which matches 5
            // filled lots at an average of 100.4.
            double matchPrice = block.Items.Sum(x => x.AllocationPrice * x.Lots);
            double orderPrice = legFills.AvgFillPrice * legFills.FilledQty;

            return GFTools.EqualDouble(matchPrice, orderPrice, GetEps(contract));
        }

        private static bool IsEachFillPriceMatched(IPostAllocationBlock block, Order order, Contract contract)
        {
            // Groups fills by exact price and sums the quantity at each price.
            var fills = BRIRETO.Domain.Common.Tools.GroupBy<double, Fill>(AggregateLegFills(order, contract)
                    .First().Fills
                    .ToList(), fill => fill.Price)
                .Select(pair => new Pair<double, int>(pair.Left, pair.Right.Sum(fill => fill.Quantity)));

            foreach (var fill in fills)
            {
                // The lots of items priced within eps of this fill price must equal the filled
                // quantity there. Example: fills 3 @100 and 2 @101 pass for items 3 @100 and 2
                // @101, and fail for a single item of 5 @100.4.
                if (block.Items.Sum(i => GFTools.EqualDouble(fill.Left, i.AllocationPrice, GetEps(contract))
                        ? i.Lots
                        : 0) != fill.Right)
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsQuantityMatched(IPostAllocationBlock block, Order order, Contract contract)
        {
            var fills = AggregateLegFills(order, contract).First();
            // The block's lots must equal the filled quantity on the single aggregated leg.
            return fills.FilledQty == TotalLots(block);
        }

        private static Option<PostAllocationValidationResult> ValidateAllocationBlock(
            IPostAllocationBlock block)
        {
            // An empty block returns no error here.
            if (!block.Items.Any())
            {
                return Prelude.None;
            }

            // Every item needs at least one lot.
            if (block.Items.Any(i => i.Lots < 1))
            {
                return PostAllocationValidationResult.E11_LotsMoreThanZero;
            }

            // Among internal accounts, the same Spec may appear only once.
            var accountSpecs = block.Items.Where(i => i.Account != null).Select(i => i.Account.Spec).ToList();
            if (accountSpecs.Count != accountSpecs.Distinct().Count())
            {
                return PostAllocationValidationResult.E12_NotMultipleAccountSpecs;
            }

            // Returns E13 when any internal account has a permission other than the enum's
            // default.
            if (block.Items.Any(i => i.Account != null && i.Account.PostAllocationPermission != default(PostAllocationPermission)))
            {
                return PostAllocationValidationResult.E13_NoPAPermitionAccount;
            }


            return Prelude.None;
        }
    }
}

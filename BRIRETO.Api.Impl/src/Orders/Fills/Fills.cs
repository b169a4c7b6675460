/*
 * Holds the domain model of order fills and the calculations over them. Fill is read-only except
 * for IsActive. FillList keeps fills sorted by ID and, on a repeated ID, updates only IsActive.
 * FillsFuncs derives total quantity, average price and a summary string from a list of fills. For
 * compound orders it groups fills by contract, matches them to the legs and scales each leg by its
 * ratio, so results count whole compounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Domain.Common;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using ContractLeg = BRIRETO.Api.Impl.Contracts.Legs.Leg;
using Leg = BRIRETO.Api.Impl.Contracts.Legs.Leg;
using LegFills = BRIRETO.Api.Impl.Contracts.Legs.LegFills<BRIRETO.Api.Impl.Contracts.Legs.Leg>;


namespace BRIRETO.Api.Impl.Orders.Fills
{
    internal sealed class Fill : OrderChild<FillID>
    {
        public int Quantity { get; }
        public double Price { get; }
        public string Comments { get; }
        public DateTime Timestamp { get; }
        public bool IsActive { get; internal set; }
        public double Commission { get;  }
        public ICurrency CommissionCurrency { get; }
        /// <summary>
        /// Converts the commission into the account's base currency through both currencies'
        /// current prices. For example, 10 at a CurrentPrice of 1.2 with a base CurrentPrice of 0.8
        /// gives 10 × 1.2 / 0.8 = 15.
        /// </summary>
        internal double CommissionInBaseCurrency => Commission * CommissionCurrency.CurrentPrice /
                                                    Order.Account.BaseCurrency.CurrentPrice;
        public FillType Type { get;  }
        public Contracts.Contract Contract { get; }

        public DateTime TradeDate
        {
            get
            {
                return Contracts.GetBusinessDay.Get(Timestamp.ToLocalTime(), Contract.BaseContract.DayClose, TimeSpan.Zero);
            }
        }

        internal Fill(FillID id, 
                      int quantity, 
                      double price, 
                      string comments, 
                      DateTime timestamp, 
                      bool isActive,
                      double commission,
                      FillType fillType,
                      Order order,
                      Contracts.Contract contract,
                      ICurrency commissionCurrency)
            : base(id, order)
        {
            Quantity = quantity;
            Price = price;
            // Null comments become empty here, so ToString and callers can use Comments without a
            // null check.
            Comments = comments ?? string.Empty;
            Timestamp = timestamp;
            IsActive = isActive;
            Commission = commission;
            Type = fillType;
            Contract = contract;
            CommissionCurrency = commissionCurrency;
        }

        public override string ToString()
        {
            string priceStr = Order.Contract.PriceToString(Price);
            string symbol = Contract != null && !Equals(Contract, Order.Contract) ? Contract.Symbol + " " : string.Empty;
            string cancelled = !IsActive ? "Cancelled:" : string.Empty;
            return $"{Quantity}@{priceStr} {symbol}{cancelled} {Comments}";
        }
    }

    internal class FillList : SortedList<FillID, Fill>
    {
        internal void AddOrUpdate(Fill fill)
        {
            // A repeated ID keeps the stored Fill instance and copies over only IsActive. The
            // incoming fill's quantity, price and other fields are ignored.
            if (ContainsKey(fill.ID))
            {
                this[fill.ID].IsActive = fill.IsActive;
            }
            else
            {
                Add(fill.ID, fill);
            }
        }

        public override string ToString()
        {
            return FillsFuncs.ToString(this.Values.ToList());
        }
    }

    internal static class FillsFuncs
    {
        public static int TotalQuantity(this IReadOnlyList<Fill> fills)
        {
            var contractQuantities = fills
                .Where(fill => fill.IsActive)
                .GroupBy(f => f.Contract)
                .ToDictionary(group => group.Key, group => group.Sum(g => g.Quantity));

            // The first fill in the list, active or not, decides whether its order's contract is
            // compound. That in turn decides whether the per-contract sums are divided by the leg
            // ratios.
            var firstFill = fills.HeadOrNone();
            
            firstFill = firstFill.Where(f => f.Order.Contract.IsCompound);
            
            firstFill.IfSome(f =>
                {
                    foreach (var leg in f.Order.Contract.Legs.Where(leg => contractQuantities.ContainsKey(leg.Contract)))
                    {
                        // This uses integer division by the absolute leg ratio. With legs A +1 and
                        // B −2 and active fills of 3 on A and 5 on B, A gives 3 and B gives 2, so
                        // the total is 2.
                        contractQuantities[leg.Contract] /= Math.Abs(leg.Quantity);
                    }
                });

            // No active fills gives 0; otherwise the smallest per-contract value wins. Legs with
            // no active fills have no dictionary entry, so they do not take part in the minimum.
            if (!contractQuantities.Any())
                return 0;

            return contractQuantities.Values.Min();
        }

        public static double AvgPrice(IReadOnlyList<Fill> fills)
        {
            if (fills.Any())
            {
                var order = fills.First().Order;
                // An order's CustomCompound takes precedence over its contract's legs. Either
                // compound path returns its result directly, including 0, without falling through
                // to the plain average.
                var customAvgPx = order.CustomCompound
                                       .Map(compound =>
                                                GetAvgCompoundPrice(
                                                    fills,
                                                    compound.Legs.Cast<Leg>().ToList()));
                if (customAvgPx.IsSome)
                {
                    return customAvgPx.ValueUnsafe();
                }

                if (order.Contract.IsCompound)
                {
                    return GetAvgCompoundPrice(fills, order.Contract.Legs.ToList());
                }
            }

            double sum = 0;
            var activeQty = 0;
            // Plain average over active fills: 2 at 100 and 3 at 110 give (200 + 330) / 5 = 106.
            // CompoundLegSell fills subtract from the sum but still add to the divisor, and no
            // active quantity returns 0.
            foreach (Fill x in fills.Where(f => f.IsActive))
            {
                double q = x.Quantity*x.Price;
                if (x.Type == FillType.CompoundLegSell)
                    q = -q;
                activeQty += x.Quantity;
                sum += q;
            }

            return activeQty > 0 ? sum/activeQty : 0;
        }

        public static string ToString(IReadOnlyList<Fill> fills)
        {
            int buyQty = 0;
            int sellQty = 0;
            int cancelQty = 0;
            var qtyPerContract = new SortedList<int, int>();
            Contracts.Contract compoundContract = null;
            foreach (var fill in fills.Where(f => f.IsActive))
            {
                if (compoundContract == null)
                {
                    compoundContract = fill.Order.Contract;                    
                }

                if (!qtyPerContract.ContainsKey(fill.Contract.ID.Value))
                    qtyPerContract[fill.Contract.ID.Value] = 0;

                qtyPerContract[fill.Contract.ID.Value] += fill.Quantity*(fill.Type == FillType.CompoundLegSell ? -1 : 1);

                switch (fill.Type)
                {
                    case FillType.CompoundLegBuy:
                        buyQty += fill.Quantity;
                        break;
                    case FillType.Regular:
                        sellQty += fill.Quantity;
                        break;
                    case FillType.CompoundLegSell:
                        cancelQty += fill.Quantity;
                        break;
                }
            }

            string qty;
            // For a compound contract the result lists each leg's net quantity in leg order,
            // separated by commas, with 0 for a leg without fills. For example, 3 bought on leg A
            // and 2 sold on leg B give 3,-2.
            if (compoundContract != null && compoundContract.IsCompound)
            {
                var qtys = new StringBuilder();
                foreach (var leg in compoundContract.Legs)
                {
                    int legQty;
                    qtyPerContract.TryGetValue(leg.Contract.ID.Value, out legQty);
                    qtys.AppendFormat("{0}{1}", qtys.Length > 0 ? "," : "", legQty);
                }

                qty =  qtys.ToString();
            }
            else if (buyQty != 0 || cancelQty != 0)
            {
                // Otherwise the text is buyQty-cancelQty when either is nonzero, else sellQty
                // alone, so no active fills yield 0.
                qty = $"{buyQty}-{cancelQty}";
            }
            else
            {
                qty = $"{sellQty}";
            }
            return qty;
        }

		private static double GetAvgCompoundPrice(IReadOnlyList<Fill> fills, IReadOnlyList<ContractLeg> legs)
        {
            // A join result whose count differs from the number of legs gives 0.
            var leggedFills = GetLeggedFills(fills, legs);
            if (leggedFills.Count != legs.Count)
                return 0D;
            foreach (var fillsOfLeg in leggedFills)
            {
                fillsOfLeg.SortFills();
            }

            // minFilledQty counts complete compounds across the legs; fewer than one gives 0.
            int minFilledQty = GetQtyFromLegs(leggedFills);
            if (minFilledQty < 1)
                return 0D;

            // Each leg adds GetWeightedPrice over minFilledQty × |ratio| units, divided by
            // minFilledQty and signed by its ratio. A ratio of −2 with minFilledQty 3 asks for 6
            // units, divides by 3 and is subtracted. Positive-ratio legs are summed first.
            return
                new List<List<LegFills>>(
                    new[]
                        {
                            leggedFills.Where(legFill => legFill.Leg.Quantity > 0).ToList(),
                            leggedFills.Where(legFill => legFill.Leg.Quantity < 0).ToList()
                        })
                .Sum(
                    legFillsSide => legFillsSide.Sum(
                        legFills => legFills.GetWeightedPrice(minFilledQty*Math.Abs(legFills.Leg.Quantity))/
                                    minFilledQty *
                                    Math.Sign(legFills.Leg.Quantity)));
        }

        internal static List<LegFills> GetLeggedFills(IReadOnlyList<Fill> fills,
            IReadOnlyList<ContractLeg> compoundLegs)
        {
            var fillGroupedByContract = fills
                .Where(x => x.IsActive)
                .GroupBy(fill => fill.Contract);

            return Tools.Join(compoundLegs,
                leg => leg.Contract,
                fillGroupedByContract,
                grouping => grouping.Key,
                (leg, grouping) => new LegFills(leg, grouping.ToList())).ToList();
        }

        private static int GetQtyFromLegs(IList<LegFills> legs)
        {
            // Each leg gives FilledQty divided by its absolute ratio with integer division, so 7
            // filled on a ratio of 2 gives 3. The smallest is taken, or 0 when there are no legs.
            return legs.OptionalMin(leg => leg.FilledQty/Math.Abs(leg.Leg.Quantity)).IfNone(0);
        }
    }
}

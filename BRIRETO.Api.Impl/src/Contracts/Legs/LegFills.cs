/*
 * Wraps one leg together with its fills and derives filled quantity, average fill price and a
 * quantity-capped price total from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Orders.Fills;

namespace BRIRETO.Api.Impl.Contracts.Legs;

internal struct LegFills<T>
   where T : Leg
{
   public T Leg { get; }
   public IReadOnlyList<Fill> Fills { get; private set; }

   public int FilledQty => Fills.Sum(f => f.Quantity);

   /// <summary>
   /// With no fills this is 0.0 divided by 0, which gives NaN rather than throwing.
   /// </summary>
   public double AvgFillPrice => Fills.Sum(f => f.Quantity * f.Price) / FilledQty;

   public LegFills(T leg, IReadOnlyList<Fill> fills)
   {
      Leg = leg;
      Fills = fills;
   }

   /// <summary>
   /// Sums quantity times price in fill order, counting only the first maxQty units; e.g. fills
   /// 3@10, 4@11, 2@12 with maxQty 5 give 30 + 2×11 + 0 = 52, which is a total, not an average.
   /// </summary>
   public double GetWeightedPrice(int maxQty)
   {
      var fillsQty = 0;
      var fillsPrice = .0;
      foreach (var fill in Fills)
      {
         fillsQty += fill.Quantity;
         var fillQtyConsidered = fillsQty > maxQty ? fill.Quantity - Math.Min(fill.Quantity, fillsQty - maxQty) : fill.Quantity;
         fillsPrice += fillQtyConsidered * fill.Price;
      }
      return fillsPrice;
   }

   /// <summary>
   /// LegFills is a struct, so calling this on a copy reorders only that copy's fills.
   /// </summary>
   public void SortFills()
   {
      Fills = Fills.OrderBy(x => x.ID).ToList();
   }
}

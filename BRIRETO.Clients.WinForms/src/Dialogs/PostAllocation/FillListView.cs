/*
 * Builds the fill list shown in the allocation dialog. Order fills are merged by contract and
 * price, or by contract alone, and each contract's rows are followed by a SummaryFill that totals
 * them.
 */
using System.Collections.Generic;
using System.Linq;

using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;

using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;

using LanguageExt;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	public class FillListView : ExtListView<Fill, BaseExtList<Fill>, FillView>
	{
		internal void Load(IOrder order, bool aps)
		{
			var result = new List<Fill>();
			var group = new SummaryFill();

			// Grouping by contract ID makes each contract's fills contiguous, so a change of ID
			// marks the end of a group.
			foreach (var fill in EnumGroupFills(order, aps).GroupBy(f => f.Contract.ID).SelectMany(g => g))
			{
				if (group.Contract == null) group.Contract = fill.Contract;

				if (fill.Contract.ID != group.Contract.ID)
				{
					result.Add(group);
					group = new SummaryFill {Contract = fill.Contract};
				}

				result.Add(fill);
				group.Fills.Add(fill);
			}
			// The last group is added after the loop, and with no fills this still adds an empty
			// summary with no contract.
			result.Add(group);

			List.Load(result);
		}

		internal static IEnumerable<Fill> EnumGroupFills(IOrder order, bool aps)
		{
			// With aps set, prices are zeroed in the key, so all fills of one contract fall into
			// one group.
			return order.Fills
				.GroupBy(f => new ContractPrice {
					Contract = f.Contract, Price = aps ? 0 : f.Price })
				.Select(grp => new {
					grp, 
					TotalQty = grp.Sum(g => g.Quantity)
				})
				.Select(g =>
					{
						var fill = new Fill
						{
							Contract = g.grp.Key.Contract,
							Qty = g.TotalQty,
						};
						// Quantity-weighted average: fills of 2 at 100 and 3 at 105 give (200 +
						// 315) / 5 = 103.
						fill.Price = g.grp.Sum(f => f.Price*f.Quantity)/g.TotalQty;
						var orderLeg = order.Contract.Legs.Find(l => l.Contract.ID == g.grp.Key.Contract.ID);

						// A matching leg with negative quantity reverses the order's side, and a
						// missing leg keeps it.
						fill.IsBuySide = orderLeg
							.Map(leg => leg.Quantity < 0)
							.IfNone(false)
								? !order.IsBuySide
								: order.IsBuySide;
						return fill;
					});
		}
	}
}

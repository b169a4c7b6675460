/*
 * Attaches the allocation block described by an AllocationBlockMsg to its root order. The order is
 * looked up first, and if it is missing a failure message is returned. Otherwise the message is
 * validated, a block is built through ICreateAllocationBlock and set on the order, and the child
 * order IDs in the map are linked to that order. Unknown accounts, missing child orders and a root
 * without AB children are only logged and do not fail the result.
 */
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using LanguageExt;
using System.Linq;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Allocation
{
	internal class ProcessAllocationBlock : IProcessAllocationBlock
	{
		private readonly IOrders _orders;
		private readonly ICreateAllocationBlock _createAllocationBlock;
		private readonly IApiLog _log;

		public ProcessAllocationBlock(
			IOrders orders,
			ICreateAllocationBlock createAllocationBlock,
			IApiLog log)
		{
			_orders = orders;
			_createAllocationBlock = createAllocationBlock;
			_log = log;
		}

		public Validation<string, Unit> Process(AllocationBlockMsg allocationBlockMsg)
		{
			return
				_orders.Get(OrderID.Create(allocationBlockMsg.OrderID)).Match(
					order =>
						AssignAllocationBlock(allocationBlockMsg, order),
					() => $"Order {allocationBlockMsg.OrderID} for allocation block {allocationBlockMsg.Name} not found");
		}

		private Validation<string, Unit> AssignAllocationBlock(
			AllocationBlockMsg allocationBlockMsg,
			Order order)
		{
			return
				Validate(allocationBlockMsg).Do(
					abMsg =>
					{
						var allocationBlock = _createAllocationBlock.Create(abMsg);

						// A count mismatch means creation dropped entries for unknown accounts or
						// non-positive IDs; four entries with one unknown account log "1
						// account(s)".
						if (allocationBlock.Items.Count != abMsg.AllocationMap.Count)
						{
							_log.LogCore(
								$"{abMsg.AllocationMap.Count - allocationBlock.Items.Count} account(s) of allocation block (ord: {abMsg.OrderID}) is not found");
						}

						order.AllocationBlock = allocationBlock;

						// Child IDs come from every map entry, including entries whose account was
						// dropped from the block.
						AssignABOrderLinks.Assign(
							_orders,
							order,
							abMsg
								.AllocationMap
								.Select(am => OrderID.Create(am.ChildOrderID))
								.ToList(),
							id =>
							{
								_log.LogCore(
									$"Child Order {id} for allocation block {abMsg.Name} (ord: {abMsg.OrderID}) not found");
							},
							() =>
							{
								_log.LogCore(
									$"Root order {order.ID} account {order.Account} incompatible with AB orders");
							});
					})
					.ToUnit();
		}

		private Validation<string, AllocationBlockMsg> Validate(
			AllocationBlockMsg msg)
		{
			// The block is only created when both the name check and the map check succeed.
			return ValidateName(msg) | ValidateMap(msg);
		}

		private Validation<string, AllocationBlockMsg> ValidateName(
			AllocationBlockMsg msg)
		{
			if (msg.Name == null)
			{
				return Fail<string, AllocationBlockMsg>($"{nameof(AllocationBlockMsg)} Name is null. OrderID:{msg.OrderID}");
			}

			return Success<string, AllocationBlockMsg>(msg);
		}

		private Validation<string, AllocationBlockMsg> ValidateMap(
			AllocationBlockMsg msg)
		{
			// Only a null map fails; an empty map passes and produces a block with no items and no
			// child links.
			if (msg.AllocationMap == null)
			{
				return Fail<string, AllocationBlockMsg>($"Order {msg.OrderID} allocation block {msg.Name} - map is empty");
			}

			return Success<string, AllocationBlockMsg>(msg);
		}
	}
}

/*
 * Stores post-allocation blocks by order and contract, and derives an order's post-allocation
 * state from them. Set writes into a two-level dictionary and clears the cached state. A state
 * request resolves the order and reuses one cached result for that order until its newest fill or
 * state ID rises above the cached marker. The state is NotAllocated with no blocks, Complete when
 * every contract of the order has a block that validates, and Incomplete otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Values.PostAlloc;

using LanguageExt;

using static BRIRETO.DictionaryExtensions;

namespace BRIRETO.Api.Impl.PostAllocation.Blocks
{
	internal class PostAllocationBlockStore : IGetPostAllocationBlock, ISetPostAllocationBlock,
		IGetPostAllocationState
	{
		private readonly IValidatePostAllocationInstructions _validatePostAllocationInstructions;
		private readonly IOrders _orders;

		private readonly IDictionary<OrderID, IDictionary<ContractID, IPostAllocationBlock>>
			_orderIDToContractIDToPostAb = new Dictionary<OrderID, IDictionary<ContractID, IPostAllocationBlock>>();

		private PostAllocationState _state;

		/// <summary>
		/// -1 means no cached state, so the next request recomputes whenever the order's marker is
		/// 0 or more.
		/// </summary>
		private int _cacheSupportID = -1;

		private OrderID _cacheOrderID;

		public PostAllocationBlockStore(IValidatePostAllocationInstructions validatePostAllocationInstructions,
			IOrders orders)
		{
			_validatePostAllocationInstructions = validatePostAllocationInstructions;
			_orders = orders;
		}

		public Option<IPostAllocationBlock> Get(OrderID orderID, ContractID contractID)
		{
			return _orderIDToContractIDToPostAb.Lookup(orderID)
				.Bind(contractBlocks => contractBlocks.Lookup(contractID));
		}

		public void Set(OrderID orderID, ContractID contractID, IPostAllocationBlock postAllocationBlock)
		{
			if (!_orderIDToContractIDToPostAb.ContainsKey(orderID))
			{
				_orderIDToContractIDToPostAb[orderID] = new Dictionary<ContractID, IPostAllocationBlock>();
			}

			_orderIDToContractIDToPostAb[orderID][contractID] = postAllocationBlock;
			// Invalidates the cache, since a new or replaced block can change any order's state.
			_cacheSupportID = -1;
		}

		public PostAllocationState Get(OrderID orderID)
		{
			// Throws InvalidOperationException when the order source has no such order.
			return _orders.Get(orderID)
				.Match(
					Get,
					() => { throw new InvalidOperationException($"Order with ID {orderID} not found"); });
		}

		private PostAllocationState Get(Order order)
		{
			// The marker is the last fill's ID, raised to the last state's ID if larger; for
			// example, fill 7 and state 9 give 9.
			int orderIDValue = order.Fills.Count > 0 ? order.Fills.Values.Last().ID.Value : 0;

			if (order.States.Any())
			{
				orderIDValue = Math.Max(orderIDValue, order.States.Values.Last().ID.Value);
			}

			// Only one order is cached, so asking for another order recomputes and replaces it.
			if (_cacheSupportID >= orderIDValue && Equals(_cacheOrderID, order.ID))
			{
				return _state;
			}

			_cacheSupportID = orderIDValue;
			_cacheOrderID = order.ID;
			_state = GetState(order);

			return _state;
		}

		private PostAllocationState GetState(Order order)
		{
			Option<IDictionary<ContractID, IPostAllocationBlock>> keyValuePairs =
				_orderIDToContractIDToPostAb.Lookup(order.ID);

			// An order whose block map exists but is empty is still NotAllocated.
			keyValuePairs = keyValuePairs.Where(contractIDToPostAb => contractIDToPostAb.Any());


			return keyValuePairs.Match(
				contractIDToPostAb =>
				{
					List<Contract> orderContracts = order.Contract.IsCompound
						? order.Contract.Legs.Select(l => l.Contract).ToList()
						: order.Contract.AsList();
					int countOfOrderContracts = orderContracts.Count(contract =>
						contractIDToPostAb
							.Lookup(contract.ID)
							.Exists(postAB =>
								_validatePostAllocationInstructions.Validate(postAB, order, contract) ==
								PostAllocationValidationResult.Success));

					// For example, three leg contracts with two valid blocks give 2 < 3, so the
					// state is Incomplete.
					return countOfOrderContracts < orderContracts.Count
						? PostAllocationState.Incomplete
						: PostAllocationState.Complete;
				},
				() => PostAllocationState.NotAllocated);
		}
	}
}

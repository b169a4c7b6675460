/*
 * Applies post-allocation data that arrives from the server. A response is resolved to a known
 * order and then a known contract, and each miss is logged and dropped without an exception. On a
 * Success result the block is stored under the order and contract, and child orders are linked.
 * The event is raised whether or not the result is Success. Store handles a batch of instructions
 * for one order; it stores and links each instruction the same way but raises no event.
 */
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Allocation;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.PostAllocation.Blocks;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Allocation;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.PostAlloc;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.PostAlloc;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.PostAllocation
{
    internal class ProcessPostAllocation : IProcessPostAllocation
    {
        private readonly IOrders _orders;
        private readonly IContracts _contracts;
        private readonly IAccounts _accounts;
        private readonly ISetPostAllocationBlock _setPostAllocationBlock;
        private readonly IRaisePostAllocationEvent _raisePostAllocationEvent;
        private readonly IApiLog _apiLog;
        public ProcessPostAllocation(IOrders orders, 
                                     IContracts contracts, 
                                     IAccounts accounts,
                                     ISetPostAllocationBlock setPostAllocationBlock,
                                     IRaisePostAllocationEvent raisePostAllocationEvent,
                                     IApiLog apiLog)
        {
            _orders = orders;
            _contracts = contracts;
            _accounts = accounts;
            _setPostAllocationBlock = setPostAllocationBlock;
            _raisePostAllocationEvent = raisePostAllocationEvent;
            _apiLog = apiLog;
        }

        /// <summary>
        /// An unknown order ID only produces a log line, so responses for orders this session does
        /// not know are ignored.
        /// </summary>
        public void Process(PostAllocationResponse request)
        {
            _orders.Get(OrderID.Create(request.OrderID))
                   .Match(order => Process(request, order), () => LogCore("Post-allocation for unknown order: " + request.OrderID));
        }

        private void Process(PostAllocationResponse request, Order order)
        {
            _contracts.Get(ContractID.Create(request.Instruction.ContractID))
                      .Match(contract => Process(request, order, contract), () => LogCore("Post-allocation for unknown contract: " + request.Instruction.ContractID));
        }

        /// <summary>
        /// The block is built before the result is checked, so the event carries the returned block
        /// even when validation failed. Only a Success result stores the block and links child
        /// orders.
        /// </summary>
        private void Process(PostAllocationResponse request, Order order, Contract contract)
        {
            var block = CreatePostAllocationBlock(request.Instruction.AllocationBlock);

            if (request.ValidationResult == PostAllocationValidationResult.Success)
            {
                _setPostAllocationBlock.Set(order.ID, contract.ID, block);

                AssignABOrderLinks(request.Instruction, order);
            }

            _raisePostAllocationEvent.Raise(DomainToClientTransforms.ToClient(order), DomainToClientTransforms.ToClient(contract), block, request.ValidationResult);
        }

        /// <summary>
        /// Each map pair becomes one item that carries the account, the external account, the
        /// weight as its lot count and the price. Items keep the order of the map.
        /// </summary>
        private PostAllocationBlock CreatePostAllocationBlock(PostAllocationBlockMsg blockMsg)
        {
            return new PostAllocationBlock(blockMsg.AllocationRule,
                                           blockMsg.AllocationMap.NotNull()
                                                   .Select(pair => new PostAllocationBlockItem(AcquireAccount(pair),
                                                                                               CreateExternalAccount(pair.ExternalAccount),
                                                                                               pair.Weight,
                                                                                               pair.AllocationPrice))
                                                   .ToList());
        }

        /// <summary>
        /// With no account ID the item has no account. An ID that the account lookup cannot find
        /// also gives None, so such an item ends up without an account and nothing is logged.
        /// </summary>
        private Option<IAccount> AcquireAccount(PostAllocationPairMsg pairMsg)
        {
            if (!pairMsg.AccountID.HasValue) return Option<IAccount>.None;

            Option<Account> account = _accounts.Get(AccountID.Create(pairMsg.AccountID.Value));
            return account.Map<IAccount>(DomainToClientTransforms.ToClient);
        }
        
        /// <summary>
        /// A null message reaches this method as None, which gives None here. If the clearing house
        /// ID is missing, ValueUnsafe on the empty Option yields the type's default, so the
        /// external account is built without a clearing house instead of failing.
        /// </summary>
        private Option<ExternalAccount> CreateExternalAccount(Option<ExternalAccountMsg> externalAccount)
        {
            return externalAccount.Map(data => new ExternalAccount(data.Spec, 
                                                                   Prelude.Optional(data.ClearingHouseID).Map(ClearingHouseID.Create).ValueUnsafe(),
                                                                   data.FirmID));
        }

        /// <summary>
        /// Each instruction is resolved on its own, so an instruction whose contract is unknown is
        /// logged and skipped while the other instructions for the same order are still stored.
        /// </summary>
        public void Store(PostAllocationInstructionsMsg instructionsMsg)
        {
            _orders.Get(OrderID.Create(instructionsMsg.OrderID))
                   .Match(order =>
                          {
                              instructionsMsg.Instructions.NotNull().ForEach(instruction => ProcessPostAllocationInstruction(instruction, order));
                          }, () => LogCore($"Post-allocation for unknown order: {instructionsMsg.OrderID}"));
        }

        private void ProcessPostAllocationInstruction(PostAllocationInstructionMsg instructionMsg, Order order)
        {
            _contracts.Get(ContractID.Create(instructionMsg.ContractID))
                      .Match(contract => ProcessPostAllocationInstruction(instructionMsg, order, contract),
                             () => LogCore($"Post-allocation for unknown contract: {instructionMsg.ContractID}"));
        }
        
        /// <summary>
        /// Unlike a response, a stored instruction carries no validation result, so it is always
        /// saved and linked.
        /// </summary>
        private void ProcessPostAllocationInstruction(PostAllocationInstructionMsg instructionMsg, Order order, Contract contract)
        {
            _setPostAllocationBlock.Set(order.ID, contract.ID, CreatePostAllocationBlock(instructionMsg.AllocationBlock));

            AssignABOrderLinks(instructionMsg, order);
        }

        /// <summary>
        /// Each pair in the map adds one child order ID. The first callback logs a child order that
        /// cannot be found. The second callback logs a root order whose account does not fit the
        /// allocation-block orders.
        /// </summary>
        private void AssignABOrderLinks(PostAllocationInstructionMsg instructionMsg, Order order)
        {
            Allocation.AssignABOrderLinks.Assign(_orders, order, instructionMsg.AllocationBlock.AllocationMap.NotNull().Select(am => OrderID.Create(am.ChildOrderID)).ToList(),
                                      id => { _apiLog.LogCore($"Child Order {id} for post allocation block (ord: {order.ID}) not found"); },
                                      () => { _apiLog.LogCore($"Root order {order.ID} account {order.Account} incompatible with AB orders"); });
        }

        /// <summary>
        /// Serves as the not-found branch of the lookups above.
        /// </summary>
        private void LogCore(string message)
        {
            _apiLog.LogCore(message);
        }
    }
}

/*
 * Sends a post-allocation request for one order and one contract, once both can be found and the
 * request passes local checks. Execute looks up the order and then the contract, runs Validate,
 * and only then builds the request with CreateMsg and hands it to the message sender. A missing
 * order, a missing contract or any failed check throws before anything is sent. The two CreateMsg
 * overloads map the caller's block template onto the outgoing message types.
 */
using System;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Msgs.Order.Sent.Allocation;
using BRIRETO.Api.Msgs.PostAlloc;
using BRIRETO.Api.Orders;
using BRIRETO.Api.PostAllocation;
using LanguageExt;

namespace BRIRETO.Api.Impl.PostAllocation
{
    internal class PostAllocate : IPostAllocate
    {
        private readonly ISendMsg _sendMsg;
        private readonly IOrders _orders;
        private readonly IContracts _contracts;
        private readonly IValidatePostAllocationInstructions _validatePostAllocationInstructions;

        public PostAllocate(ISendMsg sendMsg, IOrders orders, IContracts contracts, IValidatePostAllocationInstructions validatePostAllocationInstructions)
        {
            _sendMsg = sendMsg;
            _orders = orders;
            _contracts = contracts;
            _validatePostAllocationInstructions = validatePostAllocationInstructions;
        }

        public void Execute(OrderID orderID, ContractID contractID, IPostAllocationBlockTemplate allocationBlock)
        {
            // The order lookup is matched with functions that return a value, so the found branch
            // ends by returning a Unit. The not-found branch throws, so no value ever comes out of
            // this call.
            _orders.Get(orderID).Match(order =>
                                       {
                                           Option<Contract> contract = _contracts.Get(contractID);

                                           contract.Match(c =>
                                                          {
                                                              // Validation runs before the message is built, so
                                                              // any exception it throws stops the send.
                                                              Validate(order, c, allocationBlock);

                                                              _sendMsg.Send(CreateMsg(order, c, allocationBlock));
                                                          }, () =>
                                                             {
                                                                 throw new InvalidOperationException($@"Contract with ID {contractID} not found");
                                                             });
                                           return new Unit();
                                       }, () =>
                                          {
                                              throw new InvalidOperationException($@"Order with ID {orderID} not found");
                                          });
        }

        /// <summary>
        /// The target contract must be a single contract that belongs to the order. For a compound
        /// order it must be one of the order's legs; otherwise it must equal the order's own
        /// contract. For example, a spread order with legs A and B accepts A, but C throws "Wrong
        /// contract". After that, the order must have a working ID and the instruction validator
        /// must return Success.
        /// </summary>
        private void Validate(Order order, Contract contract, IPostAllocationBlockTemplate allocationBlock)
        {
            // A compound target is rejected even when it is the order's own contract, so a spread
            // order must always be allocated leg by leg.
            if (contract.IsCompound) throw new ArgumentOutOfRangeException(nameof(contract), "Contract cannot be compound");

            if (order.Contract.IsCompound)
            {
                // All over the legs is true when no leg matches, and it is also true for an empty
                // leg list, so a compound order with no legs always fails here.
                if (order.Contract.Legs.All(l => !Equals(l.Contract, contract))) throw new ArgumentOutOfRangeException(nameof(contract), "Wrong contract");
            }
            else if (!Equals(order.Contract, contract))
                throw new ArgumentOutOfRangeException(nameof(contract), "Wrong contract");

            // The only message this exception carries is the parameter name.
            if (!order.ID.IsWorkingID) throw new ArgumentOutOfRangeException(nameof(order));

            var validationResult = _validatePostAllocationInstructions.Validate(allocationBlock, order, contract);

            // Any result other than Success throws, and the result's name appears in the message
            // text.
            if (validationResult != Values.PostAlloc.PostAllocationValidationResult.Success)
                throw new InvalidOperationException($"Post-allocation is invalid: {validationResult}");
        }

        /// <summary>
        /// The order ID sits at the top level, while the contract ID and the converted block sit
        /// inside the instruction.
        /// </summary>
        private static PostAllocationRequest CreateMsg(Order order, Contract contract, IPostAllocationBlockTemplate allocationBlock)
        {
            return new PostAllocationRequest
                   {
                       OrderID = order.ID.Value,
                       Instruction = new PostAllocationInstructionMsg
                                     {
                                         AllocationBlock = CreateMsg(allocationBlock),
                                         ContractID = contract.ID.Value
                                     }
                   };
        }

        /// <summary>
        /// Each template item becomes one pair, in the same order as the items. An item's Lots
        /// value is sent as the pair's Weight. A null account ID or a null external account becomes
        /// null in the message. The external account's clearing house ID is likewise null when the
        /// item has none.
        /// </summary>
        private static PostAllocationBlockMsg CreateMsg(IPostAllocationBlockTemplate block)
        {
            return new PostAllocationBlockMsg
                   {
                       AllocationRule = block.Rule,
                       AllocationMap = block.Items.Select(item => new PostAllocationPairMsg
                                                                  {
                                                                      AccountID = item.AccountID?.Value,
                                                                      ExternalAccount = item.ExternalAccount != null
                                                                                            ? new ExternalAccountMsg
                                                                                              {
                                                                                                  Spec = item.ExternalAccount.Spec,
                                                                                                  FirmID = item.ExternalAccount.FirmID,
                                                                                                  ClearingHouseID = item.ExternalAccount.ClearingHouseID?.Value
                                                                                              }
                                                                                            : null,
                                                                      AllocationPrice = item.AllocationPrice,
                                                                      Weight = item.Lots
                                                                  }).ToList()
                   };
        }
    }
}

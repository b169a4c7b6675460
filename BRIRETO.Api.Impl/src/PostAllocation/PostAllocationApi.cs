using BRIRETO.Api.Accounts;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.ClearingHouses;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.PostAllocation.Blocks;
using BRIRETO.Api.Orders;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.PostAlloc;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.PostAllocation
{
    public class PostAllocationApi : IPostAllocationApi
    {
        private readonly IPostAllocationReceivedEvent _postAllocationReceivedEvent;
        private readonly IPostAllocate _postAllocate;
        private readonly IValidatePostAllocationInstructions _validatePostAllocationInstructions;
        private readonly IGetPostAllocationState _getPostAllocationState;
        private readonly IGetPostAllocationBlock _getPostAllocationBlock;
        private readonly IClearingHouses _clearingHouses;
        private readonly IAccounts _accounts;

        /// <summary>
        /// Fired when post-allocation data were received from other session.
        /// </summary>
        public event GFApiEventHandler<Api.PostAllocation.PostAllocationEventArgs> PostAllocationReceived
        {
            add => _postAllocationReceivedEvent.PostAllocationReceived += value;
            remove => _postAllocationReceivedEvent.PostAllocationReceived -= value;
        }

        internal PostAllocationApi(IPostAllocationReceivedEvent postAllocationReceivedEvent,
                                   IPostAllocate postAllocate,
                                   IValidatePostAllocationInstructions validatePostAllocationInstructions,
                                   IGetPostAllocationState getPostAllocationState,
                                   IGetPostAllocationBlock getPostAllocationBlock,
                                   IClearingHouses clearingHouses,
                                   IAccounts accounts)
        {
            _postAllocationReceivedEvent = postAllocationReceivedEvent;
            _postAllocate = postAllocate;
            _validatePostAllocationInstructions = validatePostAllocationInstructions;
            _getPostAllocationState = getPostAllocationState;
            _getPostAllocationBlock = getPostAllocationBlock;
            _clearingHouses = clearingHouses;
            _accounts = accounts;
        }

        /// <summary>
        /// Requests order post-allocation by provided allocation block.
        /// </summary>
        /// <param name="postAllocationBlock">Allocation block to post-allocate. Allocation lots count should match the order quantity.</param>
        /// <param name="orderID">ID of the order to post-allocate.</param>
        /// <param name="contractID">If <paramref name="orderID"/> represents an order for compound (i.e. Spread) contract, contract leg ID is required. For other contract types it can be omitted.</param>
        public void PostAllocate(IPostAllocationBlockTemplate postAllocationBlock, OrderID orderID, ContractID contractID)
        {
            _postAllocate.Execute(orderID, contractID, postAllocationBlock);
        }

        /// <summary>
        /// Validates provided set of post-allocation instructions without requesting post-allocation on the server.
        /// </summary>
        /// <param name="block">Allocation block to validate. Allocation lots count should match the order quantity.</param>
        /// <param name="orderID">ID of the order to post-allocate.</param>
        /// <param name="contractID">If <paramref name="orderID"/> represents an order for compound (i.e. Spread) contract, contract leg ID is required. For other contract types it can be omitted.</param>
        /// <returns>Post-allocation instructions validation result.</returns>
        public PostAllocationValidationResult ValidatePostAllocationInstructions(IPostAllocationBlockTemplate block, OrderID orderID, ContractID contractID)
        {
            return _validatePostAllocationInstructions.Validate(block, orderID, contractID);
        }

        /// <summary>
        /// Gets post-allocation state of the specified order.
        /// </summary>
        /// <param name="orderID">ID of the order to get post-allocation state for.</param>
        public PostAllocationState GetState(OrderID orderID)
        {
            return _getPostAllocationState.Get(orderID);
        }

        /// <summary>
        /// Gets requested post-allocation block of the specified order.
        /// </summary>
        /// <param name="orderID">ID of the order to get post-allocation block for.</param>
        /// <param name="contractID">If shared order is spread allocation block for the specified contract shoul be got.</param>
        /// <returns>Post-allocation block if it exists.</returns>
        public IPostAllocationBlock GetAllocationBlock(OrderID orderID, ContractID contractID)
        {
            return _getPostAllocationBlock.Get(orderID, contractID).ValueUnsafe();
        }

        /// <summary>
        /// Creates item of post-allocation block for the specified account.
        /// </summary>
        /// <param name="id">Account ID.</param>
        /// <param name="lots">Account's lot count.</param>
        /// <param name="allocationPrice">Allocation price.</param>
        public IPostAllocationBlockItemTemplate CreateAccountItem(AccountID id, int lots, double allocationPrice)
        {
            return new PostAllocationBlockItemTemplate(id, lots, allocationPrice);
        }

        /// <summary>
        /// Creates item of post-allocation block for the specified external account.
        /// </summary>
        /// <param name="spec">External account spec.</param>
        /// <param name="clearingHouseID">Account's clearing house ID.</param>
        /// <param name="firmID">External account firm ID.</param>
        /// <param name="lots">External account's lot count.</param>
        /// <param name="allocationPrice">Allocation price.</param>
        public IPostAllocationBlockItemTemplate CreateExternalAccountItem(string spec, ClearingHouseID clearingHouseID, string firmID, int lots, double allocationPrice)
        {
            return new PostAllocationBlockItemTemplate(new ExternalAccountTemplate(spec, clearingHouseID, firmID), lots, allocationPrice);
        }
    }
}

using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.PostAlloc;

namespace BRIRETO.Api.PostAllocation
{
    public interface IPostAllocationApi
    {
        /// <summary>
        /// Occurs when a new <c>PostAllocationEventArgs</c> has arrived to indicate an already PostAllocated OrderID is now completed.
        /// </summary>
        event GFApiEventHandler<PostAllocationEventArgs> PostAllocationReceived;

        /// <summary>
        /// Posts the specified allocation block to the specified order and contract.
        /// </summary>
        /// <param name="postAllocationBlock">The post allocation block to be sent up to the exchange and/or GiveUp network.</param>
        /// <param name="orderID">The order ID containing the specified contract.</param>
        /// <param name="contractID">The contract to be Post Allocated (must be contained within the parent orderID).</param>
        void PostAllocate(IPostAllocationBlockTemplate postAllocationBlock, OrderID orderID, ContractID contractID);
        
        /// <summary>
        /// Validate the specified allocation block to the specified order and contract.
        /// </summary>
        /// <param name="postAllocationBlock">The post allocation block to be validated.</param>
        /// <param name="orderID">The order ID containing the specified contract.</param>
        /// <param name="contractID">The contract to be Post Allocated (must be contained within the parent orderID).</param>
        /// <returns>The result of validating the given allocation block.</returns>
        PostAllocationValidationResult ValidatePostAllocationInstructions(IPostAllocationBlockTemplate postAllocationBlock, OrderID orderID, ContractID contractID);
        
        /// <summary>
        /// Gets the current state of the specified order ID.
        /// </summary>
        /// <param name="orderID">The order ID that got post allocated.</param>
        /// <returns>The current state of the given order ID.</returns>
        PostAllocationState GetState(OrderID orderID);
        
        /// <summary>
        /// Gets the post allocation block for the specified order and contract ID.
        /// </summary>
        /// <param name="orderID">The order ID that got post allocated.</param>
        /// <param name="contractID">The contract of the order that got post allocated.</param>
        /// <returns>The post allocation block for the given order ID and contract ID.</returns>
        IPostAllocationBlock GetAllocationBlock(OrderID orderID, ContractID contractID);

        /// <summary>
        /// Creates an item for use within a post allocation block.
        /// </summary>
        /// <param name="accountID">The account id of the giveup firm's account id.</param>
        /// <param name="lots">The number of lots to give up.</param>
        /// <param name="allocationPrice">The price for that giveup.</param>
        /// <returns>The account item based on the given information.</returns>
        IPostAllocationBlockItemTemplate CreateAccountItem(AccountID accountID, int lots, double allocationPrice);

        /// <summary>
        /// Creates an external account item for use within a post allocation block.
        /// </summary>
        /// <param name="externalAccountSpec">The external account spec in Omnibus 153 format.</param>
        /// <param name="clearingHouseID">The clearing house this external account item is meant for.</param>
        /// <param name="externalAccountFirmID">The giveup miles firm name for the given account.</param>
        /// <param name="instrQty">The number of instruments to be granted up using this external account.</param>
        /// <param name="instrPrice">The price of the specified instruments.</param>
        /// <returns>The external account item based on the given information.</returns>
        IPostAllocationBlockItemTemplate CreateExternalAccountItem(string externalAccountSpec, ClearingHouseID clearingHouseID, string externalAccountFirmID, int instrQty,double instrPrice);
    }
}

using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Domain.Common;

namespace BRIRETO.Api.Impl.Orders.Drafts
{
    static class OrderDraftValidationErrorFactories
    {
        public static ProhibitedSenderLocationError ProhibitedSenderLocation => new ProhibitedSenderLocationError();

        public static InvalidAccountError InvalidAccount(AccountID accountID)
        {
            return new InvalidAccountError(accountID);
        }

        public static AllocationBlockAccountMustBeWashError AllocationBlockAccountMustBeWash(AccountID accountID)
        {
            return new AllocationBlockAccountMustBeWashError(accountID);
        }

        public static InvalidAllocationBlockItemAccountIDError InvalidAllocationBlockItemAccountID(AccountID accountID)
        {
            return new InvalidAllocationBlockItemAccountIDError(accountID);
        }

        public static InvalidContractError InvalidContract(ContractID contractID)
        {
            return new InvalidContractError(contractID);
        }

        public static ShouldNotHavePriceError ShouldNotHavePrice(string fieldName, OrderType orderType)
        {
            return new ShouldNotHavePriceError(fieldName, orderType);
        }

        public static ShouldHavePriceError ShouldHavePrice(string fieldName, OrderType orderType)
        {
            return new ShouldHavePriceError(fieldName, orderType);
        }

        public static InvalidPriceError InvalidPrice(string fieldName)
        {
            return new InvalidPriceError(fieldName);
        }

        public static InvalidCommentError InvalidComment(string comment)
        {
            return new InvalidCommentError(OrderCommentRestrictions.FormatProhibitedCommentMessage(comment));
        }

        public static OrderNotFoundError OrderNotFound(OrderID orderID)
        {
            return new OrderNotFoundError(orderID);
        }
    }
}

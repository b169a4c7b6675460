/*
 * Central constructors for the validation errors reported on order drafts. Each method wraps its
 * arguments in a specific error type and returns it as the common OrderDraftValidationError base,
 * so callers never name the concrete classes.
 */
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
        /// <summary>
        /// Expression-bodied property: each read creates a new error instance.
        /// </summary>
        public static OrderDraftValidationError ProhibitedSenderLocation => new ProhibitedSenderLocationError();

        public static OrderDraftValidationError InvalidAccount(AccountID accountID)
        {
            return new InvalidAccountError(accountID);
        }

        public static OrderDraftValidationError AllocationBlockAccountMustBeWash(AccountID accountID)
        {
            return new AllocationBlockAccountMustBeWashError(accountID);
        }

        public static OrderDraftValidationError InvalidAllocationBlockItemAccountID(AccountID accountID)
        {
            return new InvalidAllocationBlockItemAccountIDError(accountID);
        }

        public static OrderDraftValidationError InvalidContract(ContractID contractID)
        {
            return new InvalidContractError(contractID);
        }

        /// <summary>
        /// fieldName names the offending price field, and orderType the order type that forbids a
        /// price there; ShouldHavePrice below is the opposite case.
        /// </summary>
        public static OrderDraftValidationError ShouldNotHavePrice(string fieldName, OrderType orderType)
        {
            return new ShouldNotHavePriceError(fieldName, orderType);
        }

        public static OrderDraftValidationError ShouldHavePrice(string fieldName, OrderType orderType)
        {
            return new ShouldHavePriceError(fieldName, orderType);
        }

        public static OrderDraftValidationError InvalidPrice(string fieldName)
        {
            return new InvalidPriceError(fieldName);
        }

        /// <summary>
        /// The error stores the message that OrderCommentRestrictions builds from the comment, not
        /// the raw comment text.
        /// </summary>
        public static OrderDraftValidationError InvalidComment(string comment)
        {
            return new InvalidCommentError(OrderCommentRestrictions.FormatProhibitedCommentMessage(comment));
        }

        public static OrderDraftValidationError OrderNotFound(OrderID orderID)
        {
            return new OrderNotFoundError(orderID);
        }
    }
}

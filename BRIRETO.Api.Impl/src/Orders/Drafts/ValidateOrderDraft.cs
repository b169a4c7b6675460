/*
 * Checks new-order and modify-order drafts against accounts, wash accounts, contracts, existing
 * orders, admin status and configured properties. It returns every error found instead of stopping
 * at the first one. Validate dispatches on the draft's runtime type, and each overload
 * concatenates the results of small private checks. Most of those checks lift an optional field
 * into an Option and emit an error only when a condition holds. Both kinds of draft share the
 * sender-location and Tag 50 checks, and ValidateExceptional throws OrderDraftValidationException
 * when the list is non-empty.
 */
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Accounts.Wash;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Orders.T50;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Domain.Common;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt.UnsafeValueAccess;
using BRIRETO.Common;
using BRIRETO.Api.Impl.Config;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Orders.Drafts
{
    internal class ValidateOrderDraft : IValidateOrderDraft
    {
        private readonly IContracts _contracts;
        private readonly IAccounts _accounts;
        private readonly IWashAccounts _washAccounts;
        private readonly IOrders _orders;
        private readonly IIsAdmin _isAdmin;
        private readonly IProperties _properties;

        public ValidateOrderDraft(
            IContracts contracts,
            IAccounts accounts,
            IWashAccounts washAccounts,
            IOrders orders,
            IIsAdmin isAdmin,
            IProperties properties
        )
        {
            _contracts = contracts;
            _accounts = accounts;
            _washAccounts = washAccounts;
            _orders = orders;
            _isAdmin = isAdmin;
            _properties = properties;
        }

        public IReadOnlyList<OrderDraftValidationError> Validate(BaseOrderDraft draft)
        {
            // Cases are tried in order, so ModifyOrderDraft is matched first; null or any other
            // subtype falls to default and throws.
            switch (draft)
            {
                case ModifyOrderDraft d:
                    return Validate(d);
                case OrderDraft d:
                    return Validate(d);
                default:
                    throw new InvalidOperationException();
            }
        }

        public IReadOnlyList<OrderDraftValidationError> Validate(OrderDraft draft)
        {
            // Errors come out in a fixed order: account, allocation-block account type, allocation
            // item accounts, contract and prices, comments, then the shared checks. Choose drops
            // the None results of the per-item checks.
            return ValidateAccountID(draft).ToList()
                .Concat(ValidateAllocationBlockAccountType(draft))
                .Concat(ValidateAllocationBlockItemAccounts(draft).Choose())
                .Concat(ValidateContract(draft))
                .Concat(ValidateComments(draft))
                .Concat(ValidateBaseOrderDraft(draft))
                .ToList();
        }

        public IReadOnlyList<OrderDraftValidationError> Validate(ModifyOrderDraft draft)
        {
            // Prices are only checked when the original order exists, so an unknown original ID
            // gives OrderNotFoundError plus any shared errors, never price errors.
            return ValidateOriginalOrderID(draft)
                .Concat(ValidateModifyDraftPrices(draft))
                .Concat(ValidateBaseOrderDraft(draft))
                .ToList();
        }

        public Unit ValidateExceptional(OrderDraft draft)
        {
            return Exceptional(Validate(draft));
        }

        public Unit ValidateExceptional(ModifyOrderDraft draft)
        {
            return Exceptional(Validate(draft));
        }

        /// <summary>
        /// An empty list yields Unit.Default; any error at all makes this throw with the full list.
        /// </summary>
        private Unit Exceptional(IReadOnlyList<OrderDraftValidationError> validationResults)
        {
            if (!validationResults.Any())
                return Unit.Default;

            throw new OrderDraftValidationException(validationResults);
        }

        private IReadOnlyList<OrderDraftValidationError> ValidateBaseOrderDraft(BaseOrderDraft draft) =>
            ValidateSenderLocation(draft)
           .Concat(ValidateTag50(draft))
           .ToList();

        private Option<OrderDraftValidationError> ValidateAccountID(OrderDraft draft)
        {
            // Flags the account only when the regular lookup finds nothing and the wash lookup
            // passes ExistsOrNone with a predicate that holds for a wash account disallowing
            // post-allocation while the draft has no allocation block.
            return
                draft.AccountID
                    .Optional()
                    .Where(accountID => _accounts.Get(accountID).IsNone && _washAccounts.Get(accountID)
                                            .ExistsOrNone(account => !account.IsAllowPostAllocation &&
                                                                     draft.AllocationBlock == null))

                    .Select(accountID => OrderDraftValidationErrorFactories.InvalidAccount(accountID));
        }

        private Option<OrderDraftValidationError> ValidateAllocationBlockAccountType(OrderDraft orderDraft)
        {
            // This applies only to drafts with both an allocation block and an account ID. For
            // example, a non-admin on the Order server whose account is found in _accounts but not
            // in _washAccounts gets AllocationBlockAccountMustBeWash.
            return orderDraft
                .Optional()
                .Where(draft => draft.AllocationBlock != null)
                .SelectMany(draft => draft.AccountID.Optional(), (draft, accountID) => (draft, accountID))
                .Where(a => _accounts.Get(a.accountID).IsSome && _washAccounts.Get(a.accountID).IsNone && !_isAdmin.Get(ServerType.Order))
                .Select(a => OrderDraftValidationErrorFactories.AllocationBlockAccountMustBeWash(a.accountID));
        }

        /// <summary>
        /// Yields one Option per allocation item, or an empty sequence when there is no allocation
        /// block; items without an account ID give None.
        /// </summary>
        private IEnumerable<Option<OrderDraftValidationError>> ValidateAllocationBlockItemAccounts(OrderDraft draft) =>
            draft.AllocationBlock.Optional()
                .SelectMany(ab => ab.Items, (ab, item) => ValidateAllocationBlockItemAccount(item));

        private Option<OrderDraftValidationError> ValidateAllocationBlockItemAccount(AllocationBlockItemTemplate item) =>
            item.AccountID.Optional()
                .Where(accountID => !_accounts.Contains(accountID))
                .Select(accountID => OrderDraftValidationErrorFactories.InvalidAllocationBlockItemAccountID(accountID));

        private IEnumerable<OrderDraftValidationError> ValidateContract(OrderDraft draft)
        {
            var optionalContractID = draft.ContractID.Optional();

            // With no contract ID nothing is reported. An unknown contract gives a single
            // InvalidContract error and skips prices, and prices are validated only for a known
            // contract.
            return optionalContractID.Match(
                cID => _contracts.Get(cID).Match(
                    _ => ValidatePrices(draft),
                    () => new[] { OrderDraftValidationErrorFactories.InvalidContract(cID) }
                    ),
                Enumerable.Empty<OrderDraftValidationError>);
        }

        private IEnumerable<OrderDraftValidationError> ValidateModifyDraftPrices(ModifyOrderDraft draft) =>
            _orders.Get(draft.OriginalOrderID)
                .SelectMany(order => ValidatePrices(draft), (order, err) => err);

        private IEnumerable<OrderDraftValidationError> ValidatePrices(BaseOrderDraft draft)
        {
            // The order type's price count decides which of Price and Price2 must be present. For
            // example, with a count of 1, Price is required and Price2 must be null, so a Price2
            // of 5.0 yields ShouldNotHavePrice("Price2", type).
            var priceCount = draft.Type.GetPriceCount();
            var price1Error = ValidatePrice(priceCount, 1, "Price", draft.Price, draft.Type);
            IEnumerable<OrderDraftValidationError> price2Error = ValidatePrice(priceCount, 2, "Price2", draft.Price2, draft.Type);

            return price1Error.Concat(price2Error);
        }


        private Option<OrderDraftValidationError> ValidatePrice(int priceCount, int priceNo, string priceName, double? price, OrderType orderType)
        {
            // For example, a count of 2 with priceNo 2 and a null price yields ShouldHavePrice; a
            // count of 0 with priceNo 1 and a null price passes.
            if (priceCount >= priceNo && price == null)
                return OrderDraftValidationErrorFactories.ShouldHavePrice(priceName, orderType);

            if (priceCount < priceNo && price != null)
                return OrderDraftValidationErrorFactories.ShouldNotHavePrice(priceName, orderType);

            return None;
        }

        private bool IsKeyCommentAllowed(OrderDraft draft)
        {
            // Key comments are allowed only for Order-server admins whose draft has no
            // CustomCompound; everyone else is checked without them.
            if (_isAdmin.Get(ServerType.Order))
            {
                return draft.CustomCompound == null;
            }

            return false;
        }

        private Option<OrderDraftValidationError> ValidateComments(OrderDraft draft) =>
            draft.Comments
                .Optional()
                .Where(comments => !OrderCommentRestrictions.IsValid(comments, IsKeyCommentAllowed(draft)))
                .Select(comments => OrderDraftValidationErrorFactories.InvalidComment(comments));

        /// <summary>
        /// Any sender location is rejected unless the LocationOverride property is defined; the
        /// location's value itself is never inspected.
        /// </summary>
        private Option<OrderDraftValidationError> ValidateSenderLocation(BaseOrderDraft draft) =>
            draft.SenderLocation
                .Optional()
                .Where(location => !_properties.IsDefined(Domain.Common.PropertyTags.LocationOverride))
                .Select(location => OrderDraftValidationErrorFactories.ProhibitedSenderLocation);

        private IEnumerable<OrderDraftValidationError> ValidateTag50(BaseOrderDraft draft)
        {
            var tag50 = draft.Tag50.Optional();
            var permission = _properties.GetTag50OverridePermission();

            // An error is raised for a present tag when the permission is Prohibited, and for a
            // missing tag when it is Required. Because presence and absence exclude each other, at
            // most one of the two errors appears, and other permission values produce none.
            var prohibitedError = tag50.Where(t50 => permission == Tag50OverridePermission.Prohibited)
                .Select(t50 => new Tag50ProhibitedError());

            var requiredError = !tag50.Any() &&
                                permission == Tag50OverridePermission.Required ? new[] { new Tag50RequiredError() } : Enumerable.Empty<OrderDraftValidationError>();


            return prohibitedError.Concat(requiredError);
        }

        private Option<OrderDraftValidationError> ValidateOriginalOrderID(ModifyOrderDraft draft)
        {
            // A null OriginalOrderID gives no error here; only a non-null ID that the orders
            // lookup cannot find is reported.
            return draft.OriginalOrderID
                .Optional()
                .Where(original => _orders.Get(original).IsNone)
                .Select(original => (OrderDraftValidationError)new OrderNotFoundError(original));
        }
    }
}

/*
 * Checks order draft inputs and reports each broken rule as an OrderDraftInvalidField, whose
 * GetException turns it into a matching ArgumentException. New and modify drafts share one set of
 * base checks on quantity, enum values, time window, iceberg data, trailing stop data and flags.
 * Each kind of draft then appends its own checks. All checks are lazy iterators, so nothing runs
 * until the result is enumerated, and one draft can yield several errors in the order the checks
 * appear.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Values.Orders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <summary>
    /// Base class for all validation errors describing invalid fields
    /// </summary>
    public abstract class OrderDraftInvalidField : OrderDraftValidationError
    {
        /// <summary>
        /// Default conversion uses the message and the field name as parameter name; subclasses
        /// override it to raise a more specific exception type.
        /// </summary>
        internal virtual ArgumentException GetException()
        {
            return new ArgumentException(Message, FieldName);
        }
    }

    /// <summary>
    /// Helper class returns invalid fields of draft via <see cref="IOrderDraft.GetInvalidFields"/> and <see cref="IModifyOrderDraft.GetInvalidFields"/>
    /// </summary>
    internal static class OrderDraftInvalidFieldsHelper
    {
        public static IEnumerable<OrderDraftInvalidField> GetInvalidFieldsForNewDraft(
            OrderSide side,
            ContractID contractID,
            AccountID accountID,
            AllocationBlockTemplate allocationBlockTemplate,
            CustomCompoundTemplate customCompoundTemplate,
            int quantity,
            OrderType type,
            OrderFlags flags,
            ExecInst execInst,
            TrailingStopData trailingStopData,
            IcebergData icebergData,
            DateTime? start,
            DateTime? end,
            SubmissionType submissionType)
        {
            // Base errors come first, then new-draft errors; both sequences are walked only when
            // the caller enumerates the result.
            return GetInvalidFieldsForBaseDraft(
                    quantity,
                    type,
                    flags,
                    execInst,
                    trailingStopData,
                    icebergData,
                    start,
                    end).Concat(
                GetSpecificInvalidFieldsForNewDraft(
                    side,
                    contractID,
                    accountID,
                    allocationBlockTemplate,
                    customCompoundTemplate,
                    quantity,
                    type,
                    submissionType,
                    trailingStopData,
                    icebergData));
        }

        public static IEnumerable<OrderDraftInvalidField> GetInvalidFieldsForModifyDraft(
            OrderID originalOrderID,
            int quantity,
            OrderType type,
            OrderFlags flags,
            ExecInst execInst,
            TrailingStopData trailingStopData,
            IcebergData icebergData,
            DateTime? start,
            DateTime? end,
            SubmissionType submissionType)
        {
            // Same base checks as for a new draft, followed by the modify-only check of the
            // original order ID.
            return GetInvalidFieldsForBaseDraft(
                    quantity,
                    type,
                    flags,
                    execInst,
                    trailingStopData,
                    icebergData,
                    start,
                    end).Concat(
                GetSpecificInvalidFieldsForModifyDraft(
                    originalOrderID));
        }

        public static IEnumerable<OrderDraftInvalidField> GetInvalidFieldsForBaseDraft(
            int quantity,
            OrderType type,
            OrderFlags flags,
            ExecInst execInst,
            TrailingStopData trailingStopData,
            IcebergData icebergData,
            DateTime? start,
            DateTime? end)
        {
            if (quantity < 1)
            {
                yield return new InvalidQuantityField();
            }
            if (!Enum.IsDefined(typeof(OrderType), type))
            {
                yield return new UndefinedTypeField();
            }
            // Enum.IsDefined accepts only exactly declared values, so a cast integer or an
            // undeclared combination of flags is reported.
            if (!Enum.IsDefined(typeof(OrderFlags), flags))
            {
                yield return new UndefinedFlagsField();
            }
            if (!Enum.IsDefined(typeof(ExecInst), execInst))
            {
                yield return new UndefinedExecInstField();
            }
            // A lifted DateTime comparison is false when either bound is null, so a missing start
            // or end never fails here; only start strictly after end does.
            if (start > end)
            {
                yield return new InvalidStartField();
            }

            // IcebergData and the NasdaqReserveOrder type must appear together: a reserve order
            // without data fails, and so does data with any other type.
            if ((type == OrderType.NasdaqReserveOrder && icebergData == null) ||
                (icebergData != null && type != OrderType.NasdaqReserveOrder))
            {
                yield return new InvalidIcebergDataField();
            }
            // Fails when the quantity is below ShowVolume, for example quantity 5 with ShowVolume
            // 10; equal values pass.
            if (icebergData != null && quantity < icebergData.ShowVolume)
            {
                yield return new InvalidIcebergDataShowVolumeField();
            }

            // Trailing stop data is required for both trailing stop types and rejected for every
            // other type.
            if (((type == OrderType.AbsoluteTrailingStop || type == OrderType.PercentageTrailingStop) &&
                 trailingStopData == null) ||
                (trailingStopData != null && type != OrderType.AbsoluteTrailingStop && type != OrderType.PercentageTrailingStop))
            {
                yield return new InvalidTrailingStopDataField();
            }

            // Only the exact AddToBook or MarketInterval values are tested, and they pass only
            // with UserDefinedOrder or NasdaqReserveOrder; a combined flags value equals neither
            // and skips this check.
            if (flags == OrderFlags.AddToBook || flags == OrderFlags.MarketInterval)
            {
                if (type != OrderType.UserDefinedOrder && type != OrderType.NasdaqReserveOrder)
                {
                    yield return new InvalidFlagsField();
                }
            }
        }

        public static IEnumerable<OrderDraftInvalidField> GetSpecificInvalidFieldsForNewDraft(
            OrderSide side,
            ContractID contractID,
            AccountID accountID,
            AllocationBlockTemplate allocationBlockTemplate,
            CustomCompoundTemplate customCompoundTemplate,
            int quantity,
            OrderType type,
            SubmissionType submissionType,
            TrailingStopData trailingStopData,
            IcebergData icebergData)
        {
            if (!Enum.IsDefined(typeof(OrderSide), side))
            {
                yield return new UndefinedSideField();
            }
            // None is a declared side, so it passes the check above but is still rejected here.
            if (side == OrderSide.None)
            {
                yield return new InvalidSideField();
            }
            if (!Enum.IsDefined(typeof(SubmissionType), submissionType))
            {
                yield return new UndefinedSubmissionTypeField();
            }
            // Either an account ID or an allocation block template must be present; having both
            // passes this check.
            if (accountID == null && allocationBlockTemplate == null)
            {
                yield return new UndefinedAccountIDField();
            }
            // Likewise, either a contract ID or a custom compound template must be present.
            if (contractID == null && customCompoundTemplate == null)
            {
                yield return new UndefinedContractIDField();
            }

            // Trailing stop data needs a plain contract ID; a custom compound alone does not
            // satisfy this check.
            if (trailingStopData != null && contractID == null)
            {
                yield return new UndefinedContractIDWithTrailingStopDataField();
            }

            if (allocationBlockTemplate != null)
            {
                // Quantity must be a whole multiple of the summed lots: lots 2 and 3 sum to 5, so
                // quantity 10 passes and 12 fails.
                if (quantity % allocationBlockTemplate.Items.Sum(ab => ab.Lots) != 0)
                {
                    yield return new InvalidAllocationBlockField();
                }
            }
        }

        public static IEnumerable<OrderDraftInvalidField> GetSpecificInvalidFieldsForModifyDraft(
            OrderID originalOrderID)
        {
            if (originalOrderID == null)
            {
                yield return new NullOriginalOrderIDField();
            }
        }
    }
}

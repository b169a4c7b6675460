/*
 * Immutable description of a new order: side, contract, account, comments, optional allocation
 * block and custom compound templates, and submission type, on top of the shared fields in
 * BaseOrderDraft. The constructor validates in two stages. The base constructor checks the shared
 * fields. Then the new-order check examines side, contract, account, both templates, quantity,
 * type, submission type, trailing stop and iceberg data, and the first error it reports is thrown.
 * Comments are stored without any check. ToString lists the fields as semicolon-separated
 * name:value pairs.
 */
using System;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Orders.Drafts.Validation.InvalidFields;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;


namespace BRIRETO.Api.Orders.Drafts
{

    /// <summary>
    /// The drafting object for a new order that wants to be processed by the order engine.
    /// </summary>
    public sealed class OrderDraft : BaseOrderDraft
    {
        public OrderDraft(
            OrderSide side,
            ContractID contractID,
            string comments,
            AccountID accountID,
            AllocationBlockTemplate allocationBlockTemplate,
            CustomCompoundTemplate customCompoundTemplate,
            int quantity,
            OrderType type,
            double? price,
            double? price2,
            OrderFlags flags,
            ExecInst execInst,
            TrailingStopData trailingStopData,
            IcebergData icebergData,
            int? deltaTicks,
            int? deltaTicks2,
            DateTime? start,
            DateTime? end,
            SubmissionType submissionType,
            Location senderLocation,
            Tag50 tag50) : base(
                quantity,
                type,
                price,
                price2,
                flags,
                execInst,
                trailingStopData,
                icebergData,
                deltaTicks,
		        deltaTicks2,
                start,
                end,
                senderLocation,
                tag50)
	    {
            // Quantity, type, trailing stop and iceberg data were already checked by the base
            // constructor. They are checked again here alongside fields that only new orders have.
            var firstErrorIfAny = OrderDraftInvalidFieldsHelper
                .GetSpecificInvalidFieldsForNewDraft(
                    side,
                    contractID,
                    accountID,
                    allocationBlockTemplate,
                    customCompoundTemplate,
                    quantity,
                    type,
                    submissionType,
                    trailingStopData,
                    icebergData)
                .FirstOrDefault();

            if (firstErrorIfAny != null)
            {
                throw firstErrorIfAny.GetException();
            }

            Side = side;
            ContractID = contractID;
            Comments = comments;
            AccountID = accountID;
            // Both templates are stored as given, under the property names AllocationBlock and
            // CustomCompound.
            AllocationBlock = allocationBlockTemplate;
            CustomCompound = customCompoundTemplate;
            SubmissionType = submissionType;
        }

        public OrderSide Side { get; }

        public ContractID ContractID { get; }

        public string Comments { get; }

        public AccountID AccountID { get; }

        public AllocationBlockTemplate AllocationBlock { get; }

        public CustomCompoundTemplate CustomCompound { get; }

        public SubmissionType SubmissionType { get; }

        /// <summary>
        /// Null values print as empty text, e.g. Price:; when no price is set. Templates and
        /// extended data print through their own ToString.
        /// </summary>
        public override string ToString() =>
            $"{nameof(ContractID)}:{ContractID};" +
            $"{nameof(Comments)}:{Comments};" +
            $"{nameof(AccountID)}:{AccountID};" +
            $"{nameof(Side)}:{Side};" +
            $"{nameof(Type)}:{Type};" +
            $"{nameof(Price)}:{Price};" +
            $"{nameof(Price2)}:{Price2};" +
            $"{nameof(Flags)}:{Flags};" +
            $"{nameof(ExecInst)}:{ExecInst};" +
            $"{nameof(DeltaTicks)}:{DeltaTicks};" +
            $"{nameof(DeltaTicks2)}:{DeltaTicks2};" +
            $"{nameof(Start)}:{Start};" +
            $"{nameof(End)}:{End};" +
            $"{nameof(SubmissionType)}:{SubmissionType};" +
            $"{nameof(SenderLocation)}:{SenderLocation};" +
            $"{nameof(Tag50)}:{Tag50};" +
            $"{nameof(AllocationBlock)}:{AllocationBlock};" +
            $"{nameof(CustomCompound)}:{CustomCompound};" +
            $"{nameof(TrailingStopData)}:{TrailingStopData};" +
            $"{nameof(IcebergData)}:{IcebergData}";
    }
}

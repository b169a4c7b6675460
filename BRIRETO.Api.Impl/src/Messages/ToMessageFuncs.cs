/*
 * Builds outgoing message parts from allocation templates, order drafts and order versions. Drafts
 * and versions carry at most one kind of extended data in the resulting message.
 */
using System.Linq;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Impl.Orders.Versions;
using BRIRETO.Api.Msgs.Allocation.Desc;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Orders.Ext;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders.ExtendedData;
using LanguageExt;

namespace BRIRETO.Api.Impl.Messages
{
    internal static class ToMessageFuncs
    {
        public static AllocationBlockMsg ToMessage(this AllocationBlockTemplate block)
        {
            return new AllocationBlockMsg
            {
                Name = block.Name.Truncate(256),
                AllocationRule = block.Rule,
                AllocationMap = block.Items.Select(ToMessage).ToList()
            };
        }

        private static AllocationPairMsg ToMessage(AllocationBlockItemTemplate item)
        {
            return new AllocationPairMsg
            {
                AccountID = item.AccountID.Value,
                Weight = item.Lots
            };
        }

        /// <summary>
        /// Iceberg data takes precedence over trailing stop data. If both are set, only the iceberg
        /// part is sent, and null means the draft has no extended data.
        /// </summary>
        public static OrderExtendedDataMsg ToMessage(this OrderDraft draft)
        {
            if (draft.IcebergData != null)
                return new OrderExtendedDataMsg
                {
                    Iceberg = ToMessage(draft.IcebergData)
                };
            if (draft.TrailingStopData != null)
                return new OrderExtendedDataMsg
                {
                    TrailingStopData = ToMessage(draft.TrailingStopData)
                };
            return null;
        }

        /// <summary>
        /// Follows the same precedence as the draft overload: trailing stop data is consulted only
        /// when there is no iceberg data. Neither gives None.
        /// </summary>
        public static Option<OrderExtendedDataMsg> ToMessage(Version item)
        {
            return item.IcebergData.Map(iceberg => new OrderExtendedDataMsg
                {
                    Iceberg = ToMessage(iceberg)
                })
                .OrElse(() =>
                    item.TrailingStopData.Map(
                        trailingStop => new OrderExtendedDataMsg {TrailingStopData = ToMessage(trailingStop)}));
        }

        private static TrailingStopDataMsg ToMessage(TrailingStopData item)
        {
            return new TrailingStopDataMsg
            {
                ReferencePrice = item.ReferencePrice,
                Delta = item.Delta
            };
        }

        private static IcebergMsg ToMessage(IcebergData item)
        {
            return new IcebergMsg
            {
                DripQty = item.ShowVolume
            };
        }
    }
}

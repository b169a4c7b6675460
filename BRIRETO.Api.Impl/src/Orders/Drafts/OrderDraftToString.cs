/*
 * Builds a one-line text description of an order draft. The public ToString dispatches on the
 * draft's runtime type. Each branch first looks for a custom compound contract; if one exists, it
 * prints that contract followed by the type/price text. Otherwise it prints side, quantity,
 * contract and type/price text. For a modify draft, the side, contract and compound come from the
 * original order found by OriginalOrderID, while quantity and prices come from the draft.
 */
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Domain.Common;
using BRIRETO.Api.Impl.Strings;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Orders;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Orders.Drafts
{
    class OrderDraftToString : IOrderDraftToString
    {
        private readonly IContracts _contracts;
        private readonly IOrders _orders;
        private readonly ICreateCompound _createCompound;

        public OrderDraftToString(IContracts contracts, IOrders orders, ICreateCompound createCompound)
        {
            _contracts = contracts;
            _orders = orders;
            _createCompound = createCompound;
        }

        public string ToString(BaseOrderDraft baseOrderDraft)
        {
            switch (baseOrderDraft)
            {
                // ModifyOrderDraft is tested before OrderDraft, so a draft matching both patterns
                // takes the modify path; any other draft type throws.
                case ModifyOrderDraft draft:
                    return ToString(draft);
                case OrderDraft orderDraft:
                    return ToString(orderDraft);
                default:
                    throw new System.InvalidOperationException();
            }
        }

        string ToString(ModifyOrderDraft modifyDraft)
        {
            return GetCompoundContract(modifyDraft)
                .Map(c => ToCustomCompoundString(c, GetTypePriceString(modifyDraft, c)))
                .IfNone(() =>
                        {
                            // The order is expected to be present in _orders, because its side and
                            // contract are read directly here.
                            Order order = _orders.Get(modifyDraft.OriginalOrderID).ValueUnsafe();
                            return ToString(order.Side, modifyDraft.Quantity, order.Contract, GetTypePriceString(modifyDraft, order.Contract));
                        });
        }

        string ToString(OrderDraft orderDraft)
        {
            return GetCompoundContract(orderDraft)
                .Map(c => ToCustomCompoundString(c, GetTypePriceString(orderDraft, c)))
                .IfNone(() =>
                        {
                            Option<Contract> contract = _contracts.Get(orderDraft.ContractID);
                            return ToString(orderDraft.Side, orderDraft.Quantity, contract, GetTypePriceString(orderDraft, contract));
                        });
        }

        /// <summary>
        /// A new draft counts as compound only when it has a CustomCompound and no ContractID; with
        /// a ContractID set, the compound is ignored and None is returned.
        /// </summary>
        Option<Contract> GetCompoundContract(OrderDraft orderDraft)
        {
            return Optional(orderDraft.CustomCompound)
                .Where(_ => orderDraft.ContractID == null)
                .Map(cc => _createCompound.Create(cc).CreateContract());
        }

        /// <summary>
        /// The compound for a modify draft comes from the original order, not from the draft; the
        /// result is None if the order is missing or has no compound.
        /// </summary>
        Option<Contract> GetCompoundContract(ModifyOrderDraft modifyDraft)
        {
            return _orders
                .Get(modifyDraft.OriginalOrderID)
                .Bind(order => order.CustomCompound)
                .Map(cc => cc.CreateContract());
        }

        string ToCustomCompoundString(Contract contract, string typePrice)
        {
            return $"{contract} {typePrice}";
        }

        /// <summary>
        /// Joins side text, quantity, contract text and type/price text with single spaces; when
        /// the contract is None its slot is empty, which leaves two adjacent spaces.
        /// </summary>
        string ToString(OrderSide side, int quantity, Option<Contract> contract, string typePrice)
        {
            return $"{Tools.ExpandCamelCasing(side.ToString())} {quantity} "
                 + $"{contract.Map(c => c.ToString()).IfNone("")} {typePrice}";
        }

        /// <summary>
        /// Price and Price2 are wrapped with Optional, so null prices reach StringFuncs as None.
        /// </summary>
        static string GetTypePriceString(BaseOrderDraft orderDraft, Option<Contract> contract)
        {
            return StringFuncs.GetTypePriceString(orderDraft.Type,
                                                  contract,
                                                  Optional(orderDraft.Price),
                                                  Optional(orderDraft.Price2),
                                                  orderDraft.Flags,
                                                  orderDraft.ExecInst);
        }
    }
}

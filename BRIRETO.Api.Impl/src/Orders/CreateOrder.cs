/*
 * Builds a new Order from a draft. It resolves the account and contract, assigns a fresh local ID,
 * and attaches a Create command in Waiting state together with the first version, each linked to
 * the other. When asked, the order is also stored and given a New state through the state-adding
 * service. A custom compound in the draft takes the place of the contract ID as the contract
 * source.
 */
using System;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Accounts.Wash;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Orders.States;
using BRIRETO.Api.Impl.Orders.Versions;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Orders;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Orders
{
    internal class CreateOrder : ICreateOrder
    {
        private readonly IGetNextLocalOrderID _getNextLocalOrderID;
        private readonly IOrders _orders;
        private readonly IAddOrderState _addOrderState;
        private readonly IContracts _contracts;
        private readonly IAccounts _accounts;
        private readonly IWashAccounts _washAccounts;
        private readonly ICreateCompound _createCompound;

        #region Constructors

        public CreateOrder(IGetNextLocalOrderID getNextLocalOrderID, IAddOrderState addOrderState, IOrders orders,
            IContracts contracts, IAccounts accounts, IWashAccounts washAccounts, ICreateCompound createCompound)
        {
            _getNextLocalOrderID = getNextLocalOrderID;
            _orders = orders;
            _addOrderState = addOrderState;
            _contracts = contracts;
            _accounts = accounts;
            _washAccounts = washAccounts;
            _createCompound = createCompound;
        }

        #endregion

        #region ICreateOrder Members

        public Order Create(OrderDraft draft)
        {
            return Create(draft, true);
        }

        public Order Create(OrderDraft draft, bool addToOrdersList)
        {
            // A null compound gives None, and the contract is then looked up by ID instead.
            var optionCompound = Optional(draft.CustomCompound).Map(_createCompound.Create);
            // The account is null when none resolves, and the contract is null when there is
            // neither a compound nor a known contract ID.
            var order = new Order(_getNextLocalOrderID.Get(), new FillList(), new OrderStateList(),
                new VersionList(), new CommandList(), GetAccount(draft).ValueUnsafe(),
                draft.Side, GetContract(draft, optionCompound), DateTime.UtcNow,
                draft.Comments, null, optionCompound);
            // The Create command's ID is derived from the order's own local ID.
            var command = CommandFuncs.CreateNew(CommandID.Create(order.ID),
                CommandType.Create, CommandState.Waiting, draft.SubmissionType, order);
            var version = VersionFactories.Create(draft, order, command);
            // The version is built from the command, then linked back to it, so each ends up
            // referring to the other.
            command.Version = version;
            order.Commands.Add(command);
            order.Versions.Add(version);
            // Versions are added before the state, because AddOrderState raises its event only
            // when the order has a current version.
            if (addToOrdersList)
            {
                _orders.Add(order);
                _addOrderState.Add(order, StateFactories.Create(OrderState.New, order));
            }
            return order;
        }

        #endregion

        #region Private Methods

        private Contract GetContract(OrderDraft draft, Option<Impl.Contracts.Compounds.CustomCompound> optionCompound)
        {
            // A compound makes its own contract; otherwise a null ContractID gives None and so a
            // null contract.
            return optionCompound.Match(
                compound => compound.CreateContract(),
                () =>
                {
                    var optionContract = Optional(draft.ContractID);
                    return optionContract.Bind(_contracts.Get).ValueUnsafe();
                });
        }

        private Option<Accounts.Account> GetAccount(OrderDraft draft)
        {
            // For allocation drafts with no explicit account, the first allocation item's account
            // picks a wash account on the same clearing house.
            if (draft.AllocationBlock != null && draft.AccountID == null && draft.AllocationBlock.Items.Any())
            {
                var item = draft.AllocationBlock.Items.First();
                var account = _accounts.Get(item.AccountID).ValueUnsafe();
                var clearingHouseID = account.ClearingHouse.ID;
                var washAccount = _washAccounts.Get().Find(acc => acc.ClearingHouse.ID == clearingHouseID);
                // With no wash account for that clearing house, the code falls through to the
                // AccountID rules below.
                if (washAccount.IsSome)
                {
                    return washAccount;
                }
            }
            if (draft.AccountID == null)
            {
                return None;
            }
            // Regular accounts are searched first, and wash accounts with the same ID are used as
            // the fallback.
            return _accounts.Get(draft.AccountID).OrElse(_washAccounts.Get(draft.AccountID));
        }

        #endregion
    }
}

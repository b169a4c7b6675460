/*
 * Wraps either one account or an allocation block behind the IAccountOrBlock shape, so UI code can
 * show names, positions and balances without branching on which one it holds. Every public
 * constructor passes into the private one. That constructor takes Spec from the account, or else
 * from the block's name, and picks the position wrapper kinds by whether a block is present. It
 * throws when neither an account nor a block is given. Read members mostly prefer the account and
 * fall back to the block. Equality, hashing and ordering look only at Spec.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using Math = System.Math;

namespace BRIRETO.Clients.WinForms.Classes.AccountOrBlocks
{
    [BRIRETO.WinForms.Classes.Localized]
    public class AccountOrBlock : IAccountOrBlock, IComparable<IAccountOrBlock>
    {
        /// <summary>
        /// A single account is its own Top and has no parent.
        /// </summary>
        public AccountOrBlock(IAccount account) : this(account, null, account, null)
        {
        }

        public AccountOrBlock(IAccount account, IAccountOrBlock parent) : this(account, null, account, parent)
        {
        }

        /// <summary>
        /// A block carrying a top-level account; Parent stays null.
        /// </summary>
        public AccountOrBlock(IAllocationBlock allocationBlock, IAccount topAccount)
            : this(null, allocationBlock, topAccount, null)
        {
        }

        public AccountOrBlock(IAllocationBlock allocationBlock) : this(null, allocationBlock, null, null)
        {
        }
        
        /// <summary>
        /// Both the account and the block come from the order. When both are set, Spec, IsBlock,
        /// TotalBalance and balances follow the account, while DisplayName and the position
        /// wrappers follow the block.
        /// </summary>
        public AccountOrBlock(IOrder order) : this(order.Account, order.AllocationBlock, null, null)
        {
        }


        private AccountOrBlock(IAccount account, IAllocationBlock block, IAccount topAccount, IAccountOrBlock parent)
        {
            // The account's Spec wins over the block name when both are given.
            Spec = account != null ? account.Spec : (block != null ? block.Name : String.Empty); 
            Account = account;
            AllocationBlock = block;
            Parent = parent;
            Top = topAccount;

            // With no block an account is required. The summary and average views then share one
            // wrapper instance, whereas a block gets two separate ABPositionListWrapper objects
            // that differ only by their flag.
            if (AllocationBlock == null)
            {
                if (Account == null)
                {
                    throw new ArgumentNullException("account");
                }

                AvgPositions = new OrdinaryPositionWrappers(this);
                SummaryPositions = AvgPositions;
                DetailedPositions = new OrdinaryDetailedPositionWrappers(this);
            }
            else
            {
                AvgPositions = new ABPositionListWrapper(this, false);
                SummaryPositions = new ABPositionListWrapper(this, true);
                DetailedPositions = new OrdinaryDetailedPositionWrappers(this);
            }
        }

        public IAccount Account { get; }
        public IAllocationBlock AllocationBlock { get; }

        /// <summary>
        /// True only when there is no account, so an order-built instance with both an account and
        /// a block is not a block.
        /// </summary>
        public bool IsBlock => Account == null;
        public string Spec { get; }
        /// <summary>
        /// Takes the block's TotalLots floored at 1, e.g. TotalLots 0 gives 1 and 5 gives 5; an
        /// account alone always gives 1.
        /// </summary>
        public int MinQty => AllocationBlock != null ? Math.Max(AllocationBlock.TotalLots, 1) : 1;
        public IPositionWrappers AvgPositions { get; }
        public IPositionWrappers SummaryPositions { get; }
        public IPositionWrappers DetailedPositions { get; }
        public IBalance TotalBalance => Account != null ? Account.TotalBalance : AllocationBlock.TotalBalance;
        public IAccountOrBlock Parent { get; }
        public IAccount Top { get; }
        /// <summary>
        /// Lazily yields the account alone, or the account of each block item in the order of the
        /// Items dictionary's values.
        /// </summary>
        public IEnumerable<IAccount> All
        {
            get
            {
                if (Account != null)
                    yield return Account;
                else
                {
                    foreach (IAllocationBlockItem item in AllocationBlock.Items.Values)
                        yield return item.Account;
                }
            }
        }

        public string DisplayName
        {
            get
            {
                if (AllocationBlock != null)
                {
                    return AllocationBlock.Name;
                }
                // A RegFLink account with some post-allocation permission is shown as "Post
                // Allocation" when any wash accounts exist. The clearing house is appended only
                // when there are two or more. The wash list is fetched from the client on every
                // read.
                if (Account != null && Account.Type == AccountType.RegFLink 
                                    && Account.PostAllocationPermission != PostAllocationPermission.None)
                {
                    var washAccounts = GetWashAccounts();
                    if (washAccounts.Count > 0)
                    {
                        return "Post Allocation" + (washAccounts.Count > 1 ? $" ({Account.ClearingHouse})" : "");
                    }
                }

                return Spec;
            }
        }

        /// <summary>
        /// Blocks have no base currency of their own, so the client's default currency stands in.
        /// </summary>
        public ICurrency BaseCurrency => Account == null ? Client.Currencies.GetDefault() : Account.BaseCurrency;

        private static IGFAdminClient Client => Global.Global.Client;

        public IReadOnlyList<IBalance> GetBalances()
        {
            // The null-conditional gives null when there is no account, which routes the call to
            // the block's balances.
            var balance = Account?.Balances.Values.ToList();
            return balance ?? AllocationBlock.GetBalances();
        }

        public IBalance GetBalance(ICurrency currency)
        {
            // Matches by currency ID and returns null when no balance has that currency.
            return GetBalances().FirstOrDefault(b => b.Currency.ID == currency.ID);
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public override bool Equals(object obj)
        {
            // Any IAccountOrBlock implementation with the same Spec counts as equal, and
            // GetHashCode uses Spec too, so hashed collections stay consistent.
            return (obj is IAccountOrBlock aob) && aob.Spec == this.Spec;
        }

        public override int GetHashCode()
        {
            return Spec.GetHashCode();
        }

        private IReadOnlyList<IAccount> GetWashAccounts()
        {
            return Client.Accounts.Wash.Get();
        }

        /// <summary>
        /// Compares by account ID. A non-null wrapper holding only a block also equals a null
        /// account, because both IDs come out null.
        /// </summary>
        public static bool operator == (IAccount account, AccountOrBlock accountOrBlock)
        {
            if (accountOrBlock == null && account == null)
            {
                return true;
            }
            
            return accountOrBlock != null && accountOrBlock.Account?.ID == account?.ID;
        }
        
        public static bool operator != (IAccount account, AccountOrBlock accountOrBlock)
        {
            if (accountOrBlock == null && account == null)
            {
                return false;
            }
            
            return accountOrBlock == null || accountOrBlock.Account?.ID != account?.ID;
        }

        /// <summary>
        /// Orders by Spec using the default culture-sensitive string comparison.
        /// </summary>
        public int CompareTo(IAccountOrBlock other)
        {
            return Spec.CompareTo(other.Spec);
        }
    }
}

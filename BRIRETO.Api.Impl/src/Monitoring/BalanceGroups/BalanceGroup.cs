/*
 * Models a balance group as an ordered list of items, each built from a trader or an account,
 * together with a display text and a completeness flag. A group can be built from items, from a
 * single account or trader, or parsed from text. When parsing, each '+' or space separated token
 * is looked up first as a trader and then as an account. Tokens that match neither are dropped and
 * mark the group incomplete. The flat, de-duplicated account list is built on first use and cached
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Traders;
using LanguageExt;
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Impl.Monitoring.BalanceGroups
{
    internal class BalanceGroup
    {
        /// <summary>
        /// Stays null until Accounts is first read and is then reused, so items changed after that
        /// read are not reflected in it.
        /// </summary>
        private List<Account> _accounts;
        
        public string Text { get; }

        public IList<BalanceGroupItem> Items { get; }

        public bool IsComplete { get; }

        
        public IEnumerable<Account> Accounts => _accounts ?? (_accounts = CreateAccountList());


        /// <summary>
        /// Text is the items' strings joined with '+', so items printing as A and B give "A+B". The
        /// item list is copied, and the group is always marked complete.
        /// </summary>
        public BalanceGroup(IList<BalanceGroupItem> items) 
            : this(string.Join("+", items.Select(x => x.ToString())), new List<BalanceGroupItem>(items), true)
        {
        }

        internal BalanceGroup(string text, IList<BalanceGroupItem> items, bool isComplete)
        {
            Text = text ?? throw new ArgumentNullException("text");
            Items = items ?? throw new ArgumentNullException("items");
            IsComplete = isComplete;
        }


        /// <summary>
        /// Flattens every item's accounts in item order and drops repeats, so an account shared by
        /// two items appears once.
        /// </summary>
        private List<Account> CreateAccountList()
        {
            return 
                Items.SelectMany(x => x.Accounts)
                .Distinct()
                .ToList();
        }

        public override string ToString()
        {
            string text = Text;

            if (!IsComplete)
            {
                text += " (incomplete)";
            }

            return text;
        }


        public static BalanceGroup CreateSingle(Account account)
        {
            return new BalanceGroup(BalanceGroupItem.Create(account).AsList());
        }

        public static BalanceGroup CreateSingle(Trader trader)
        {
            return new BalanceGroup(BalanceGroupItem.Create(trader).AsList());
        }

        internal static BalanceGroup Deserialize(ITraders traders, IAccounts accounts, string balanceGroup)
        {
            var items = new List<BalanceGroupItem>();
            bool complete = true;

            // Splitting on both '+' and space with empty entries removed turns "A + B" into the
            // two tokens A and B.
            string[] balanceGroupParts = balanceGroup.Split(new[] { '+', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string part in balanceGroupParts)
            {
                // A token naming both a trader and an account resolves to the trader, because the
                // account lookup only runs when the trader lookup finds nothing.
                traders.Get(part).Match(trader =>
                {
                    items.Add(BalanceGroupItem.Create(trader));
                },
                    () => accounts.Get(part).Match(account => items.Add(BalanceGroupItem.Create(account)), () =>
                    {
                        complete = false;
                    }));
            }

            // The raw input string is kept as Text instead of a rebuilt one, so Text can still
            // name tokens that were dropped.
            return new BalanceGroup(balanceGroup, items, complete);
        }

        internal string Serialize()
        {
            return string.Join("+", Items.Select(x => x.Serialize()));
        }

        /// <summary>
        /// The comparison is order-sensitive, so the same items in a different order are not equal.
        /// another must not be null, since its Items are read directly.
        /// </summary>
        public bool Equals(BalanceGroup another)
        {
            if (this.Items.Count != another.Items.Count)
            {
                return false;
            }

            for (int i = 0; i < this.Items.Count; i++)
            {
                if (!this.Items[i].Equals(another.Items[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Goes through the Accounts property, so the first call builds and caches the account
        /// list.
        /// </summary>
        public bool Contains(AccountID accountID)
        {
            foreach (var account in Accounts)
            {
                if (account.ID == accountID)
                {
                    return true;
                }
            }
            
            return false;
        }
    }
}

/*
 * Represents one member of a balance group, either a whole trader or a single account, behind a
 * common base with factory methods. Each kind lists the accounts it covers and serializes to a
 * text key: the trader name or the account spec. Items compare by ID, and only with items of the
 * same kind.
 */
using System.Collections.Generic;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Traders;

namespace BRIRETO.Api.Impl.Monitoring.BalanceGroups
{
    internal abstract class BalanceGroupItem
    {
        public class TraderBalance : BalanceGroupItem
        {
            public readonly Trader Trader;

            internal TraderBalance(Trader trader)
            {
                Trader = trader;
            }

            /// <summary>
            /// Covers all of the trader's accounts, read from its Accounts collection when
            /// enumerated.
            /// </summary>
            public override IEnumerable<Account> Accounts => Trader.Accounts.Values;

            internal override string Serialize()
            {
                return Trader.Name;
            }

            public override bool Equals(BalanceGroupItem another)
            {
                var tb = another as TraderBalance;
                // A TraderBalance never equals an AccountBalance, even with matching IDs; two
                // trader items are equal only when their trader IDs match.
                return tb != null && Trader.ID == tb.Trader.ID;
            }
        }

        public class AccountBalance : BalanceGroupItem
        {
            public readonly Account Account;
            public override IEnumerable<Account> Accounts
            {
                get { yield return Account; }
            }

            internal AccountBalance(Account account)
            {
                Account = account;
            }

            internal override string Serialize()
            {
                return Account.Spec;
            }

            public override bool Equals(BalanceGroupItem another)
            {
                var ab = another as AccountBalance;
                return ab != null && Account.ID == ab.Account.ID;
            }
        }

        public static BalanceGroupItem Create(Trader trader)
            => new TraderBalance(trader);

        public static BalanceGroupItem Create(Account account)
            => new AccountBalance(account);



        public abstract IEnumerable<Account> Accounts { get; }

        public abstract bool Equals(BalanceGroupItem another);

        internal abstract string Serialize();

        /// <summary>
        /// ToString returns the serialized key, so a trader item prints as the trader's name.
        /// </summary>
        public override string ToString() => Serialize();
    }
}

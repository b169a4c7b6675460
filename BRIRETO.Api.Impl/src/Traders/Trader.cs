/*
 * Domain record of one trader with its accounts, orders, contact and properties. ID and Name are
 * fixed once built, so a rename replaces the object, while Category can be set in place. Null
 * accounts or orders become empty collections, letting a copy pass the old ones through and share
 * them.
 */
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Traders.Categories;
using BRIRETO.Api.Users;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Traders
{
    internal class Trader
    {
        public UserID ID { get; }

        public string Name { get; }

        public string Contact { get; }

        public AccountList Accounts { get; }

        public IList<Order> Orders { get; }

        public TraderCategory Category { get; set; }

        public IReadOnlyDictionary<string, string> Properties { get; }

        internal Trader(UserID traderID, string traderName, TraderCategory category, string contact, IReadOnlyDictionary<string, string> properties, AccountList accounts = null, IList<Order> orders = null)
        {
            ID = traderID;
            Name = traderName;
            Category = category;
            Properties = properties;
            Accounts = accounts ?? new AccountList();
            Orders = orders ?? new List<Order>();
            Contact = contact;
        }
    }
}

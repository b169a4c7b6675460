/*
 * A list of balance groups with a text form: Serialize joins the groups with semicolons, and
 * Deserialize splits on several separators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Traders;

namespace BRIRETO.Api.Impl.Monitoring.BalanceGroups
{
    internal class BalanceGroupList : List<BalanceGroup>
    {
        internal BalanceGroupList()
        {
        }

        internal BalanceGroupList(IEnumerable<BalanceGroup> groups) : base(groups)
        {
        }

        internal string Serialize()
        {
            return String.Join(";", this.Select(x => x.Serialize()));
        }

        public static BalanceGroupList Deserialize(ITraders traders, IAccounts accounts, string balanceGroupList)
        {
            var result = new BalanceGroupList();
            // Commas, semicolons and spaces all separate groups, and empty pieces are dropped. So
            // "a, b;;c" gives three groups, an empty string gives an empty list, and a group's own
            // text cannot contain these characters.
            var groupStrings = balanceGroupList
                .Split(new[] {',', ';', ' '}, StringSplitOptions.RemoveEmptyEntries);
            foreach (var groupString in groupStrings)
            {
                result.Add(BalanceGroup.Deserialize(traders, accounts, groupString));
            }

            return result;
        }

        public override string ToString() => Serialize();
    }
}

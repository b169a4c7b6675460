/*
 * A right-aligned column that labels a balance row: ordinary balances show their currency name,
 * and the total balance shows the account spec followed by " (USD)".
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.Domain.Liquidation;
using BRIRETO.Api.Balances;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Clients.WinForms.Panels.AccountSummary.ListView
{
    public class AccountSummaryHeaderColumn<T> : ThisColumn<T> where T : IBalance
    {
        public AccountSummaryHeaderColumn()
            : base(HorizontalAlignment.Right)
        {
        }

        public override string GetString(T item)
        {
            if (!IsTotalBalance(item))
            {
                return item.Currency?.Name;
            }
            else
            {
                // Spec "ACC1" gives "ACC1 (USD)"; a null Account gives just " (USD)".
                return item.Account?.Spec + " (USD)";
            }
        }

        protected static bool IsTotalBalance(IBalance balance)
        {
            // A balance with no account is compared against its allocation block's total instead,
            // using Equals.
            if (balance.Account == null)
            { return balance.Equals(balance.AllocationBlock.TotalBalance); }
            return balance.Equals(balance.Account.TotalBalance);
        }
    }
}

/*
 * Provides a checked list box of accounts that lists checked items first and shows each account by
 * its display name, and an inverted account filter that stores the specs of the accounts it
 * excludes. Setting Accounts rebuilds the sorted Specs list and raises a change, and Test then
 * passes only accounts whose spec is absent from that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Filtering.Filters;
using BRIRETO.Api.Accounts;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class AccountCheckedListBox : FilteredExtCheckedListBox<IAccount>
    {
        public AccountCheckedListBox() : base()
        {
            base.CheckedFirst = true;
        }

        protected override void OnFormat(ListControlConvertEventArgs e)
        {

            var val = e.ListItem as IAccount;

            if (val != null)
            {
                // Items that are not IAccount keep their default formatting.
                e.Value = new Classes.AccountOrBlocks.AccountOrBlock(val).DisplayName;
            }
        }
    }

    /// <summary>
    /// Инверсный для счетов
    /// </summary>
    public class InvAccountFilter : Filter<IAccount>
    {
        public class AccountList : System.Collections.Generic.List<string> { }

        public InvAccountFilter() : base()
        {
            Specs = new AccountList();
        }

        public override bool Test(IAccount item)
        {
            return !Contains(item.Spec);
        }

        bool Contains(string str)
        {
            // BinarySearch gives a non-negative index only when found and relies on Specs being
            // sorted, as the Accounts setter leaves it.
            return Specs.BinarySearch(str) > -1;
        }

        [XmlSerializable]
        public AccountList Specs { get; }

        [System.Xml.Serialization.XmlIgnore]
        public IEnumerable<IAccount> Accounts
        {
            get
            {
                // Evaluated lazily, so each enumeration rechecks the current Specs.
                return Clients.WinForms.Classes.Tools.APITools.AllAccounts.Where(this.Test);
            }

            set
            {
                Specs.Clear();

                foreach (var acc in Clients.WinForms.Classes.Tools.APITools.AllAccounts)
                {
                    Specs.Add(acc.Spec);
                }

                foreach (var acc in value)
                {
                    // Example: all accounts A, B, C and value B leave Specs as A, C, so the getter
                    // then yields B.
                    Specs.Remove(acc.Spec);
                }

                // Sorting comes before the change event so listeners calling Test see a searchable
                // list.
                Specs.Sort();
                this.RaiseFilterChanged();
            }
        }
    }
}

/*
 * Defines field views over traders, accounts and account summaries. Each field pairs a column name
 * with a delegate or composite field that reads one value from the object. AccountSummaryView
 * nests AccountView under its Account field and BalanceView under its Balance field, so a summary
 * exposes its own counters alongside the account's and the balance's fields.
 */
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Domain.Liquidation.Views
{
    /// <summary>
    /// Trader view with just the name and category columns.
    /// </summary>
    public class TraderView : View<ITrader>
    {
        public TraderView() : base(new IFieldWrapper<ITrader>[] { })
        {
            AddFields(
                new FieldWrapper<ITrader, string>
                    ("Name", delegate (ITrader t) { return t.Name; }),

                new FieldWrapper<ITrader, string>
                    ("Category", delegate (ITrader t) { return t.Category; }));
        }
    }

    /// <summary>
    /// Account view covering name, clearing house, trader category and name, account and margin
    /// types, and two flags. The Risk Provider column shows a fixed provider label when Ownership
    /// is true and an empty string otherwise.
    /// </summary>
    public class AccountView : View<IAccount>
    {
        public AccountView() : base(new IFieldWrapper<IAccount>[] { })
        {
            // Category reaches the trader through a CompositeField that chains an
            // account-to-trader step and a trader-to-category step. The second step returns null
            // for an account with no trader, as the Trader column does with the null-conditional
            // operator.
            AddFields(
                new FieldWrapper<IAccount, string>
                    ("Account", delegate (IAccount a) { return a.Name; }),
                    
                new FieldWrapper<IAccount,string>
                    ("CH", delegate(IAccount a) { return a.ClearingHouse;}), 

                new FieldWrapper<IAccount, string>("Category",
                    new CompositeField<IAccount, ITrader, string>
                        (new DelegateField<IAccount, ITrader>(delegate (IAccount a) { return a.Trader; }),
                         new DelegateField<ITrader, string>(delegate (ITrader t) { return t == null ? null : t.Category; }))),

                new FieldWrapper<IAccount, string>
                    ("Trader", delegate (IAccount a) { return a.Trader?.Name; }),

                new FieldWrapper<IAccount, Values.AccountType>
                    ("Type", delegate (IAccount a) { return a.Type; }),

                new FieldWrapper<IAccount, Values.MarginAccountType>
                    ("Margin Account Type",
                    delegate (IAccount a) { return a.MarginAccountType; }),

                new FieldWrapper<IAccount, bool>
                    ("Exempt from Margin Call Liq-Only",
                    delegate (IAccount a) { return a.MarginCallExempt; }),

                new FieldWrapper<IAccount, bool>
                     ("Read Only", 
                     delegate (IAccount a) { return a.ReadOnly; }),

                new FieldWrapper<IAccount,string>
                    ("Risk Provider",
                    delegate(IAccount a){ return a.Ownership?"TORLAFEN":"";})
                );
        }
    }

    /// <summary>
    /// The account's fields come first through the nested AccountView, then the summary's own
    /// counts and flags, then the balance's fields through BalanceView.
    /// </summary>
    public class AccountSummaryView : View<IAccountSummary>
    {
        public AccountSummaryView() : base(new IFieldWrapper<IAccountSummary>[] { })
        {
            // AddView takes a field that selects the nested object and the view used to expose
            // that object's fields. Here it picks the summary's Account and shows it with
            // AccountView.
            AddView(new FieldWrapper<IAccountSummary, IAccount>("Account",
                delegate (IAccountSummary a) { return a.Account; }), new AccountView());
            
            // Begin Net Liq is read directly from the summary's Balance, giving it its own column
            // in addition to the nested balance view added at the end.
            AddFields(
                new FieldWrapper<IAccountSummary, int>
                    ("Complete Orders",
                    delegate (IAccountSummary a) { return a.CompleteOrders; }),
                
                new FieldWrapper<IAccountSummary, int>
                    ("Open Orders",
                    delegate (IAccountSummary a) { return a.OpenOrders; }),
                
                new FieldWrapper<IAccountSummary, int>
                    ("Open Positions",
                    delegate (IAccountSummary a) { return a.OpenPositions; }),
                
                new FieldWrapper<IAccountSummary, int>
                    ("Total Net Qty",
                    delegate (IAccountSummary a) { return a.TotalNetQty; }),
                
                new FieldWrapper<IAccountSummary, double>
                    ("Begin Net Liq",
                    delegate (IAccountSummary a) { return a.Balance.BeginNetLiq; }),

                new FieldWrapper<IAccountSummary, int>
                    ("Short Options",
                    delegate (IAccountSummary a) { return a.ShortOptionsPositions; }),

                new FieldWrapper<IAccountSummary, int>
                    ("Long Options",
                    delegate (IAccountSummary a) { return a.LongOptionsPositions; }),

                new FieldWrapper<IAccountSummary, int>
                    ("Contracts Per Open Position",
                    delegate (IAccountSummary a) { return a.ContractsPerOpenPosition; }),

                new FieldWrapper<IAccountSummary, int>
                    ("Back Month Positions",
                    delegate (IAccountSummary a) { return a.BackMonthPositions; }),

                new FieldWrapper<IAccountSummary, double>
                    ("Max Per Tick in Positions",
                    delegate (IAccountSummary a) { return a.MaxPerTick; }),

                new FieldWrapper<IAccountSummary, bool>
                    ("Is Child Account",
                    delegate (IAccountSummary a) { return a.IsChildAccount; }),

                new FieldWrapper<IAccountSummary, bool>
                    ("Has Child Accounts",
                    delegate (IAccountSummary a) { return a.HasChildAccounts; }),

                new FieldWrapper<IAccountSummary, string>
                    ("Base Contract Symbols",
                    delegate (IAccountSummary a) { return a.BaseContractSymbols; })
                );

            // The balance is nested the same way as the account: the field reads a.Balance and
            // BalanceView exposes its fields.
            AddView(new FieldWrapper<IAccountSummary, IBalance>("Balance",
                delegate(IAccountSummary a){ return a.Balance;}), new BalanceView());
        }
    }
}

/*
 * Builds a quotes grid whose rows are ContractOrHeader items, which can be contracts or headers.
 * The first column uses QuotesColorer, which sets a row's back color from its contract's risk
 * limits type. The BaseQuotesView columns are nested in through each row's Contract, and a Trend
 * column follows. Transform wraps each column it receives so that its condition holds only for
 * non-null contract rows.
 */
using System.Drawing;
using BRIRETO.Api.Values.Risk;
using BRIRETO.Clients.WinForms.Classes.Tools.ColumnStyles;
using BRIRETO.Clients.WinForms.Views.Contracts;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    public class QuotesView : ExtView<ContractOrHeader>
    {
        public QuotesView()
            : base(
                new ThisColumn<ContractOrHeader>(ColumnStyles.ContractOrHeader(new QuotesColorer())))
        {
            // The BaseQuotesView columns are reused here, each reading from coh.Contract instead
            // of from the row itself.
            AddView<Api.Contracts.IContract>(
                new ExtView<ContractOrHeader>.Column<Api.Contracts.IContract>("Contract", coh => coh.Contract), 
                Singleton<BaseQuotesView>.Instance);
            AddColumns(
                new ExtView<ContractOrHeader>.Column<string>("Trend", coh => coh.Trend));
        }

        protected override IColumn<ContractOrHeader> Transform(IColumn<ContractOrHeader> col)
        {
            // Null rows and header rows fail this condition.
            return col.CreateConditional(x => x != null && x.IsContract);
        }

        private class QuotesColorer : Colorer<ContractOrHeader>
        {
            /// <summary>
            /// This is the key used to look up the contract's risk limits type.
            /// </summary>
            private const int TORLAFENRiskProvider = 8;
            private static readonly Color LockedItemColor = Color.OrangeRed;
            private static readonly Color LiqOnlyItemColor = Color.Yellow;
            private static readonly Color SpecialLimitItemColor = Color.Orange;

            public override Color GetBackColor(ContractOrHeader item)
            {
                // Headers and null rows keep the base back color.
                var contract = item == null || !item.IsContract ? null : item.Contract;
                if (contract == null)
                    return base.GetBackColor(item);

                // If the key is missing, ValueUnsafe gives the type's default value, which lands
                // in the default branch unless it equals one of the three listed cases.
                switch (contract.RiskLimitsTypes.Lookup(TORLAFENRiskProvider).ValueUnsafe())
                {
                    case RiskLimitsType.Locked:
                        return LockedItemColor;
                    case RiskLimitsType.LiquidationOnly:
                        return LiqOnlyItemColor;
                    case RiskLimitsType.Special:
                        return SpecialLimitItemColor;
                    default:
                        return base.GetBackColor(item);
                }
            }
        }
    }
}

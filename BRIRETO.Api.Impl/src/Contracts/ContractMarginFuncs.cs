/*
 * Resolves initial and maintenance margins for a contract and an account. An option takes its
 * fallback margin from its parent's base contract; every other contract takes it from its own base
 * contract. With no account the larger of the contract's own margin and the fallback is used.
 * Portfolio-risk accounts use the contract's own margin when it exceeds 0.01. All other accounts
 * use the fallback.
 */
using System;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Utils;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts
{
    internal static class ContractMarginFuncs
    {
        /// <summary>
        /// Converts the internal account to its client form and applies the IAccount rules.
        /// </summary>
        internal static double GetInitialMargin(this Contract contract, Account account) =>
            contract.GetInitialMargin(account.ToClient());

        public static double GetInitialMargin(this Contract contract, IAccount account)
        {
            // No account: takes the larger of the two margins, ignoring a NaN side; if both are
            // NaN the result is NaN.
            if (account == null)
                return MaxMargin(contract.InitialMargin, contract.MarginingBaseContract().InitialMargin);
            // The 0.01 threshold makes a zero or near-zero contract margin fall back to the base
            // contract's margin.
            if (account.IsPortfolioRisk() && contract.InitialMargin > 0.01)
                return contract.InitialMargin;
            return contract.MarginingBaseContract().InitialMargin;
        }

        private static double MaxMargin(double margin1, double margin2)
        {
            if (double.IsNaN(margin1))
                return margin2;
            if (double.IsNaN(margin2))
                return margin1;

            return Math.Max(margin1, margin2);
        }

        private static bool IsPortfolioRisk(this IAccount account) =>
            account.RiskProviderId == Account.PortfolioRiskProvider;

        /// <summary>
        /// Options with a parent use the parent's base contract; anything else, including an option
        /// without a parent, uses its own base contract.
        /// </summary>
        private static BaseContract MarginingBaseContract(this Contract contract) =>
            Prelude.Optional(contract)
                .Where(c => c.IsOption)
                .Bind(c =>
                    from pc in c.ParentContract
                    select pc.BaseContract)
                .IfNone(() => contract.BaseContract);

        internal static double GetMaintenanceMargin(this Contract contract, Account account) =>
            contract.GetMaintenanceMargin(account.ToClient());

        /// <summary>
        /// Follows the same rules as GetInitialMargin, applied to maintenance margins.
        /// </summary>
        public static double GetMaintenanceMargin(this Contract contract, IAccount account)
        {
            if (account == null)
                return MaxMargin(contract.MaintenanceMargin, contract.MarginingBaseContract().MaintenanceMargin);
            if (account.IsPortfolioRisk() && contract.MaintenanceMargin > 0.01)
                return contract.MaintenanceMargin;
            return contract.MarginingBaseContract().MaintenanceMargin;
        }
    }
}

/*
 * Validates one allocation block template against the account store. It reports a missing
 * wash-account setup, then any item whose account cannot be found, and through IfNone hands the
 * resolved accounts, in client form, to ValidateABAccounts for the clearing-house and type checks.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Allocation.Validation;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Accounts.Wash;
using BRIRETO.Api.Impl.Utils;

namespace BRIRETO.Api.Impl.Allocation.Validation
{
    internal class ValidateAllocationBlockTemplate : IValidateAllocationBlockTemplate
    {
        private readonly IAccounts _accounts;
        private readonly IWashAccounts _washAccounts;

        public ValidateAllocationBlockTemplate(IAccounts accounts, IWashAccounts washAccounts) {
            _accounts = accounts;
            _washAccounts = washAccounts;
        }

        public IReadOnlyList<AllocationBlockValidationError> Validate(AllocationBlockTemplate block) {
            // The wash-account error does not depend on the block, so while no wash accounts exist
            // every block gets it.
            return
                ValidateWashAccounts().ToList().Concat(
                    ValidateAccounts(block)
                ).ToList();
        }

        private IEnumerable<AllocationBlockValidationError> ValidateAccounts(AllocationBlockTemplate block) {
            return ValidateAccountPresence(block)
                .IfNone(() =>
                    ValidateABAccounts.Validate(
                            block.Items
                                .Choose(i => _accounts.Get(i.AccountID))
                                .Map(DomainToClientTransforms.ToClient).ToList()
                        ));
        }

        private IEnumerable<AllocationBlockValidationError> ValidateAccountPresence(AllocationBlockTemplate block) {
            // Choose keeps only the Some results, so found accounts drop out and each unknown
            // AccountID yields one InvalidAccountValidationError; items A (found) and B (missing)
            // give one error, for B.
            return block.Items.Choose(i => _accounts.Get(i.AccountID).Match(a => LanguageExt.Option<AllocationBlockValidationError>.None,
                () => (AllocationBlockValidationError)new InvalidAccountValidationError(i.AccountID)));
        }

        private LanguageExt.Option<AllocationBlockValidationError>
            ValidateWashAccounts() {
            var error = _washAccounts.Count() == 0;
            // The error converts implicitly to a Some Option.
            return error ? (AllocationBlockValidationError) new NoWashAccountsValidationError() : LanguageExt.Option<AllocationBlockValidationError>.None;
        }
    }
}

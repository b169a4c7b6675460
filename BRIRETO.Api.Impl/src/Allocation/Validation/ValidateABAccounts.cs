/*
 * Checks whether a set of accounts can share one allocation block, returning up to two errors: one
 * if they span several clearing houses and one if their account types mix in a disallowed way.
 * Each check yields an Option that is flattened into the list, with the clearing-house error
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation.Validation;
using BRIRETO.Api.Values.Accounts;
using LanguageExt;

namespace BRIRETO.Api.Impl.Allocation.Validation
{
    internal static class ValidateABAccounts
    {
        public static IReadOnlyList<AllocationBlockValidationError> Validate(
            IReadOnlyList<IAccount> accounts)
        {
            return
                ValidateClearingHouses(accounts)
                    .ToList()
                    .Concat(ValidateAccountTypes(accounts))
                    .ToList();
        }

        private static Option<AllocationBlockValidationError> ValidateAccountTypes(
            IReadOnlyList<IAccount> accounts)
        {
            // The check runs on the distinct types, so several accounts of one type count once.
            var allocationBlockValidationError = accounts.Map(acts => acts.Type).Distinct().ToList().Optional()
                .Where(IsAccountTypesError)
                .Map(_ => (AllocationBlockValidationError) new InvalidAccountTypesValidationError());

            return allocationBlockValidationError;
        }

        /// <summary>
        /// For example, {Cash} or {Wash, Future} pass, while {Cash, Future}, {Wash, Cash, Future}
        /// or an empty list fail; a count of zero falls to default.
        /// </summary>
        private static bool IsAccountTypesError(List<AccountType> types) {
            switch (types.Count) {
                case 1:
                    return false;
                case 2:
                    if (!types.Contains(AccountType.Wash)) {
                        return true;
                    }

                    // With two distinct types and Wash among them, the remaining type must be Cash
                    // or Future.
                    var otherType = types.Except(AccountType.Wash).First();
                    switch (otherType) {
                        case AccountType.Cash:
                            return false;
                        case AccountType.Future:
                            return false;
                        default:
                            return true;
                    }
                default:
                    return true;
            }
        }

        private static Option<AllocationBlockValidationError> ValidateClearingHouses(
            IReadOnlyList<IAccount> accounts)
        {
            var allocationBlockValidationError = accounts.Optional()
                .Map(acts => acts.Select(a => a.ClearingHouse.ID))
                .Where(chs => chs.Distinct().Count() > 1)
                .Map(_ => (AllocationBlockValidationError) new MultipleClearingHousesValidationError());
            return allocationBlockValidationError;
        }
    }
}

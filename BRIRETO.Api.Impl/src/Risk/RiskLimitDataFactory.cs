/*
 * Builds an IRiskLimitData for one limit key from up to three status slots (active, new,
 * approved), keeping only the slots that are not deleted. The updated-by value comes from the
 * first surviving slot in that order.
 */
namespace BRIRETO.Api.Impl.Risk
{
    using Internal.Risk;

    using LanguageExt;
    using LanguageExt.UnsafeValueAccess;

    internal static class RiskLimitDataFactory
    {
        public static IRiskLimitData Create(
            IRiskLimitEntity key,
            Option<IRiskLimitValue> limit,
            Option<IRiskLimitValue> newLimit,
            Option<IRiskLimitValue> approveLimit)
        {
            var activeLimit = limit
                .Where(l => !l.IsDeleted);
            var activeNewLimit = newLimit
                .Where(l => !l.IsDeleted);
            var activeApproveLimit = approveLimit
                .Where(l => !l.IsDeleted);

            // Example: a deleted active limit and a live new limit give the new limit's Submitter.
            // When no slot is live, ValueUnsafe yields null.
            var updatedBy = activeLimit
                .OrElse(() => newLimit
                    .Where(l => !l.IsDeleted))
                .OrElse(() => approveLimit
                    .Where(l => !l.IsDeleted))
                .Bind(l => l.Submitter);

            return new RiskLimitData(
                key,
                activeLimit,
                activeNewLimit,
                activeApproveLimit,
                updatedBy.ValueUnsafe());
        }
    }
}

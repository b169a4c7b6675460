namespace BRIRETO.Api.Values.PostAlloc
{
    public enum PostAllocationValidationResult
    {
        Success = 0,
        E02_QuantityMismatch = 2,
        E03_PriceMismatch = 3,
        E04_PostAllocationIsNotAllowed = 4,
        E05_InvalidParameters = 5,
        E06_NoPostAllocationAccount = 6,
        E08_MayBeAppliedToFilledOrders = 8,
        E09_InvalidAccouunttype = 9,
        E10_InvalidCounterPartyAccount = 10,
        E11_LotsMoreThanZero = 11,
        E12_NotMultipleAccountSpecs = 12,
        E13_NoPAPermitionAccount = 13
    }
}

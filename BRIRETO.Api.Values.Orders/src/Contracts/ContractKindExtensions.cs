namespace BRIRETO.Api.Values.Contracts
{
    public static class ContractKindExtensions
    {
        public static bool IsFuture(this ContractKind kind) => kind == ContractKind.Future;

        public static bool IsOption(this ContractKind kind) => kind == ContractKind.Option;

        public static bool IsIndex(this ContractKind kind) => kind == ContractKind.Index;

        public static bool IsContinuous(this ContractKind kind) => kind == ContractKind.Continuous;

        public static bool IsCompound(this ContractKind kind) =>
            kind == ContractKind.GenericCompound || kind == ContractKind.FutureCompound ||
            kind == ContractKind.OptionsCompound || kind == ContractKind.CustomCompound;

        public static bool IsCustomCompound(this ContractKind kind) => kind == ContractKind.CustomCompound;

        public static bool IsFuturesCompound(this ContractKind kind) => kind == ContractKind.FutureCompound;

        public static bool HasOptionLegs(this ContractKind kind) => kind == ContractKind.OptionsCompound;

        public static bool HasOnlyFutureLegs(this ContractKind kind) => kind == ContractKind.FutureCompound;

        /// <summary>Futures-style margining: positions carry no market value or cost basis.</summary>
        public static bool IsMarginal(this ContractKind kind) =>
            kind == ContractKind.Future || kind == ContractKind.Continuous || kind == ContractKind.FutureCompound;
    }
}

namespace BRIRETO.Api.Values.Contracts
{
    public enum ContractKind
    {
        Unknown = 0,
        Future = 1,
        Index = 2,
        Option = 3,
        Continuous = 11,
        Spread = 12,
        AutoSpread = 13,
        RollSpread = 14,
        FutureSpread = 15,
        OptionSpread = 16,
        StockSpread = 17,
        IntermarketSpread = 18,
        LegSpread = 19,
        RateFutures = 20,
        Outright = 21,
        Regular = 22,
        Strategy = 23,
        SyntheticAsset = 24,
        MEC = 25,
        Mortgage = 26,
        UserDefinedOption = 27,
        CompoundAtomic = 28,
        CompoundPartial = 29,
        StandardTrigger = 30,
        GenericCompound = 256,
        FutureCompound = 257,
        OptionsCompound = 258,
        CustomCompound = 259,
        ForexForward = 260,
        Forex = 261
    }
}

using System;

namespace BRIRETO.Api.Values.Monitoring
{
    [Flags]
    public enum Level
    {
        None = 0,
        Warning = 1,
        LiquidationOnly = 2,
        AutoLiquidation = 4
    }
}

/*
 * Flag values for log categories. Core is 0, so it adds nothing when combined: All is 0|1|2|4 = 7.
 */
using System;

namespace BRIRETO.Api.Logging
{
    [Flags]
    public enum LogCategory
    {
        Core = 0,
        PriceFeed = 1,
        Transport = 2,
        Application = 4,
        All = Core | PriceFeed | Transport | Application
    }
}

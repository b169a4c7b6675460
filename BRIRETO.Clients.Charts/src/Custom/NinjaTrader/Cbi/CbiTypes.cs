/*
 * The members the partial NinjaTrader API classes of this namespace leave to this file, and the
 * exchange names the instrument classes use.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
    public enum Exchange { Default, Amex, Cbot, Cboe, Cfe, Cme, Comex, Eurex, Globex, Ice, Liffe, Nasdaq, Nybot, Nymex, Nyse, Smart }

    public partial class Position
    {
        public void Dispose()
        {
        }
    }

    public partial class RollOver
    {
        public object Clone() => MemberwiseClone();
    }

    public partial class ProviderCommission
    {
        public object Clone() => MemberwiseClone();
    }
}

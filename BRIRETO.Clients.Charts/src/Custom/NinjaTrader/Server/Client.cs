/*
 * Holds a server client's status flags. Connected, HadError, IsBusy and Ready can be set only from
 * inside this class, while any caller can set TestMode.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Adapter;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;
using Account = BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi.Account;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Server
{
    /// <summary>
    /// Implements IBars, so a client can be passed wherever an IBars is expected.
    /// </summary>
    public class Client : IBars
    {
        #region Properties

        public bool Connected { get; private set; }

        public bool HadError { get; private set; }

        public bool IsBusy { get; private set; }

        public bool Ready { get; private set; }

        public bool TestMode { get; set; }

        #endregion
    }
}

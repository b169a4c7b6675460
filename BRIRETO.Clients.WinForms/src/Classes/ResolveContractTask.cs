/*
 * Holds the symbol data of one contract lookup and a wrapped callback. LookupId can be set after
 * construction. Handler passes the resolved contract together with this task to the given
 * callback. It skips the call when the callback belongs to a WinForms Control that is disposed or
 * disposing.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Utils;
using BRIRETO.WinForms.Classes;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static BRIRETO.WinForms.Classes.Resources;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class ResolveContractTask
    {
        public ResolveContractTask(string symbol, string baseSymbol, bool orNearest, Action<IContract, ResolveContractTask> handler)
        {
            Symbol = symbol;
            BaseSymbol = baseSymbol;
            OrNearest = orNearest;
            Handler = (contract) => ExecuteHandler(contract, handler);
        }

        public string BaseSymbol { get; }
        public Action<IContract> Handler { get; }
        public SymbolLookupRequestID LookupId { get; set; }
        public bool OrNearest { get; set; }
        public string Symbol { get; }



        private void ExecuteHandler(IContract contract, Action<IContract, ResolveContractTask> handler)
        {
            // Only handlers whose target is a Control are checked; a static or non-control
            // callback is always invoked.
            if (handler.Target is Control c && (c.IsDisposed || c.Disposing))
            {
                // yes this happens ...
                return;
            }
            handler.Invoke(contract, this);
        }
    }
}

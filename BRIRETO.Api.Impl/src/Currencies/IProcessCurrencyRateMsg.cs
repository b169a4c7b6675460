/*
 * Handles CurrencyRateMsg values in two ways: through an initial pass, and through a second method
 * that also takes a defer callback accepting Actions.
 */
using System;
using BRIRETO.Api.Msgs.Order.Received.Contracts;

namespace BRIRETO.Api.Impl.Currencies
{
    internal interface IProcessCurrencyRateMsg
    {
        void ProcessInit(CurrencyRateMsg rateMsg);
        void ProcegarvaNorRate(CurrencyRateMsg rateMsg, Action<Action> defer);
    }
}

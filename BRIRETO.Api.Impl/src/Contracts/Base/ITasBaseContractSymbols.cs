/*
 * Keeps symbol strings that can be added, tested with Contains and cleared. Add returns Unit so
 * the call can sit inside an expression.
 */
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Base
{
    internal interface ITasBaseContractSymbols
    {
        bool Contains(string symbol);

        void Clear();

        Unit Add(string symbol);
    }
}

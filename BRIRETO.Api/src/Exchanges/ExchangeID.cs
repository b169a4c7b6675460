/*
 * Typed integer exchange identifier on the shared ID base; Create just calls the constructor.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Exchanges
{
    public sealed class ExchangeID : ID<ExchangeID>
    {
        public ExchangeID(int id) : base(id) { }
        public static ExchangeID Create(int id) => new ExchangeID(id);
    }
}

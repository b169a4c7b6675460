/*
 * Typed integer strategy identifier on the shared ID base; Create just calls the constructor.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Strategies
{
    public sealed class StrategyID : ID<StrategyID>
    {
        public StrategyID(int id) : base(id) { }
        public static StrategyID Create(int id) => new StrategyID(id);
    }
}

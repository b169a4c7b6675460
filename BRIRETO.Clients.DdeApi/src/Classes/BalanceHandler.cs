/*
 * Declares a balance handler that adds no fields of its own and always reports valid.
 */

namespace BRIRETO.Clients.DdeApi.Classes
{
    [Constant(false)]
    public class BalanceHandler : DdeHandler
    {
        internal BalanceHandler(AdvisedValue value, Definition def) : base(value, def) { }
        public override bool Valid => true;
    }
}

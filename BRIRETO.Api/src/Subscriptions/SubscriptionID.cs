/*
 * Integer subscription identifier built on ID; IsValid holds only for positive values, so zero and
 * negative numbers count as invalid.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Subscriptions
{
    public sealed class SubscriptionID : ID<SubscriptionID>
    {
        public SubscriptionID(int id) : base(id)
        {
        }

        public bool IsValid
        {
            get { return Value > 0; }
        }

        public static SubscriptionID Create(int id) {
            return new SubscriptionID(id);
        }
    }
}

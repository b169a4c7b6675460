/*
 * Interest rate for one currency, keyed by currency ID and name, with read-only properties set
 * once in the constructor.
 */
using BRIRETO.Api.Currencies;

namespace BRIRETO.Api.Impl.InterestRates {
    internal class InterestRate {
        /// <summary>
        /// This static field is mutable. It starts as a zero rate named USD and is replaced
        /// whenever a USD rate is processed.
        /// </summary>
        public static InterestRate Default = new InterestRate(CurrencyID.Default, "USD", 0);

        public CurrencyID CurrencyID { get; }
        public string Name { get; }
        public double CurrentRate { get; }

        internal bool Subscribed = false;

        internal InterestRate(CurrencyID currencyID, string name, double rate){
            this.CurrencyID = currencyID;
            this.Name = name;
            this.CurrentRate = rate;
        }
    }
}

/*
 * Stores the latest interest rate per currency. Rates are looked up by currency ID, and the
 * currency name is held as a second key.
 */
using BRIRETO.Api.Impl.Utils.Structures;
using LanguageExt;
using BRIRETO.Api.Currencies;

namespace BRIRETO.Api.Impl.InterestRates {
    internal class InterestRateStore : IInterestRates {
        private readonly IDoubleKeyedDictionary<CurrencyID, string, InterestRate> _interestRates = new DoubleKeyedDictionary<CurrencyID, string, InterestRate>();

        public Option<InterestRate> Get(CurrencyID currencyID) => _interestRates.Get(currencyID);

        public void Update(InterestRate rate) {
            // The old entry is removed under both of its keys before the new rate is added, so a
            // stale name key cannot linger if the currency's name has changed.
            _interestRates.Get(rate.CurrencyID)
                .IfSome(old => { 
                    _interestRates.Remove(old.CurrencyID, old.Name); 
                });
            _interestRates.Add(rate.CurrencyID, rate.Name, rate);
        }


        public void Clear() => _interestRates.Clear();
    }
}

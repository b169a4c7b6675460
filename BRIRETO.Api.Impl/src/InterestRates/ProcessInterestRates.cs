/*
 * Applies interest rate messages to the rate store, resolving each currency ID through the
 * currency store. ProcessInit clears the store first, so an initial snapshot replaces every stored
 * rate, while Process merges updates into what is already there.
 */
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Msgs.InterestRates;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Currencies;

namespace BRIRETO.Api.Impl.InterestRates {
    internal class ProcessInterestRates : IProcessInterestRates {
        private readonly IInterestRates _interestRates;
        private readonly ICurrencies _currencies;

        public ProcessInterestRates(IInterestRates interestRates, ICurrencies currencies) {
            _interestRates = interestRates;
            _currencies = currencies;
        }

        public void ProcessInit(InterestRatesChangedMsg msg)
        {
            _interestRates.Clear();
            Process(msg);
        }

        public void Process(InterestRatesChangedMsg msg) {
            msg.InterestRates.NotNull().ForEach(Process);
        }

        private void Process(InterestRateMsg msg)
        {
            // A rate whose currency ID the currency store does not know is dropped without error.
            // The stored name comes from the currency, not from the message.
            _currencies.Get(CurrencyID.Create(msg.CurrencyID))
                .IfSome(currency =>
                {
                    var rate = new InterestRate(currency.ID, currency.Name, msg.Rate);
                    // A USD rate also replaces the static InterestRate.Default, which Clear never
                    // resets.
                    if(currency.Name == "USD")
                    {
                        InterestRate.Default = rate;
                    }
                    _interestRates.Update(rate);
                });
        }
    }
}

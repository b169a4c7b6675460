/*
 * Orders transactions so that those in the session of the given business day come first. Other
 * sessions follow in business-day order, and ties are broken by price, then execution time, then
 * id.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Domain.FuturesPairer.DataClasses;

namespace BRIRETO.Domain.FuturesPairer.StandardAlgorithm
{
    class IntradayPreferedComparer : IComparer<Transaction>
    {
        internal readonly DateTime BusinessDay;

        public IntradayPreferedComparer(DateTime businessDay)
        {
            BusinessDay = businessDay;
        }

        public int Compare(Transaction x, Transaction y)
        {
            var xIntraday = x.IsSameSession(BusinessDay);
            var yIntraday = y.IsSameSession(BusinessDay);
            // Reversed comparison of the flags puts an intraday x before a non-intraday y
            // (false.CompareTo(true) is −1).
            int result = yIntraday.CompareTo(xIntraday);
            if (result == 0)
            {
                // Business day is compared only when both are outside the session; two intraday
                // transactions go straight to price.
                if( ! xIntraday)
                    result = x.BusinessDay.CompareTo(y.BusinessDay);
                if (result == 0) {
                    result = x.Price.CompareTo(y.Price);
                    if (result == 0) {
                        result = x.ExecutionDateTime.CompareTo(y.ExecutionDateTime);
                        if (result == 0) {
                            result = x.Id.CompareTo(y.Id);
                        }
                    }
                }
            }
            return result;
        }
    }
}

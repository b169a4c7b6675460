/*
 * Holds the computed price and greeks as nullable values with internal setters. IsEmpty is true
 * when every value is null, and Cleanup replaces NaN or infinite values with null, so a failed
 * calculation shows up as missing values rather than non-finite numbers.
 */
namespace BRIRETO.Domain.Options.Greeks
{
    public class GreekData
    {
        public double? Rho { get; internal set; }

        public double? Vega { get; internal set; }

        public double? Theta { get; internal set; }

        public double? Gamma { get; internal set; }

        public double? Delta { get; internal set; }

        public double? TheoreticalPrice { get; internal set; }

        public bool IsEmpty => !Rho.HasValue && !Vega.HasValue && !Theta.HasValue &&
                               !Gamma.HasValue && !Delta.HasValue && !TheoreticalPrice.HasValue;

        /// <summary>
        /// BlackScholes and BaroneAdesiWhaley call this last before returning; a value that is
        /// already null stays null.
        /// </summary>
        internal void Cleanup()
        {
            Rho = NullifyNonFinite(Rho);
            Vega = NullifyNonFinite(Vega);
            Theta = NullifyNonFinite(Theta);
            Gamma = NullifyNonFinite(Gamma);
            Delta = NullifyNonFinite(Delta);
            TheoreticalPrice = NullifyNonFinite(TheoreticalPrice);
        }

        private static double? NullifyNonFinite(double? d)
        {
            if (d.HasValue && !double.IsNaN(d.Value) && !double.IsInfinity(d.Value))
            {
                return d;
            }
            return null;
        }
    }
}

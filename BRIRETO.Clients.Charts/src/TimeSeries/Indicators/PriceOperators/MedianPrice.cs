/*
 * Plots the midpoint of each bar's high and low through the PriceOperator loop.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators.PriceOperators
{
    [TimeSeries("Median Price", "Median", "Prices", Profiles.AreaScale.Price, SourceScale = Profiles.AreaScale.Stock)]
    public class MedianPrice : PriceOperator
    {
        protected override double Operation(StockArray inputArray, int indx)
        {
            return Calculate(inputArray, indx);
        }

        /// <summary>
        /// Static so other code can get the value without an instance; e.g. high 12 and low 8 give
        /// 10.
        /// </summary>
        public static double Calculate(StockArray InputArray, int indx)
        {
            return (InputArray.High[indx, SeriesOrder.Direct] +
                InputArray.Low[indx, SeriesOrder.Direct]) / 2;
        }
    }
}

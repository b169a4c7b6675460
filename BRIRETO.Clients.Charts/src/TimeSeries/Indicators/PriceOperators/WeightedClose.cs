/*
 * Plots a bar price that counts the close twice, (high + low + 2·close) / 4; e.g. 12, 8 and 11
 * give 10.5.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators.PriceOperators
{
    [TimeSeries("Weighted Close", "WghtClose", "Prices", Profiles.AreaScale.Price, SourceScale = Profiles.AreaScale.Stock)]
    public class WeightedClose : PriceOperator
    {
        protected override double Operation(StockArray inputArray, int indx)
        {
            return (inputArray.High[indx, SeriesOrder.Direct] +
                inputArray.Low[indx, SeriesOrder.Direct] +
                2 * inputArray.Close[indx, SeriesOrder.Direct]) / 4;
        }
    }
}

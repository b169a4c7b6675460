/*
 * Ordered list of chart bars; the copy constructor fills it from another BarList.
 */
namespace BRIRETO.Clients.Charts.Utils
{
    public class BarList : TimedList<Bar>
    {
        public BarList(){}

        public BarList(BarList barList)
        {
            AddRange(barList);
        }
    }
}

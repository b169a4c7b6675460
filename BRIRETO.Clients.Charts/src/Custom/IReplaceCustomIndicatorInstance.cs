/*
 * Contract whose single member receives a TimeSeriesContext and returns nothing to the caller.
 */
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom
{
    interface IReplaceCustomIndicatorInstance
    {
        /// <summary>
        /// 将自定义指示符实例替换为一个全新的实例。
        /// </summary>
        void Replace(TimeSeriesContext newContext);
    }
}

/*
 * Binds StatisticsExtListViewT to SubStats rows, the SubStatisticsExtList list and the
 * SubStatsExtView columns, adding no members.
 */
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI.Statistics
{
    class SubStatisticsExtListView : StatisticsExtListViewT<SubStats, SubStatisticsExtList, SubStatsExtView>
    {
        public SubStatisticsExtListView()
            : base()
        { }
    }
}

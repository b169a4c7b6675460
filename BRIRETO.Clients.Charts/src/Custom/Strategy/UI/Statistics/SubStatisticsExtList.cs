/*
 * Empty subclass of BaseExtList closed over SubStats; its constructor only calls the base
 * constructor.
 */
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI.Statistics
{
    class SubStatisticsExtList : BaseExtList<SubStats>
    {
        public SubStatisticsExtList()
            : base()
        {
        }
    }
}

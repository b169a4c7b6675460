using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
    internal class OpenPositionsExtListView : ExtListView<OpenPosition, OpenPositionList, OpenPositionExtView>
    {
        public OpenPositionsExtListView()
        {
            MultiSelect = false;
        }
    }
}

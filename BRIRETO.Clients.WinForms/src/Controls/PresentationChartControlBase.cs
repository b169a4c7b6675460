/*
 * An abstract user control for charts that subclasses redraw from a sequence of trades through
 * ReloadChart.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;

namespace BRIRETO.Clients.WinForms.Controls
{
    /// <summary>
    /// Base control for WinForm Chart
    /// </summary>
    public abstract class PresentationChartControlBase : UserControl
    {
        public abstract void ReloadChart(IEnumerable<ITrade> trades);
    }
}

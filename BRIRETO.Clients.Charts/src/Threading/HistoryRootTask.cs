/*
 * A placeholder task for a history series: Execute does nothing, and cloning is forced only when
 * the change mode is Insert.
 */
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Threading
{
    internal class HistoryRootTask : Task
    {
        public HistoryRootTask(HistoryTimeSeries root)
            : base(root)
        { }

        public override bool EnforceCloning => Mode == DataChangedMode.Insert;
        public override void Execute()
        {}
    }
}

/*
 * Setup contract taking an IGFAdminClient and a docking ViewManager, returning nothing.
 */
using BRIRETO.Api.Internal;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.Charts
{
    public interface IInitializeCharts
    {
        void Initialize(IGFAdminClient client, ViewManager viewManager);
    }
}

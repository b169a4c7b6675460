/*
 * Creates a fresh web-service proxy on every call, pointed at the UpdateManager.asmx endpoint
 * under the configured web server base address.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface ICreateUpdateManager
    {
        UpdateManager Create();
    }

    public class CreateUpdateManager : ICreateUpdateManager
    {
        public UpdateManager Create()
        {
            return new UpdateManager
            {
                Url = LoginSettings._WebServerUrl + "/UpdateManager/UpdateManager.asmx"
            };
        }
    }
}

using System;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    public class GetMyDocumentsPath : IGetMyDocumentsPath
    {
        public string Get() =>
            Environment.GetFolderPath(Environment.SpecialFolder.Personal);
    }
}

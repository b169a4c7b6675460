using System.IO;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal class GetTempFilePath : IGetTempFilePath
    {
        public string Get() => Path.GetTempFileName();
    }
}

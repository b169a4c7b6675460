/*
 * Path.GetTempFileName creates a new empty uniquely named file on every call and returns its path.
 */
using System.IO;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetTempFilePath
    {
        string Get();
    }

    internal class GetTempFilePath : IGetTempFilePath
    {
        public string Get() => Path.GetTempFileName();
    }
}

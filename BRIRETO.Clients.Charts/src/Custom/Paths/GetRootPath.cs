/*
 * Returns the directory holding the executing assembly, with a backslash appended.
 */
using System.IO;
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetRootPath
    {
        string Get();
    }

    internal class GetRootPath : IGetRootPath
    {
        public string Get() => $"{Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)}\\";
    }
}

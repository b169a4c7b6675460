using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal class GetCompiledCiFolderName : IGetCompiledCiFolderName {
        public string Get() => $"bin.{Assembly.GetCallingAssembly().GetName().Version}\\";
    }
}

/*
 * Names the compiled-indicator folder "bin.<version>\", using the version of the assembly that
 * calls Get.
 */
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetCompiledCiFolderName
    {
        string Get();
    }

    internal class GetCompiledCiFolderName : IGetCompiledCiFolderName {
        public string Get() => $"bin.{Assembly.GetCallingAssembly().GetName().Version}\\";
    }
}

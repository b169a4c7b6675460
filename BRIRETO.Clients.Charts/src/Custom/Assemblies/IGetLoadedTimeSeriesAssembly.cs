using System.Reflection;

using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    /// <summary>
    /// 获取已加载的时序程序集
    /// </summary>
    internal interface IGetLoadedTimeSeriesAssembly
    {
        /// <summary>
        /// 获取请求的程序集。
        /// </summary>
        Option<Assembly> Get(AssemblyName assemblyName);
    }
}

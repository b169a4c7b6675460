using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    /// <summary>
    /// 判断程序集是否已加载
    /// </summary>
    internal interface IIsTimeSeriesAssemblyLoaded
    {
        /// <summary>
        /// 判断程序集是否已经加载到TimeSeriesAssemblies中
        /// </summary>
        bool Get(AssemblyName assemblyName);
    }
}

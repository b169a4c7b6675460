namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    /// <summary>
    /// 加载到AppDomain中所有自定义指标程序集接口类
    /// </summary>
    internal interface ILoadAllTimeSeriesAssemblies
    {
        /// <summary>
        /// 加载到AppDomain中自定义指标文件
        /// </summary>
        void Load();
    }
}

namespace BRIRETO.Clients.Charts.Custom
{
    /// <summary>
    /// 生成自定义指标 Cs 文件接口类
    /// </summary>
    interface IGenerateCustomIndicatorCsFile
    {
        /// <summary>
        /// 生成自定义指标的CS文件。
        /// </summary>
        void Generate();
    }
}

using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
    /// <summary>
    /// 获取PackageInfo对象对应的文件路径接口类
    /// </summary>
    public interface IGetPackageInfoFilepath
    {
        /// <summary>
        /// 计算给定包的信息文件的路径。
        /// </summary>
        string Get(PackageInfo pi);
    }
}

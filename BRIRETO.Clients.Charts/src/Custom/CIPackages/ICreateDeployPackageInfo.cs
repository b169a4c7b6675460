using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
    /// <summary>
    /// 创建部署包信息接口类
    /// </summary>
    public interface ICreateDeployPackageInfo
    {
        /// <summary>
        /// Creates PackageInfo data structure which is needed for package hosting on the server-side.
        /// </summary>
        PackageInfo Create(Package package);
    }
}

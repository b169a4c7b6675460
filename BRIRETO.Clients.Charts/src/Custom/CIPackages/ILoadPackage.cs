using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
    /// <summary>
    /// 加载包。
    /// </summary>
    public interface ILoadPackage
    {
        /// <summary>
        /// 根据给定的包信息加载包。
        /// </summary>
        Package Load(PackageInfo srvPackage);
    }
}

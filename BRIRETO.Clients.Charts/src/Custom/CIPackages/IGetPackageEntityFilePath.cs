namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
    /// <summary>
    /// 获取Sip文件中的相应实体文件目录
    /// </summary>
    public interface IGetPackageEntityFilePath
    {
        /// <summary>
        /// Calculates the path to a specific package's entity file.
        /// </summary>
        string Get(Package.Entity entity);
    }
}

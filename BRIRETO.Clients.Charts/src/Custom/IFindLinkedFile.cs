namespace BRIRETO.Clients.Charts.Custom
{
    /// <summary>
    /// 查找链接文件接口类
    /// </summary>
    interface IFindLinkedFile
    {
        /// <summary>
        /// 查找链接的文件
        /// </summary>
        string Find(string linkedFile);
    }
}

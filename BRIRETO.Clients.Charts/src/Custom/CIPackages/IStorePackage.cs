/*
 * Two overloads write a Package out: one to a named file, one to any Stream.
 */
using System.IO;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
    public interface IStorePackage
    {
        /// <summary>
        /// 从给定的包中序列化一个文件。
        /// </summary>
        void Store(Package package, string filePath);
        void Store(Package package, Stream output);
    }
}

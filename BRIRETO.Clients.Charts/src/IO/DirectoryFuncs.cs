/*
 * Creates the directory that holds a given file path, including missing parents; an existing
 * directory is left as it is.
 */
using System.IO;

namespace BRIRETO.Clients.Charts.IO
{
    internal static class DirectoryFuncs
    {
        public static void EnsureFileDirectoryExists(string filePath)
        {
            DirectoryInfo di = new DirectoryInfo(filePath);
            Directory.CreateDirectory(di.Parent.FullName);
        }
    }
}

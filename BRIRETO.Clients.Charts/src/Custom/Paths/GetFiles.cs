/*
 * Lists the files in a folder that match a wildcard mask. It returns an empty array when the
 * folder is missing or access is denied. Any other exception still propagates to the caller.
 */
using System;
using System.IO;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetFiles
    {
        string[] Get(string path, string mask);
    }

    internal class GetFiles : IGetFiles
    {
        public string[] Get(string path, string mask)
        {
            try
            {
                return Directory.GetFiles(path, mask);
            }
            catch (DirectoryNotFoundException) {}
            catch (UnauthorizedAccessException) {}

            return Array.Empty<string>();
        }
    }
}

/*
 * Turns an extension into a wildcard mask by prefixing "*" and delegates the listing. For example,
 * ".dll" becomes "*.dll".
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.Paths {
    internal interface IGetFilesWithExtension
    {
        string[] Get(string path, string extension);
    }

    internal class GetFilesWithExtension : IGetFilesWithExtension {
        private readonly IGetFiles _getFiles;

        public GetFilesWithExtension(IGetFiles getFiles)
            => _getFiles = getFiles ?? throw new ArgumentNullException(nameof(getFiles));

        public string[] Get(string path, string extension) => _getFiles.Get(path, $"*{extension}");
    }
}

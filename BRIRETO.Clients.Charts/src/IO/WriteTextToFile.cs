/*
 * Writes text to a file through an interface, creating the containing directory first and
 * replacing any existing content.
 */
using System.IO;

namespace BRIRETO.Clients.Charts.IO
{
    internal interface IWriteTextToFile
    {
        void Write(string filePath, string text);
    }

    internal class WriteTextToFile : IWriteTextToFile
    {
        public void Write(string filePath, string text)
        {
            DirectoryFuncs.EnsureFileDirectoryExists(filePath);
            
            File.WriteAllText(filePath, text);
        }
    }
}

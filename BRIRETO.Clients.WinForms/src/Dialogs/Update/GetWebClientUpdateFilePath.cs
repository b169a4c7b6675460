/*
 * Works out where to save a downloaded update: a file name is taken from the response's
 * Content-Disposition header, or failing that from Content-Type's name parameter, reduced to a
 * bare, valid file name and placed in the temp folder. Any missing or unusable name yields None.
 */
using System.Net;
using System.Net.Mime;
using System.IO;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public class GetWebClientUpdateFilePath : IGetWebClientUpdateFilePath
    {
        public Option<string> Get(WebClient webClient)
        {
            var maybeFileName = GetFilename(webClient).Bind(name => ToLocalFileName(name));
            return maybeFileName.Map(fileName => Path.Combine(Path.GetTempPath(), fileName));
        }

        private static Option<string> ToLocalFileName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return Option<string>.None;
            }
            // Only the last path segment is kept, so a header name such as "sub/setup.msi" becomes
            // "setup.msi" and cannot point outside the temp folder.
            var fileName = Path.GetFileName(name);
            if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == ".." ||
                fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return Option<string>.None;
            }
            return fileName;
        }

        private Option<string> GetFilename(WebClient webClient)
        {
            // Reads the headers of the last response, so it expects a finished request; a
            // malformed header makes the parser throw, and that is not caught here.
            if (webClient.ResponseHeaders["content-disposition"] != null)
            {
                var contentDisposition = new ContentDisposition(webClient.ResponseHeaders["content-disposition"]);
                if (!string.IsNullOrEmpty(contentDisposition.FileName))
                {
                    return contentDisposition.FileName;
                }
            }
            if (webClient.ResponseHeaders["content-type"] != null)
            {
                var contentType = new ContentType(webClient.ResponseHeaders["content-type"]);
                if (!string.IsNullOrEmpty(contentType.Name))
                {
                    return contentType.Name;
                }
            }

            return Option<string>.None;
        }
    }
}

/*
 * Holds an application's title, version and hash code. Parse reads these from strong-name-like
 * strings that end in either PublicKeyToken or HashCode. ToString always writes them back in the
 * HashCode form.
 */
using System;
using System.Text.RegularExpressions;

namespace BRIRETO.Domain.Common.HashTools
{
    public class Certificate
    {
        public Certificate(string appTitle, string version, string hashCode)
        {
            AppTitle = appTitle;
            Version = version;
            this.HashCode = hashCode;
        }

        public string AppTitle { get; }

        public string Version { get; }

        public string HashCode { get; }

        public string AppTitleVersion => AppTitle + " " + Version; 

        public string StrongName => this.ToString();

        public static Certificate Parse(string value)
        {
            // Matches the assembly-name form; the Culture group is captured but never read.
            var pubkeytoken = new Regex(@"^(?<AppName>.*?),\s\bVersion=\b(?<Version>.*?),\s\bCulture=\b(?<Culture>.*?),\s\bPublicKeyToken=(?<HashCode>.*)$");
            // Matches the shorter form with no Culture part and a HashCode label instead of
            // PublicKeyToken.
            var hashcode = new Regex(@"^(?<AppName>.*?),\s\bVersion=\b(?<Version>.*?),\s\bHashCode=(?<HashCode>.*)$");
            var match1 = pubkeytoken.Match(value);
            var match2 = hashcode.Match(value);

            // When both patterns match, the PublicKeyToken match is used.
            var found = match1.Success ? match1 : match2.Success ? match2 : null;

            if (found == null)
            {
                // Unparseable input gives a placeholder certificate with empty version and hash,
                // not an exception.
                return new Certificate("Unknown App", "", "");
            }

            return new Certificate(found.Groups["AppName"].Value, found.Groups["Version"].Value, found.Groups["HashCode"].Value);
        }

        public override string ToString()
        {
            // A parsed PublicKeyToken string comes back in HashCode form with no Culture part.
            return AppTitle + ", Version=" + Version + ", HashCode=" + HashCode;
        }
    }
}

/*
 * Turns Autochartist XML text into typed objects, and classifies a reply by the first element
 * inside the AutochartistAPI root. GetResult deserializes straight into T under that root name. On
 * any failure it retries once after EscapeAmpersand re-encodes text between tags and inside double
 * quotes, and any failure after that ends as null. GetContentType reads up to the root and maps
 * the next element's name to a ResponseContentType value. When that next node has no name, it
 * retries on the escaped text, unless escaping changed nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist {
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
    public abstract class Autochartist<T> : PartialComparableList<T> where T : class, IPartialComparable {
        /// <summary>
        /// A missing file gives null instead of an exception, while errors raised by reading an
        /// existing file are not caught here.
        /// </summary>
        public static T GetResultFromFile(string fileName) {
            if (!File.Exists(fileName))
                return null;
            using (var fileStream = new StreamReader(fileName))
                return GetResult(fileStream.ReadToEnd());
        }

        public static T GetResult(string xmlData) {
            // The root override makes the serializer read T itself, such as one Authentication,
            // from the AutochartistAPI element, whatever XmlRoot T carries.
            var xmlRootAttribute = new XmlRootAttribute {ElementName = "AutochartistAPI", IsNullable = true};
            var xmlSerializer = new XmlSerializer(typeof(T), xmlRootAttribute);
            try {
                using (var stream = new StringReader(xmlData)) {
                    return (T)xmlSerializer.Deserialize(stream);
                }
            }
            catch {
                // Second attempt on re-encoded text, for replies whose raw ampersands or similar
                // characters make the first parse fail; the exceptions from both attempts are
                // swallowed.
                try {
                    using (var stream = new StringReader(Autochartist.EscapeAmpersand(xmlData))) {
                        return (T)xmlSerializer.Deserialize(stream);
                    }
                }
                catch {}
            }
            return null;
        }
    }

    public static class Autochartist
    {
        public const string XmlRoot = "AutochartistAPI";
        /// <summary>
        /// Matches either the text between a '&gt;' and the next '&lt;' (the lazy group may not end
        /// in '&gt;') or a double-quoted run, capturing opening delimiter s, content c and closing
        /// delimiter e.
        /// </summary>
        private const string EscapePattern = "(?<s>>)(?<c>.+?(?<!>))(?<e><)|(?<s>\")(?<c>.+?)(?<e>\")";

        /// <summary>
        /// Unlike GetResultFromFile there is no existence check, so a missing file throws from the
        /// StreamReader constructor.
        /// </summary>
        public static ResponseContentType GetContentTypeFromFile(string fileName) {
            using (var fileStream = new StreamReader(fileName)) {
                return GetContentType(fileStream.ReadToEnd());
            }
        }

        public static ResponseContentType GetContentType(string xmlData) {
            if (string.IsNullOrEmpty(xmlData))
                return ResponseContentType.Unknown;

            var settings = new XmlReaderSettings {IgnoreComments = true, IgnoreWhitespace = true};
            using (TextReader textReader = new StringReader(xmlData))
            using (var xmlReader = XmlReader.Create(textReader, settings)) {
                try {
                    // Scans node by node for the root element; if the root is never seen, or the
                    // reader throws on malformed input, the result is Unknown.
                    while (!xmlReader.EOF) {
                        xmlReader.Read();
                        if (xmlReader.Name == XmlRoot) {
                            xmlReader.Read();
                            if (string.IsNullOrEmpty(xmlReader.Name)) {
                                var escapedData = EscapeAmpersand(xmlData);
                                // The recursive call reruns the scan on the escaped text; the
                                // recursion stops as soon as escaping returns the text unchanged.
                                return escapedData == xmlData ? ResponseContentType.Unknown : GetContentType(escapedData);
                            }
                            try {
                                // Enum.Parse is case-sensitive here, so the child element name
                                // must spell a ResponseContentType member exactly, or the result
                                // is Unknown.
                                return (ResponseContentType)(Enum.Parse(typeof(ResponseContentType), xmlReader.Name));
                            } catch (ArgumentException) {
                                return ResponseContentType.Unknown;
                            }
                        }
                    }
                }
                catch {}
            }
            return ResponseContentType.Unknown;
        }

        public static string EscapeAmpersand(string str) {
            // For "<a>x & y</a>" the match is ">x & y<", and the evaluator returns ">x &amp; y<",
            // so the document can then be parsed.
            return Regex.Replace(str, EscapePattern, m=>MatchEvaluator(m), RegexOptions.Compiled);
        }

        /// <summary>
        /// Rebuilds a match as its delimiters around the decoded-then-encoded content, so an
        /// already escaped "&amp;amp;" stays "&amp;amp;" rather than becoming "&amp;amp;amp;".
        /// </summary>
        private static string MatchEvaluator(Match m) {
            // We need to decode captured string first because regex can match encoded chars containing quotes "
            string encoded = System.Web.HttpUtility.HtmlEncode(System.Web.HttpUtility.HtmlDecode(m.Groups["c"].Value));
            return m.Groups["s"].Value + encoded + m.Groups["e"].Value;
        }
    }
}

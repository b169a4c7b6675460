/*
 * Reads and writes docking layouts stored as XML files, and keeps collections of them that can be
 * looked up by name. LayoutFile loads its Layout anew on every read: it tries the serializer
 * first, falls back to Layout.LoadFromFile, and follows a Workspace attribute to another file.
 * Writing serializes to indented ASCII XML without a declaration and saves through
 * Tools.SafeFileSave. In both collections an empty name means the first entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

using BRIRETO.WinForms.Classes;
using System.Xml.XPath;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.WinForms.Docking {
    public class LayoutException:Exception {
        public LayoutException(string msg) : base(msg) { }
    }

    public class LayoutFileCollection {
        public int Count {
            get { return List.Count; }
        }

        /// <summary>
        /// Example: Find("") on a list of two returns the first entry; Find("x") with no match
        /// returns null.
        /// </summary>
        public LayoutFile Find(string name) {
            if (string.IsNullOrEmpty(name)) {
                if (Count > 0)
                    return List[0];
                return null;
            }
            return List.Find((layout) => layout.Name == name);
        }

        public List<LayoutFile> List = new List<LayoutFile>();
    }

    public class LayoutFile {
        public readonly string Name;
        public string FileName { get; private set; }

        /// <summary>
        /// Name is the file name without its extension; a path ending in Main.xml gives Main.
        /// </summary>
        public LayoutFile(string fileName) {
            FileName = fileName;
            Name = GetLayoutName(fileName);
        }

        public LayoutFile(string fileName, string name) {
            FileName = fileName;
            Name = name;
        }

        public Layout Layout {
            get { return LoadLayoutInternal(); }
            set {
                // A null value or an empty FileName writes nothing. The layout's Name is
                // overwritten with this entry's Name before serializing.
                if (value != null && !string.IsNullOrEmpty(FileName)) {
                    var settings = new XmlWriterSettings() { OmitXmlDeclaration = true, Indent= true, Encoding = Encoding.ASCII };
                    var cache = new StringBuilder();
                    using (XmlWriter xmlWriter = XmlWriter.Create(cache, settings)) {
                        value.Name = Name;
                        Storage.Serializer.Serialize(xmlWriter, value);
                    }
                    Tools.SafeFileSave(FileName, cache.ToString(), true);
                }
            }
        }

        Layout LoadLayoutInternal() {
            if (!string.IsNullOrEmpty(FileName)) {
                string content = File.ReadAllText(FileName);
                using (StringReader reader = new StringReader(content)) {
                    // If the serializer fails, LoadFromFile is used; a layout with no State gets
                    // it parsed from the raw text.
                    Layout layout = TryLoadLayout(reader) ?? Layout.LoadFromFile(FileName);
                    if (layout.State == null)
                        layout.State = Layout.Parse(content);
                    XmlElement elem = layout.State;
                    // try redirect to external workspace
                    if (elem.HasAttribute("Workspace")) {
                        string workspaceFile = elem.Attributes["Workspace"].Value;
                        if (!File.Exists(workspaceFile))
                            throw new FileNotFoundException("External workspace file not found.");
                        FileName = workspaceFile;
                        return LoadLayoutInternal();
                    }
                    // The returned layout takes this entry's name, not the name stored in the
                    // file.
                    layout.Name = Name;
                    return layout;
                }
            }
            return null;
        }

        Layout TryLoadLayout(TextReader reader) {
            try {
                // Only InvalidOperationException is swallowed, giving null; any other error
                // propagates.
                return Storage.Serializer.Deserialize<Layout>(reader);
            }
            catch (InvalidOperationException) {
            }
            return null;
        }

        /// <summary>
        /// Compares only the first element's name with Layout, ignoring case, comments, whitespace
        /// and processing instructions. Errors while reading return false, while errors opening the
        /// file are thrown, and a file with no element returns false.
        /// </summary>
        static public bool IsLayoutFile(string fileName) {
            using (StreamReader sr = new StreamReader(fileName)) {
                XmlReaderSettings settings = new XmlReaderSettings() { IgnoreComments = true, IgnoreWhitespace = true, IgnoreProcessingInstructions = true };
                using (XmlReader reader = XmlReader.Create(sr, settings)) {
                    try {
                        while (reader.Read() && reader.NodeType != XmlNodeType.Element) ;
                        if (reader.NodeType == XmlNodeType.Element)
                            return string.Compare(reader.Name, "Layout", StringComparison.OrdinalIgnoreCase) == 0;
                    }
                    catch {
                        return false;
                    }
                }
            }
            return false;
        }

        internal static string GetLayoutName(string fileName) {
            return Path.GetFileNameWithoutExtension(fileName);
        }
    }

    public class LayoutCollection {
        public int Count {
            get { return List.Count; }
        }

        /// <summary>
        /// Works the same way as LayoutFileCollection.Find, but over Layout objects.
        /// </summary>
        public Layout Find(string name) {
            if (string.IsNullOrEmpty(name)) {
                if (Count > 0)
                    return List[0];
                return null;
            }
            return List.Find((layout) => layout.Name == name);
        }

        /// <summary>
        /// LastUsed and List are the members marked for serialization; LastUsed starts empty.
        /// </summary>
        [XmlSerializable]
        public string LastUsed = String.Empty;

        [XmlSerializable]
        public List<Layout> List = new List<Layout>();
    }
}

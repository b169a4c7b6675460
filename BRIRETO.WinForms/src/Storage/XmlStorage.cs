/*
 * Holds the application's settings as one Storage root element whose children are sections, each
 * an IXmlSerializable registered under its type name, with a TypedStorage section registered
 * first. Saving writes the Version, AppVersion and Language attributes, then every section in
 * registration order, then the raw XML of elements no section claimed at the last load. Loading
 * reads the Version attribute, lets TransformStorage rewrite older data, and hands each child
 * element to the section of the same name. Every registered section gets its AfterStorageLoad call
 * after a load, including sections absent from the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Storage.Transformations;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.WinForms.Storage
{
    public class XmlStorage : IXmlSerializable
    {
        /// <summary>
        /// Written in sortable "s" format as the Version attribute; on load GetVersionTimestamp
        /// reads it back, and the result is passed to TransformStorage.
        /// </summary>
        public readonly DateTime AppVersionTimestamp = new DateTime(2018, 09, 14); // when 3.5.1 and typed were started. BEWARE, always end with one day before the release of the update so you don't keep old code in new version
        public const string LanguageAttribute = "Language";

        private const string VersionAttribute = "Version";
        private const string AppVersionAttribute = "AppVersion";
        private const string RootElement = "Storage";
        private readonly TypedStorage _typedStorage = new TypedStorage();
        private readonly List<IXmlSerializable> _orderedObjects = new List<IXmlSerializable>(); // To save order and know-unknown-sections
        private readonly SortedList<string, IXmlSerializable> _persistObjects = new SortedList<string, IXmlSerializable>(); // to load sections by name
        /// <summary>
        /// Concatenated outer XML of unknown elements, reset at the start of each ReadXml and
        /// written back verbatim on save, so sections this build does not register survive a round
        /// trip.
        /// </summary>
        private string _unsupported = string.Empty;
        /// <summary>
        /// None before any load, and when the file's root has no Version attribute.
        /// </summary>
        public Option<DateTime> LoadedVersionTimestamp { get; private set; } = None;

        public XmlStorage()
        {
            try
            {
                // Registered first, so the typed section is always written first.
                Register(new XmlSerializableWrapper<TypedStorage>(_typedStorage));
            }
            catch
            {
                //Don't want an exception due to something wrong with a user file to break whole app
            }
        }

        public void Register(IXmlSerializable serializable)
        {
            // SortedList.Add throws on a duplicate name, so each section type can be registered
            // once, and two types with the same short name from different namespaces collide.
            _persistObjects.Add(GetName(serializable), serializable);
            _orderedObjects.Add(serializable);
        }

        /// <summary>
        /// A plain class Foo gives Foo, and XmlSerializableWrapper&lt;TypedStorage&gt; gives
        /// TypedStorage; any other generic type throws. ReadXml matches element names against these
        /// keys.
        /// </summary>
        private static string GetName(IXmlSerializable serializable)
        {
            var type = serializable.GetType();
            if (!type.IsGenericType)
            {
                return type.Name;
            }
            // Compares names only, so any one-parameter generic type named XmlSerializableWrapper
            // matches.
            if (type.Name == typeof(XmlSerializableWrapper<>).Name)
            {
                return type.GetGenericArguments()[0].Name;
            }

            throw new NotSupportedException("Generic types are not supported");
        }

        private void LoadTransformedXml(string data)
        {
            LoadedVersionTimestamp = GetVersionTimestamp(data);
            // The timestamp comes from the untransformed text; when TransformStorage returns None,
            // the original text is loaded unchanged.
            LoadXml(TransformStorage.Transform(LoadedVersionTimestamp, data).IfNone(data));
        }

        private Option<DateTime> GetVersionTimestamp(string data)
        {
            using (var reader = CreateXmlReader(data))
            {
                // Only the root element's attributes are examined; None results when the first
                // node is not Storage or it has no Version attribute.
                reader.Read();
                if (reader.Name == RootElement)
                {
                    if (reader.MoveToFirstAttribute())
                    {
                        do
                        {
                            if (reader.Name == VersionAttribute)
                                return reader.Value.ParseDateTime();
                        } while (reader.MoveToNextAttribute());
                    }
                }
                return None;
            }
        }

        private void LoadXml(string data)
        {
            using (var reader = CreateXmlReader(data))
            {
                reader.Read();
                // The first node read must be the Storage element; with anything else first, such
                // as an XML declaration, nothing is loaded. WriteXml never starts a document, so
                // Save writes no declaration.
                if (reader.Name != RootElement)
                    return;
                // Steps past the root start tag so ReadXml begins at the first section.
                reader.Read();
                ReadXml(reader);
            }
        }

        private XmlReader CreateXmlReader(string data)
        {
            // Comments and whitespace are skipped so the element checks see only real nodes.
            return XmlReader.Create(new StringReader(data), new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreWhitespace = true,
            });
        }

        public void Save(TextWriter s)
        {
            using (var xwriter = new XmlTextWriter(s))
            {
                xwriter.Formatting = Formatting.Indented;
                WriteXml(xwriter);
            }
        }

        public void Load(Func<Stream> getXmlStream)
        {
            using (var stream = getXmlStream.Invoke())
            using (var reader = new StreamReader(stream))
                LoadTransformedXml(reader.ReadToEnd());
        }

        public void Load(string filename)
        {
            // No default stream here: a missing file changes nothing, and a broken one throws.
            Load(filename, None, false);
        }

        public void Load(string filename, string alternativeFileName, Option<Func<Stream>> getDefaultXmlStream)
        {
            // The alternative file is used only when the main file is missing and the alternative
            // exists; both branches allow falling back to the default stream.
            if (!File.Exists(filename) && !string.IsNullOrEmpty(alternativeFileName) && File.Exists(alternativeFileName))
                Load(alternativeFileName, getDefaultXmlStream, true);
            else
                Load(filename, getDefaultXmlStream, true);
        }

        private void Load(string filename, Option<Func<Stream>> getDefaultXmlStream, bool orDefault)
        {
            if (File.Exists(filename))
            {
                try
                {
                    LoadTransformedXml(File.ReadAllText(filename));
                }
                catch (Exception ex)
                {
                    // Without a default stream, or when called with orDefault false, the load
                    // error propagates to the caller.
                    if (!orDefault || getDefaultXmlStream.IsNone)
                        throw;
                    // The default is loaded over whatever the failed load had already read. Then
                    // the broken file is moved aside and the user is shown an alert.
                    Load(getDefaultXmlStream.ValueUnsafe());

                    var message = new StringBuilder();
                    message.AppendLine($"An error occurred loading a configuration file: {ex.Message}".Localize());
                    message.AppendLine("The default configuration was loaded.".Localize());
                    message.AppendLine(TryBackup(filename).Match(
                        newFileName => "The corrupted file was saved as".Localize() + " '" + newFileName + "'.", 
                        exception => $"Could not backup the corrupted file: '{exception.Message}'.".Localize()));
                    MessageDialog.Alert((System.Windows.Forms.Form)null, message.ToString());
                }
            }
            else if (orDefault)
            {
                // A missing file is not an error; the default stream is loaded if one was given.
                getDefaultXmlStream.IfSome(x => Load(x));
            }
        }

        private static Either<IOException, string> TryBackup(string filename)
        {
            // Tries name.bak, then name1.bak, name2.bak and so on; for example, settings.xml with
            // settings.xml.bak present is moved to settings.xml1.bak. Only IOException is returned
            // as Left, and other exceptions propagate.
            var newFilename = filename + ".bak";
            try
            {
                var i = 1;
                while (File.Exists(newFilename))
                {
                    newFilename = $"{filename}{i}.bak";
                    i++;
                }
                File.Move(filename, newFilename);
                return newFilename;
            }
            catch(IOException e)
            {
                return e;
            }
        }

        public void Save(string fileName)
        {
            // The whole document is built in memory first, so a serialization error happens before
            // the directory or file is touched.
            using (var writer = new StringWriter())
            {
                Save(writer);
                BRIRETO.Domain.Common.Tools.CreateDirectoryIfNecessary(Path.GetDirectoryName(fileName));
                BRIRETO.WinForms.Classes.Tools.SafeFileSave(fileName, writer.ToString());
            }
        }

        //Typed Storage
        public T Get<T>() where T : new()
        {
            // This name-less overload passes a null name to TypedStorage.
            return _typedStorage.Get<T>(null);
        }

        public void Set<T>(string name, T val)
        {
            _typedStorage.Set(name, val);
        }

        public void Set<T>(string name, T val, DateTime expirationTag)
        {
            _typedStorage.Set(name, val, expirationTag);
        }

        public T Get<T>(string name) where T : new()
        {
            return _typedStorage.Get<T>(name);
        }

        public T Get<T>(string name, DateTime expirationTag)
            where T : new()
        {
            return _typedStorage.Get<T>(name, expirationTag);
        }

        public IEnumerable<T> GetAll<T>() where T : new()
        {
            return _typedStorage.GetAll<T>();
        }

        //Custom Serialization
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var loadedObjects = new List<object>(); // to not call twice some AfterLoad
            try
            {
                _unsupported = string.Empty;
                // Each section's ReadXml must advance past its element, as ReadOuterXml does for
                // unknown ones, or this loop makes no progress.
                while (!reader.EOF)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        var name = reader.Name;
                        if (_persistObjects.TryGetValue(name, out var serializable))
                        {
                            serializable.ReadXml(reader);
                            // Each section gets AfterStorageLoad right after its own read, before
                            // later sections are read.
                            CallAfterLoad(serializable);
                            loadedObjects.Add(serializable);
                        }
                        else
                        {
                            _unsupported += reader.ReadOuterXml();
                        }
                    }
                    else
                        reader.Read();
                }
            }
            finally
            {
                // Runs even when a section throws, so sections absent from the file or never
                // reached still get their hook. loadedObjects prevents a second call for sections
                // already handled.
                foreach (var serializable in _persistObjects.Values)
                {
                    if (loadedObjects.IndexOf(serializable) == -1)
                        CallAfterLoad(serializable);
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, null);
        }

        public void WriteXml(XmlWriter writer, CultureInfo culture)
        {
            // The end element is written in finally, so the root is closed even when a section
            // throws.
            writer.WriteStartElement(RootElement);
            try
            {
                writer.WriteAttributeString(VersionAttribute, AppVersionTimestamp.ToString("s"));
                writer.WriteAttributeString(AppVersionAttribute, Assembly.GetEntryAssembly().GetName().Version.ToString());
                // A null culture means the currently selected one.
                writer.WriteAttributeString(LanguageAttribute, (culture ?? CultureManager.SelectedCulture).Name);
                foreach (var obj in _orderedObjects)
                    obj.WriteXml(writer);
                // Unknown sections go after all registered ones, so their original position in the
                // file is not kept.
                if (!string.IsNullOrEmpty(_unsupported))
                    writer.WriteRaw(_unsupported);
            }
            finally
            {
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Objects without the hook are ignored; for a wrapper the call reaches its wrapped
        /// instance.
        /// </summary>
        internal static void CallAfterLoad(object instance)
        {
            (instance as IAfterStorageLoad)?.AfterStorageLoad();
        }
    }
}

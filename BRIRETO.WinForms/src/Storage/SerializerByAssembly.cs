/*
 * Caches one XmlSerializer per assembly-qualified type name and prefers precompiled serializers.
 * The first request for a type generates a serializer DLL covering every eligible type of its
 * assembly, in an XSI folder under the app's local data folder. The DLL is then loaded and the
 * type's serializer is read from its generated contract. When generation is refused or any loading
 * step fails, a runtime XmlSerializer with the same overrides is built instead. Once per process,
 * before the first load, the whole folder is cleared if the entry assembly is newer than its own
 * serializer DLL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.Classes;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.WinForms.Storage
{
    internal static class SerializerByAssembly
    {
        private static readonly IDictionary<string, XmlSerializer> Serializers = new SortedList<string, XmlSerializer>();
        private const string BaseFolderName = "XSI";
        /// <summary>
        /// Generated contract per DLL path, so each DLL is loaded and instantiated once and then
        /// reused for all of its types.
        /// </summary>
        private static readonly IDictionary<string, XmlSerializerImplementation> Xsi = new Dictionary<string, XmlSerializerImplementation>();
        private static bool _isCheckedForOutdated;

        public static void Delete(Type type)
        {
            // Only the in-memory entry is removed; a generated DLL on disk stays and is used again
            // by the next Get.
            if (type.AssemblyQualifiedName != null)
                Serializers.Remove(type.AssemblyQualifiedName);
        }

        public static Option<XmlSerializer> Get(Type type)
        {
            var key = type.AssemblyQualifiedName;
            // Types without an assembly-qualified name, such as generic parameters, get no
            // serializer.
            if (key == null)
                return None;

            var result = Serializers.Lookup(key);
            if (result.IsSome)
                return result;

            var loaded = Load(type)
                .IfNone(() => new XmlSerializer(type, SerializeOverrides.ObtainOverriders(type)));
            // The lookup just missed, so the key is new and Add does not throw.
            Serializers.Add(key, loaded);
            return loaded;
        }

        private static string AssemblyName(Assembly assembly)
        {
            var name = BaseFolderName + "." + assembly.GetName().Name;
            var version = assembly.GetName().Version.ToString();
            if (name.Length + version.Length > 150)
                name = name.Substring(0, 150 - version.Length);
            return name + "." + version + ".dll";
        }

        private static string GetXsiPath()
        {
            return Path.Combine(FolderInfo.AppLocalDataFolder, BaseFolderName);
        }

        private static string GetXsiAssemblyPath(string part)
        {
            return Path.Combine(GetXsiPath(), part);
        }

        private static Option<XmlSerializer> Load(Type type)
        {
            // Runs first so stale DLLs are deleted before the existence check below.
            CheckIfOutdated();

            try
            {
                var assemblyPath = GetXsiAssemblyPath(AssemblyName(type.Assembly));
                // A missing DLL is generated on demand; if CreateAssembly refuses or fails, None
                // makes the caller build a runtime serializer.
                if (!File.Exists(assemblyPath) && !CreateAssembly(type))
                    return None;

                return Xsi
                    .Lookup(assemblyPath)
                    .IfNone(() =>
                    {
                        // This contract class name is the one XmlSerializer.GenerateSerializer
                        // gives the assembly it produces.
                        var xsi = Assembly
                            .LoadFrom(assemblyPath)
                            .GetType("Microsoft.Xml.Serialization.GeneratedAssembly.XmlSerializerContract");
                        var xsiItem = Activator.CreateInstance(xsi) as XmlSerializerImplementation;
                        Xsi[assemblyPath] = Activator.CreateInstance(xsi) as XmlSerializerImplementation;
                        return xsiItem;
                    })
                    .TypedSerializers[type.FullName + "::"] as XmlSerializer;

            }
            catch (Exception)
            {
                // Something bad happened when loading. Try generating a dynamic assembly.
                return None;
            }
        }

        [DebuggerHidden]
        private static void CheckIfOutdated()
        {
            // The flag is set before any work, so the check runs at most once per process, even
            // when it fails.
            if (_isCheckedForOutdated)
                return;
            _isCheckedForOutdated = true;
            try
            {
                var secPath = GetXsiPath();
                if (Directory.Exists(secPath))
                {
                    var asm = Assembly.GetEntryAssembly();
                    if (asm != null)
                    {
                        var asmPath = GetXsiAssemblyPath(AssemblyName(asm));
                        // The entry assembly's own serializer DLL serves as the marker. If it is
                        // missing, or the entry assembly file was created later than it, every
                        // generated DLL is deleted, since any of them may be stale.
                        if (!File.Exists(asmPath) || (File.GetCreationTimeUtc(asm.Location) > File.GetCreationTimeUtc(asmPath)))
                        {
                            Directory.Delete(secPath, true);
                            Directory.CreateDirectory(secPath);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Don't bother
            }
        }

        private static bool IsAssemblySigned(Assembly assembly)
        {
            // True only for an assembly whose public key matches, byte for byte, that of the
            // assembly running this code; an unsigned assembly has an empty key and fails at once.
            var pk = assembly.GetName().GetPublicKey();
            if (pk.Length == 0)
                return false;
            var mypk = Assembly.GetExecutingAssembly().GetName().GetPublicKey();
            if (mypk == null || mypk.Length != pk.Length)
                return false;
            for (int i = 0; i < pk.Length; ++i)
            {
                if (pk[i] != mypk[i])
                    return false;
            }

            return true;
        }

        [DebuggerStepThrough]
        private static bool CreateAssembly(Type type)
        {
            // For security reasons, don't allow loading assemblies from different paths than the current assembly unless it's strong named
            // We don't have to worry about the entry assembly being updated as we're already checking if we need to update
            // and delete the premade serializers if the binary was updated

            if (IsPseudoDynamic(type)) return false;

            // Assemblies with no file location, and processes without an entry assembly, get no
            // DLL.
            if (string.IsNullOrEmpty(type.Assembly.Location))
                return false;
            var asm = Assembly.GetEntryAssembly();
            if (asm == null)
                return false;
            // An assembly outside the entry assembly's folder is used only when it carries the
            // same public key as this assembly.
            if (!string.Equals(Path.GetDirectoryName(type.Assembly.Location), Path.GetDirectoryName(asm.Location), StringComparison.CurrentCultureIgnoreCase))
            {
                if (!IsAssemblySigned(type.Assembly))
                    return false;
            }
            var types = new List<Type>();
            var maps = new List<XmlMapping>();
            // The DLL covers the whole assembly of the requested type, so later requests for other
            // types from it find the file and the cached contract.
            var destination = GetXsiAssemblyPath(AssemblyName(type.Assembly));
            var parameters = new System.CodeDom.Compiler.CompilerParameters
            {
                GenerateInMemory = false,
                OutputAssembly = destination,
                IncludeDebugInformation = false,
                TempFiles = new System.CodeDom.Compiler.TempFileCollection(),
            };

            foreach (var t in type.Assembly.GetTypes())
            {
                if (!t.IsClass && !t.IsValueType)
                    continue;
                // Only public, concrete classes and structs qualify, excluding open generic
                // definitions and delegates.
                if (!t.IsVisible || t.IsAbstract || t.IsGenericTypeDefinition || t.IsInterface || t.IsSubclassOf(typeof(Delegate)))
                    continue;
                //  Must have public constructor without arguments to use dynamically
                var constructor = t.GetConstructor(Type.EmptyTypes);
                if (constructor == null || !constructor.IsPublic)
                    continue;

                try
                {
                    // Mapping with the same overrides as the runtime path keeps generated and
                    // runtime serializers producing the same XML.
                    var ri = new XmlReflectionImporter(SerializeOverrides.ObtainOverriders(t));
                    var map = ri.ImportTypeMapping(t);
                    maps.Add(map);
                    types.Add(t);
                }
                catch (Exception)
                {
                    // Don't bother with those that are forbidden
                    // Occurs, for example, with TimeSpan
                }
            }

            try
            {
                // The folder may never have existed; any failure here, including compilation
                // errors, returns false and leaves the runtime fallback.
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                XmlSerializer.GenerateSerializer(types.ToArray(), maps.ToArray(), parameters);
                return true;
            }
            catch (Exception)
            {
                // Just don't bother
                return false;
            }
        }

        private static bool IsPseudoDynamic(Type type)
        {
            // Matches by attribute class name only, so an attribute named PseudoDynamicAttribute
            // from any namespace opts its type out of generation.
            return type.GetCustomAttributes().Any(a => a.GetType().Name == "PseudoDynamicAttribute");
        }
    }
}

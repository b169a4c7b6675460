/*
 * Extends the C# compiler to build the given source together with every .ntcs script in the
 * library folder. Before each compile it rewrites a shared temp file with partial class stubs. It
 * then replaces each script in the file list with a temp copy whose NinjaTrader using directives
 * point at this assembly's API namespaces, and adds the stub file last. After the compile,
 * FilterErrors maps error locations back to the scripts and deletes the copies, so _scriptCopies
 * lasts for one compile only.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BRIRETO.Clients.Charts.Custom.Paths;

namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    internal class NinjaTraderCompiler : CSharpCompiler
    {
        private readonly IGetFilesWithExtension _getFilesWithExtension;
        private readonly IGetLibraryPath _getLibraryPath;

        public NinjaTraderCompiler(
            IGetFilesWithExtension getFilesWithExtension,
            IGetLibraryPath getLibraryPath)
        {
            _getFilesWithExtension = getFilesWithExtension;
            _getLibraryPath = getLibraryPath;
            // One temp file per instance: it is created here, rewritten on every compile and
            // deleted by the finalizer.
            CommonFileName = Path.GetTempFileName();
        }

        /// <summary>
        /// Deletion failures are swallowed, since an exception escaping a finalizer would terminate
        /// the process.
        /// </summary>
        ~NinjaTraderCompiler()
        {
            try
            {
                if (File.Exists(CommonFileName)) File.Delete(CommonFileName);
            }
            catch
            {
            }
        }

        protected string CommonFileName { get; set; }

        public override IEnumerable<string> GetReferencedAssemblyPaths(string fileName)
        {
            foreach (var assemblyPath in base.GetReferencedAssemblyPaths(fileName))
                yield return assemblyPath;
            // The stub file written by FilloutPartialClasses uses XmlType, which lives in this
            // assembly.
            yield return typeof(System.Xml.Serialization.XmlIgnoreAttribute).Assembly.Location;
        }

        /// <summary>The copies compiled in place of the scripts, with the scripts they stand for.</summary>
        private readonly Dictionary<string, string> _scriptCopies = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Files are listed in this order: the source, every library script, copies substituted for
        /// the .ntcs entries, and the stub file last. If the source is itself a library script, it
        /// appears twice; both entries map to the same copy, and Distinct in CompileAssembly keeps
        /// one.
        /// </summary>
        protected override void CollectCompilationFiles(string fileName)
        {
            base.CollectCompilationFiles(fileName);
            foreach (var ntFile in GetNinjaTraderFiles())
                FileNames.Add(ntFile);
            FilloutPartialClasses();
            // Copies also end in .ntcs, but each index is visited once, so no copy is copied
            // again; the stub file is added afterwards and is never rewritten.
            for (var i = 0; i < FileNames.Count; i++)
                if (FileNames[i].EndsWith(".ntcs", StringComparison.OrdinalIgnoreCase))
                    FileNames[i] = CopyWithApiNamespaces(FileNames[i]);
            FileNames.Add(CommonFileName);
        }

        /// <summary>
        /// Scripts name the API by its NinjaTrader namespaces (using NinjaTrader.Data; ...), which stand here under
        /// this assembly's namespace: a copy of the script, line for line, names them so. The namespaces the scripts
        /// declare themselves (Indicator, Strategy, MarketAnalyzer) stay and get the API's beside them.
        /// </summary>
        private string CopyWithApiNamespaces(string script)
        {
            // A script already copied in this compile reuses its copy, which keeps duplicate
            // entries identical.
            if (_scriptCopies.ContainsValue(script))
                return _scriptCopies.First(pair => string.Equals(pair.Value, script, StringComparison.OrdinalIgnoreCase)).Key;
            // Example with ApiNamespace A.B: "using NinjaTrader.Data;" becomes "using A.B.Data;",
            // while "using NinjaTrader.Indicator;" becomes "using NinjaTrader.Indicator; using
            // A.B.Indicator;". Only exact matches of the three script namespaces are kept, so
            // "using NinjaTrader.Indicator.Extra;" is only replaced.
            var text = Regex.Replace(File.ReadAllText(script), @"\busing\s+NinjaTrader\.([\w.]+)\s*;", match =>
            {
                var api = "using " + ApiNamespace + "." + match.Groups[1].Value + ";";
                return ScriptNamespaces.Contains(match.Groups[1].Value) ? match.Value + " " + api : api;
            });
            // A new GUID name keeps scripts with the same name from different folders from
            // overwriting each other's copies.
            var copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ntcs");
            File.WriteAllText(copy, text);
            _scriptCopies[copy] = script;
            return copy;
        }

        private static readonly string[] ScriptNamespaces = { "Indicator", "Strategy", "MarketAnalyzer" };

        /// <summary>
        /// The namespace of IndicatorBase with its last segment cut off: for A.B.Indicator this
        /// gives A.B. Substring throws if that namespace has no dot.
        /// </summary>
        private static string ApiNamespace
        {
            get
            {
                var indicators = typeof(NinjaTrader.Indicator.IndicatorBase).Namespace;
                return indicators.Substring(0, indicators.LastIndexOf('.'));
            }
        }

        /// <summary>Errors name the scripts, not their copies, which are deleted.</summary>
        protected override IEnumerable<CompilerError> FilterErrors(CompilerResults compilerResults)
        {
            // Entries are changed in place, so the .errors report that ProcessErrors writes
            // afterwards names the scripts too. Clearing the map lets CopyWithApiNamespaces start
            // fresh on the next compile.
            var errors = base.FilterErrors(compilerResults).ToList();
            foreach (var error in errors)
                if (error.FileName != null && _scriptCopies.TryGetValue(error.FileName, out var script))
                    error.FileName = script;
            foreach (var copy in _scriptCopies.Keys)
                File.Delete(copy);
            _scriptCopies.Clear();
            return errors;
        }

        /// <summary>
        /// The library folder is read on each call, so the list reflects the current setting.
        /// </summary>
        public string[] GetNinjaTraderFiles()
        {
            return _getFilesWithExtension.Get(_getLibraryPath.Get(), ".ntcs");
        }

        /// <summary>
        /// Overwrites the stub file with fixed source: a partial NinjaTrader.Indicator.Indicator
        /// deriving from IndicatorBase, found through ApiNamespace.Indicator, and partial Column
        /// and Strategy classes that each hold one Indicator instance. Because they are partial,
        /// they merge with any script that declares the same classes.
        /// </summary>
        protected void FilloutPartialClasses()
        {
            File.WriteAllText(CommonFileName, @"
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml.Serialization;
using " + ApiNamespace + @".Indicator;

namespace NinjaTrader.Indicator
{
    [XmlType(TypeName = ""NTIndicator"")] //avoid conflict with TORLAFEN.Charts.Indicator
    public partial class Indicator : IndicatorBase
    {
    }
}

namespace NinjaTrader.MarketAnalyzer
{
    public partial class Column
    {
        private readonly Indicator.Indicator _indicator = new Indicator.Indicator();
    }
}

namespace NinjaTrader.Strategy
{
    public partial class Strategy
    {
        private readonly Indicator.Indicator _indicator = new Indicator.Indicator();
    }
}
");
        }
    }
}

/*
 * Compiles C# source files into a DLL with the CodeDom C# provider and reports the compiler's
 * errors and warnings. Each public Compile overload ends in the three-argument one. That overload
 * resets the shared CompilerParameters and FileNames, gathers references and files through virtual
 * hooks that subclasses override, compiles, and then writes or deletes an .errors report beside
 * the source. The Package overload adds a license attribute to the build and stores the result
 * encrypted. ResolveAssemblyDependencies loads a built DLL from its bytes, deletes the file and
 * lists the assemblies it references, with dependencies placed before the assemblies that need
 * them.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.IO;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.WinForms.Classes;
using Microsoft.CSharp;

namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    internal class CSharpCompiler
    {
        protected const string BinaryExtension = "dll";
        private readonly CodeDomProvider _codeProvider;
        private const string ErrorFileExtension = ".errors";
        /// <summary>
        /// Source paths for the next compile: ResetCompiler clears them and CollectCompilationFiles
        /// fills them, so an instance holds the state of one compile at a time.
        /// </summary>
        protected List<string> FileNames { get; } = new List<string>();

        public CSharpCompiler()
        {
            _codeProvider = new CSharpCodeProvider();
            CompilerParameters = new CompilerParameters();
        }

        /// <summary>
        /// In the code shown here, this is raised through OnError only when
        /// ResolveAssemblyDependencies cannot delete the assembly file.
        /// </summary>
        public event EventHandler<EventArgs<CompilerError>> Error;

        protected CompilerParameters CompilerParameters { get; }

        /// <summary>
        /// Compiles the specified file *.cs or *.ntcs.
        /// </summary>
        public IEnumerable<CompilerError> Compile(string fileName, string binFileName)
        {
            // CompileAssembly drops an empty assembly-info name, so the build contains only the
            // collected files.
            return Compile(fileName, binFileName, string.Empty);
        }

        public IEnumerable<CompilerError> Compile(string fileName, string binFileName, Package package)
        {
            if (package == null) return Compile(fileName, binFileName, string.Empty);
            // The attribute file and the plain DLL both go to temp files; only the encrypted copy
            // reaches binFileName.
            var tempAssemblyInfoFileName = Path.GetTempFileName();
            var unencryptedBinFileName = Path.GetTempFileName();
            // Writes a single assembly-level CILicenseAttribute carrying the package's DeveloperID
            // and Name, which is compiled alongside the source so the values end up in the built
            // assembly.
            File.WriteAllText(tempAssemblyInfoFileName, $@"[assembly: {typeof(CILicenseAttribute).FullName}(""{
                package.DeveloperID
            }"", ""{
                package.Name
            }"")]");
            var compilerErrors = Compile(fileName, unencryptedBinFileName, tempAssemblyInfoFileName);
            // Encrypt returns without writing when compilation produced no DLL, so a failed build
            // leaves binFileName as it was while its errors are still returned.
            Encrypt(unencryptedBinFileName, binFileName);
            if (File.Exists(tempAssemblyInfoFileName)) File.Delete(tempAssemblyInfoFileName);
            if (File.Exists(unencryptedBinFileName)) File.Delete(unencryptedBinFileName);
            return compilerErrors;
        }

        public IEnumerable<CompilerError> Compile(string fileName, string binFileName, string assemblyInfoFileName)
        {
            try
            {
                // Clears references, options and file names left by the previous compile; without
                // this they would pile up across calls.
                ResetCompiler();
                // Distinct keeps a location that several sources yield from being referenced
                // twice.
                CompilerParameters.ReferencedAssemblies.AddRange(GetReferencedAssemblyPaths(fileName).Distinct().ToArray());
                CollectCompilationFiles(fileName);
                // Added after the hook, so every subclass's file list includes it; an empty name
                // is filtered out in CompileAssembly.
                FileNames.Add(assemblyInfoFileName);
                CompilerParameters.OutputAssembly = binFileName;
                // The output directory must exist before the provider writes the DLL there.
                DirectoryFuncs.EnsureFileDirectoryExists(CompilerParameters.OutputAssembly);
                var compilerResults = CompileAssembly();
                return ProcessErrors(fileName, compilerResults);
            }
            catch (Exception e)
            {
                return new[] { new CompilerError(fileName, 0, 0, null, e.Message) };
            }
        }

        protected IEnumerable<string> ReferencedAssemblies()
        {
            return GetReferencedAssemblyPaths(string.Empty);
        }

        /// <summary>
        /// Yielded lazily: the assemblies holding Uri, Color, LINQ and WinForms, the one holding
        /// ResultArray, the calling assembly, then each location AssemblyReferences.Of returns for
        /// the ResultArray assembly. fileName is not used here, and overrides may append more
        /// entries.
        /// </summary>
        public virtual IEnumerable<string> GetReferencedAssemblyPaths(string fileName)
        {
            yield return typeof(Uri).Assembly.Location;
            yield return typeof(System.Drawing.Color).Assembly.Location;
            yield return typeof(Enumerable).Assembly.Location;
            yield return typeof(System.Windows.Forms.Control).Assembly.Location;
            yield return typeof(ResultArray).Assembly.Location;
            yield return Assembly.GetCallingAssembly().Location;
            foreach (var location in AssemblyReferences.Of(typeof(ResultArray).Assembly))
                yield return location;
        }

        /// <summary>
        /// Returns null for a null or empty path. The DLL is read into memory and loaded from its
        /// bytes so the file can be deleted at once. A delete refused for access rights is logged
        /// and raised as Error, while other failures propagate. The loaded assembly becomes element
        /// 0, and ResolveDependencies then appends its reference graph in post-order.
        /// </summary>
        public List<Assembly> ResolveAssemblyDependencies(string assemblyPath)
        {
            if (string.IsNullOrEmpty(assemblyPath))
            {
                return null;
            }
            List<Assembly> assemblyList = new List<Assembly>();
            try
            {
                using (var fileStream = new FileStream(assemblyPath, FileMode.Open, FileAccess.Read))
                {
                    var rawAssemblyBytes = new byte[fileStream.Length];
                    fileStream.Read(rawAssemblyBytes, 0, rawAssemblyBytes.Length);
                    assemblyList.Add(Assembly.Load(rawAssemblyBytes));
                }
            }
            finally
            {
                try
                {
                    File.Delete(assemblyPath);
                }
                catch (UnauthorizedAccessException e)
                {
                    Log.WriteLine(Severity.Error, e.Message);
                    OnError(new EventArgs<CompilerError>(new CompilerError(assemblyPath, 0, 0, null, e.Message)));
                }
            }
            ResolveDependencies(assemblyList[0], new Dictionary<Assembly, object>(), new Dictionary<Assembly, object>(),
              assemblyList, GetReferencedAssemblyPaths);
            return assemblyList;
        }

        /// <summary>
        /// Does nothing if the compiler wrote no output. Otherwise reads the plain DLL whole and
        /// writes Encryptor's output to outputFileName, creating its directory first;
        /// FileMode.Create overwrites an earlier build.
        /// </summary>
        private void Encrypt(string inputFileName, string outputFileName)
        {
            if (!File.Exists(inputFileName)) return;
            var rawAssemblyBytes = File.ReadAllBytes(inputFileName);
            var directory = Path.GetDirectoryName(outputFileName);
            if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
            using (var outputStream = new FileStream(outputFileName, FileMode.Create, FileAccess.Write))
            {
                global::BRIRETO.Clients.Charts.Custom.Utils.Encryptor.Encrypt(outputStream, rawAssemblyBytes);
            }
        }

        /// <summary>
        /// Virtual so subclasses can reset their own state as well. With these defaults, warnings
        /// do not fail the build and the output goes to disk rather than memory.
        /// </summary>
        protected virtual void ResetCompiler()
        {
            CompilerParameters.TreatWarningsAsErrors = false;
            CompilerParameters.CompilerOptions = string.Empty;
            CompilerParameters.GenerateInMemory = false;
            CompilerParameters.ReferencedAssemblies.Clear();
            CompilerParameters.OutputAssembly = string.Empty;
            FileNames.Clear();
        }

        protected virtual void CollectCompilationFiles(string fileName)
        {
            FileNames.Add(fileName);
        }

        /// <summary>
        /// Drops null or empty names, such as the empty assembly-info name, and drops duplicates,
        /// such as a source a subclass also found in a library folder, before handing the list to
        /// the provider.
        /// </summary>
        protected CompilerResults CompileAssembly()
        {
            var files = FileNames.Where(fileName => !string.IsNullOrEmpty(fileName)).Distinct().ToArray();
            return _codeProvider.CompileAssemblyFromFile(CompilerParameters, files);
        }

        /// <summary>
        /// Example: for C:\Lib\MyInd.cs the report goes to C:\Lib\MyInd.errors, one line per entry
        /// such as "12,5. Error CS0103: text". Warnings are written too, because FilterErrors
        /// returns both kinds; when there are none, a report left by an earlier build is deleted.
        /// </summary>
        protected IEnumerable<CompilerError> ProcessErrors(string originalFileName, CompilerResults compilerResults)
        {
            var errors = FilterErrors(compilerResults).ToArray();
            var errorsFileName = Path.ChangeExtension(originalFileName, ErrorFileExtension);
            if (errors.Any())
            {
                using (var streamWriter = new StreamWriter(errorsFileName))
                {
                    foreach (var error in errors)
                        streamWriter.WriteLine("{0},{1}. {2} {3}: {4}",
                                               error.Line, error.Column,
                                               error.IsWarning ? "Warning" : "Error",
                                               error.ErrorNumber, error.ErrorText);
                }
            }
            else if (File.Exists(errorsFileName))
            {
                File.Delete(errorsFileName);
            }
            return errors;
        }

        /// <summary>
        /// Hook for subclasses to adjust entries; the base returns every error and warning
        /// unchanged.
        /// </summary>
        protected virtual IEnumerable<CompilerError> FilterErrors(CompilerResults compilerResults)
        {
            return compilerResults.Errors.Cast<CompilerError>();
        }

        #region Inner API
        /// <summary>
        /// Depth-first topological sort, with both dictionaries used as sets. A node stays in
        /// unresolved while its children are visited and joins orderList only after all of them, so
        /// each dependency precedes what needs it. A child that is already resolved, or is still
        /// unresolved because it lies on the current path (a cycle), is skipped, which ends the
        /// recursion.
        /// </summary>
        private void ResolveDependencies<T>(T node, Dictionary<T, object> resolved,
          Dictionary<T, object> unresolved, List<T> orderList, Func<T, IEnumerable<T>> getChildNodes)
        {
            unresolved.Add(node, null);
            foreach (var childNode in getChildNodes(node))
            {
                if (!resolved.ContainsKey(childNode) && !unresolved.ContainsKey(childNode))
                    ResolveDependencies(childNode, resolved, unresolved, orderList, getChildNodes);
            }
            resolved.Add(node, null);
            orderList.Add(node);
            unresolved.Remove(node);
        }

        /// <summary>
        /// Child function for ResolveDependencies: loads each referenced assembly by name;
        /// Assembly.Load throws when a reference cannot be found, which ends the resolution.
        /// </summary>
        private IEnumerable<Assembly> GetReferencedAssemblyPaths(Assembly assembly)
        {
            if (assembly == null)
                yield break;
            foreach (var referencedAssembly in assembly.GetReferencedAssemblies())
                yield return Assembly.Load(referencedAssembly);
        }


        protected virtual void OnError(EventArgs<CompilerError> e)
        {
            Error?.Invoke(this, e);
        }
        #endregion
    }
}

/*
 * Sets up the editor for indicator and strategy scripts in the trading language. A strategy flag
 * is first set by the constructor and then set again whenever a non-empty filename is assigned; it
 * picks the file extension, the dialog filter, the source kind used for builds and the import
 * targets. Build creates a reference for the current file and passes it to the async assembly
 * builder with a forced rebuild. When that finishes, it queues forced rebuilds of the dependent
 * modules and then reports the result to the caller. Import translates the script together with
 * the library scripts, writes the output and opens it in a C# editor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.IDE.Parser;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.SimpleInjector;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
    internal class TSIde : IIde
    {
        private readonly IBuildTimeSeriesAssemblyAsync _buildTimeSeriesAssemblyAsync;
        private readonly ITransientFactory<CSharpIde> _cSharpIdeFactory;
        private readonly ICreateCiRef _createCiRef;
        private readonly IGetDependentCiRefs _getDependentCiRefs;
        private readonly IGetCiImportPath _getCiImportPath;
        private readonly IGetElLibraryPaths _getElLibraryPaths;
        /// <summary>
        /// Not readonly, because the Filename setter overwrites it. Every property below that
        /// depends on the mode reads it at call time.
        /// </summary>
        private bool _isStrategyEnvironment;
        private string _filename = string.Empty;

        #region ctor

        internal TSIde(
            bool isStrategyEnvironment,
            IBuildTimeSeriesAssemblyAsync buildTimeSeriesAssemblyAsync, 
            ITransientFactory<CSharpIde> cSharpIdeFactory,
            ICreateCiRef createCiRef, IGetDependentCiRefs getDependentCiRefs, 
            IGetCiImportPath getCiImportPath, IGetElLibraryPaths getElLibraryPaths)
        {
            _isStrategyEnvironment = isStrategyEnvironment;
            _buildTimeSeriesAssemblyAsync = buildTimeSeriesAssemblyAsync;
            _cSharpIdeFactory = cSharpIdeFactory;
            _createCiRef = createCiRef;
            _getDependentCiRefs = getDependentCiRefs;
            _getCiImportPath = getCiImportPath;
            _getElLibraryPaths = getElLibraryPaths;
        }

        #endregion ctor

        #region properties

        /// <summary>
        /// Drops the leading dot, so strategy mode yields "elts" and indicator mode yields "el".
        /// </summary>
        public string Extension => (_isStrategyEnvironment ? ELExtStrategy : ELExt).Substring(1);
        public string ELExt => ".el";
        public string ELExtStrategy => ".elts";
        /// <summary>
        /// The localized text gets "|*.elts" or "|*.el" as its argument, which puts the filter
        /// pattern after the description.
        /// </summary>
        public string FileFilter => _isStrategyEnvironment
            ? Resources.Localize("EasyLanguage (R) Strategy Files{0}", $"|*{ELExtStrategy}")
            : Resources.Localize("EasyLanguage (R) Indicator Files{0}", $"|*{ELExt}");

        public string DefaultFolder => _getCiImportPath.Get();

        public string NewFile() => string.Empty;

        public string Filename
        {
            get => _filename;
            set
            {
                _filename = value;
                // An empty or null name leaves the mode unchanged. Otherwise the suffix decides:
                // "a.elts" gives strategy mode and "a.el" gives indicator mode. EndsWith is
                // case-sensitive here, so "A.ELTS" gives indicator mode.
                if (!string.IsNullOrEmpty(_filename)) _isStrategyEnvironment = Filename.EndsWith(ELExtStrategy);
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// The completed callback runs whether or not errors holds a value, so dependents are
        /// rebuilt even after a failed compile. Their rebuilds are queued before afterBuild is
        /// called. Exceptions skip the dependents entirely.
        /// </summary>
        public void Build(Action<Option<CICompileError>> afterBuild, Action<Exception> afterException) =>
            BuildAsync(_createCiRef.Create(Filename, _isStrategyEnvironment
                        ? SourceKind.ELImportStrategy
                        : SourceKind.ELImport),
                    forceRebuild: true,
                    completed: (ciRef, errors) =>
                    {
                        BuildDependentAssemblies(ciRef.BinFilePath);
                        afterBuild(errors);
                    },
                    failed: (_, exception) => { afterException(exception); }
                );

        /// <summary>
        /// Only adds colorers; marks is left untouched. Disposing the reader also closes the stream
        /// passed in.
        /// </summary>
        public void PreCompile(Stream stream, List<Mark> marks, List<Colorer> colorers)
        {
            var source = string.Empty;
            using (var reader = new StreamReader(stream)) source = reader.ReadToEnd();

            colorers.AddRange(ELCompiler.GetColorers(source));
        }

        /// <summary>
        /// Strategies can only be translated to C#. Indicators offer both targets.
        /// </summary>
        public ImportingOptions Importing => _isStrategyEnvironment
    ? ImportingOptions.ToCSharp
    : ImportingOptions.ToRapid | ImportingOptions.ToCSharp;

        public void Import(TextReader reader, string filename)
        {
            // The current script is moved to the front of the library list, and removing it first
            // keeps it from appearing twice.
            var files = _getElLibraryPaths.Get().ToList();
            files.Remove(Filename);
            files.Insert(0, Filename);
            var compiler = ELCompiler.CreateFromFiles(ELUtilities.SandboxNamespace, files.ToArray());
            compiler.Cleanup(Filename);
            // The extension of the target file, for example ".cs", chooses the output language.
            var output = compiler.Translate(Path.GetExtension(filename));
            try
            {
                // If writing fails, the user is alerted, but the editor below is still opened on
                // the target path.
                File.WriteAllText(filename, output);
            }
            catch (Exception ex)
            {
                MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Cannot save translated file: {0}", ex.Message);
            }
            CodeEditorPanel.EditFile(filename, _cSharpIdeFactory.Create());
        }

        /// <summary>
        /// Ignores both arguments and always opens the same help page.
        /// </summary>
        public void ContextHelp(System.Windows.Forms.Control control, Ident ident) => 
            Tools.OpenLink("https://developer.tradestation.com/easylanguage");

        /// <summary>
        /// Only dependents of these four kinds are rebuilt. No callbacks are passed, so their
        /// results and failures are not reported here, and this class triggers no further rebuilds
        /// for them.
        /// </summary>
        private void BuildDependentAssemblies(string dependedOnBinFileName) =>
            GetDependingCiRefs(dependedOnBinFileName)
                .Where(
                    ciRef => ciRef.Kind == SourceKind.DotNetCode ||
                             ciRef.Kind == SourceKind.ELImport ||
                             ciRef.Kind == SourceKind.ELImportStrategy ||
                             ciRef.Kind == SourceKind.Rapid)
                .ForEach(ciRef => BuildAsync(ciRef, forceRebuild: true));

        private IReadOnlyList<CIRef> GetDependingCiRefs(string dependedOnBinFilePath) =>
            _getDependentCiRefs.Get(dependedOnBinFilePath);

        #endregion methods

        #region Private methods

        /// <summary>
        /// Both callbacks default to null and are forwarded as they are to the builder.
        /// </summary>
        private void BuildAsync(CIRef ciRef, bool forceRebuild,
            Action<CIRef, Option<CICompileError>> completed = null,
            Action<CIRef, Exception> failed = null)
        {
            _buildTimeSeriesAssemblyAsync.BuildAsync(ciRef, forceRebuild, completed, failed);
        }

        #endregion Private methods
    }
}

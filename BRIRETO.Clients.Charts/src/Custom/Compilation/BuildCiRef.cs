/*
 * Turns a CIRef into a loaded compiled indicator and reports failure as an Option of
 * CICompileError, where None means success or nothing to do. Build switches on the source kind. C#
 * sources go through a compiler and are then loaded, and binaries are loaded directly. Prototype
 * files become generated C# that is compiled, and EL sources are compiled together with the EL
 * library files. Packages are deserialized and passed to CompileAll, which writes each non-EL
 * entity to a temp file and calls Build again, then compiles all EL entities into one shared
 * assembly. Most paths finish by loading the produced file through ILoadCiFromPath.
 */
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Collections.Lists;
using BRIRETO.SimpleInjector;
using BRIRETO.WinForms.Storage;
using BRIRETO.Clients.Charts.Custom.IDE;
using BRIRETO.Clients.Charts.Panels;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Text;
using System.Windows.Forms;
using static LanguageExt.Prelude;


namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    class BuildCiRef : IBuildCiRef, ICompilePackage {
        private readonly IGetElLibraryPaths _getElLibraryPaths;
        private readonly ILoadCiFromPath _loadCiFromPath;
        private readonly ITransientFactory<NinjaTraderCompiler> _ninjaTraderCompilerFactory;
        private readonly ITransientFactory<TorlafenCompiler> _torlafenCompilerFactory;
        private readonly IGetCompiledCiFolderPath _getCompiledCiFolderPath;
        private readonly IGetPackageEntityFilePath _getPackageEntityFilePath;
        private readonly ICreateCiRef _createCiRef;
        private readonly IGetTempFilePath _getTempFilePath;
        private readonly IChartLogStorage _logStorage;
        /// <summary>
        /// Holds every IndicatorPrototype that ApplyPrototype deserializes. Each one is added
        /// before its C# is generated, so it stays here even if compiling it fails.
        /// </summary>
        private readonly SafeList<IndicatorPrototype> _prototypes = new SafeList<IndicatorPrototype>();

        public BuildCiRef(
            IGetElLibraryPaths getElLibraryPaths,
            ILoadCiFromPath loadCiFromPath,
            ITransientFactory<NinjaTraderCompiler> ninjaTraderCompilerFactory,
            ITransientFactory<TorlafenCompiler> torlafenCompilerFactory,
            IGetCompiledCiFolderPath getCompiledCiFolderPath,
            IGetPackageEntityFilePath getPackageEntityFilePath,
            ICreateCiRef createCiRef,
            IGetTempFilePath getTempFilePath,
            IChartLogStorage logStorage
            ) {
            _getElLibraryPaths = getElLibraryPaths;
            _loadCiFromPath = loadCiFromPath;
            _ninjaTraderCompilerFactory = ninjaTraderCompilerFactory;
            _torlafenCompilerFactory = torlafenCompilerFactory;
            _getCompiledCiFolderPath = getCompiledCiFolderPath;
            _getPackageEntityFilePath = getPackageEntityFilePath;
            _createCiRef = createCiRef;
            _getTempFilePath = getTempFilePath;
            _logStorage = logStorage;
        }

        /// <summary>
        /// This is read from IGetElLibraryPaths on every access, not cached, so each EL build sees
        /// the current library list.
        /// </summary>
        IReadOnlyList<string> ELLibraries => _getElLibraryPaths.Get();

        /// <summary>
        /// Returns None both when nothing needed building and when building and loading succeeded;
        /// Some carries the compile or load error. A kind not handled by the switch ends in
        /// InvalidOperationException.
        /// </summary>
        public Option<CICompileError> Build(CIRef ciRef, bool forceRebuild) {
            // CompileEntity always passes true here, so package entities are rebuilt every time.
            if (!forceRebuild && ciRef.IsUpToDate) return None;

            switch (ciRef.Kind) {
                case SourceKind.Package:
                    return
                        DeserializePackage.Deserialize(ciRef.FilePath)
                        .Bind(CompileAll);
                case SourceKind.DotNetCode:
                    return CompileCS(CreateTorlafenCompiler(), ciRef);

                case SourceKind.NinjaTrader:
                    return CompileCS(_ninjaTraderCompilerFactory.Create(), ciRef);

                case SourceKind.Binary:
                    // A binary needs no compile; if loading throws, that exception is wrapped as
                    // the error.
                    var loadError = Load(ciRef.FilePath);
                    return
                        loadError.Map(exc => new CICompileError(exc));

                case SourceKind.Rapid:
                    // BinFilePath is the output, and its extension decides in ApplyPrototype
                    // whether a DLL is compiled or only C# is generated.
                    return ApplyPrototype(ciRef.FilePath, ciRef.BinFilePath, ciRef.Package);

                case SourceKind.ELImport:
                case SourceKind.ELImportStrategy:

                    // The file being compiled is dropped from the library list by a
                    // case-insensitive path compare, so it is not fed to the compiler twice when
                    // it is itself a library.
                    var fileNames = ELLibraries.Where(p => !string.Equals(p, ciRef.FilePath, StringComparison.InvariantCultureIgnoreCase));
                   

                    // The target file's data comes first, followed by every other library, all
                    // compiled into the sandbox namespace.
                    var elCompiler = ELCompiler.Create(
                        ELUtilities.CodeDomDataForFile(ciRef.FilePath, ciRef.Name)
                        .Concat(ELUtilities.GetCodeDomDataFromFileNames(fileNames)),
                        ELUtilities.SandboxNamespace);
                    // Errors are checked after creation and again after Compile. A load is tried
                    // only when both stages had no errors, and a load failure returns at once.
                    if (!elCompiler.Errors.HasErrors) {
                        elCompiler.Compile(ciRef.BinFilePath);
                        if (!elCompiler.Errors.HasErrors) {
                            var error = Load(ciRef.BinFilePath);
                            if (error.IsSome) {
                                return
                                   error.Map(exc => new CICompileError(exc));
                            }
                        }
                    }
                    // Warnings are dropped. If no real errors remain this returns None; otherwise
                    // all non-warning errors form one CICompileError.
                    return
                        elCompiler.Errors.Where(err => !err.Warning).ToOptionIfAny()
                        .Map(ToCICompileError);
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Compiler errors take priority: OrElse runs the load only when Compile returned an empty
        /// list, so a failed build never loads whatever file is already at BinFilePath.
        /// </summary>
        private Option<CICompileError> CompileCS(CSharpCompiler compiler, CIRef ciRef) {

            return
                compiler.Compile(ciRef.FilePath, ciRef.BinFilePath, ciRef.Package)
                .ToOptionIfAny()
                .Map(errors =>
                    new CICompileError(errors.ToList()))
                .OrElse(() => {
                    var error = Load(ciRef.BinFilePath);
                    return
                        error.Map(exc => new CICompileError(exc));
                });
        }

        TorlafenCompiler CreateTorlafenCompiler() {
            return _torlafenCompilerFactory.Create();
        }

        Option<Exception> Load(string sFile) =>
            _loadCiFromPath.Load(sFile);

        /// <summary>
        /// Converts EL errors into CodeDom CompilerError values, keeping file, line, column, code
        /// text and warning flag, so EL and C# failures share one error type.
        /// </summary>
        private CICompileError ToCICompileError(IEnumerable<EasyLanguageError> errors) {
            return new CICompileError(
                errors.Select(e => 
                    new System.CodeDom.Compiler.CompilerError(
                        e.SourceFilename,
                        e.Location.Line,
                        e.Location.Column,
                        e.Code.ToString(),
                        e.Text) { IsWarning = e.Warning })
                    .ToList());
        }

        /// <summary>
        /// Returns None on success, or when the file deserializes to null. Any exception from
        /// reading, generating or compiling becomes the error.
        /// </summary>
        Option<CICompileError> ApplyPrototype(string filePath, string sResultFile, Package package) {
            try {
                using (var streamprot = new StreamReader(filePath)) {
                    var prot = Serializer.Deserialize<IndicatorPrototype>(streamprot);
                    if (prot != null) {

                        // Without a formula, the result file's base name is used; for example, a
                        // result of Foo.dll gives Foo.
                        if (string.IsNullOrEmpty(prot.Formula)) {

                            prot.Formula = Path.GetFileNameWithoutExtension(sResultFile);
                        }

                        // A trailing .ci in any case is cut off by removing three characters:
                        // MyInd.ci becomes MyInd.
                        if (prot.Formula.ToLower().EndsWith(".ci")) {
                            prot.Formula = prot.Formula.Substring(0, prot.Formula.Length - 3);
                        }

                        _prototypes.Add(prot);
                        // When the result path itself ends in .cs, the generated source is the
                        // result and is kept. Otherwise the C# is written next to the prototype,
                        // so proto.rap gives proto.rap.cs, which is then compiled.
                        var skipFile = Path.GetExtension(sResultFile).ToLower() == ".cs";
                        var srcFile = skipFile ? sResultFile : (filePath + ".cs");

                        try {

                            GeneratePrototypeCS.Generate(srcFile, prot);

                            if (!skipFile) {
                                var errors =
                                   CreateTorlafenCompiler()
                                   .Compile(srcFile, sResultFile, package).ToList();
                                if (!errors.Any()) {
                                    var error = Load(sResultFile);
                                    return
                                        error.Map(exc => new CICompileError(exc));

                                }
                                // Setting skipFile keeps the generated source on disk when
                                // compiling fails. The finally block deletes it only after a
                                // successful compile or an exception.
                                skipFile = true;
                                return new CICompileError(errors);
                            }
                        } catch (Exception exc) {
                            return new CICompileError(exc);
                        } finally {
                            if (!skipFile && File.Exists(srcFile)) {
                                File.Delete(srcFile);
                            }
                        }

                    }
                }
            } catch (Exception exc) {
                return new CICompileError(exc);
            }
            return None;
        }

        /// <summary>
        /// The "Cannot load package" message is logged only when CompileAll_ returned an error,
        /// since Do acts only on Some.
        /// </summary>
        public Option<CICompileError> CompileAll(Package package) =>
            CompileAll_(package)
            .Do(_ => _logStorage.Add(ToLogMessage(package)));

        /// <summary>
        /// The first error among the non-EL entities is returned. EL entities are compiled only
        /// when there was none.
        /// </summary>
        public Option<CICompileError> CompileAll_(Package package) {
            var compileErrorOption =
                package.Entities
                .Where(entity => !IsEl(entity.Kind))
                .Choose(entity => CompileEntity(package, entity))
                .HeadOrNone();
            return
                compileErrorOption
                .Match(
                    error => error,
                    () => CompileELEntities(package, package.Entities.Where(entity => IsEl(entity.Kind)).ToList()));
        }

        private Option<CICompileError> CompileELEntities(
            Package package,
            IReadOnlyList<Package.Entity> entities) {
            // Each EL entity becomes a CodeDomData with its bytes decoded as text. ELImport gets a
            // .el name and ELImportStrategy gets .elts, so an ELImport entity named Trend becomes
            // Trend.el with class name Trend.
            var travestedData =
                entities
                    .Select(e => new { fileName = e.Kind == SourceKind.ELImport ? e.Name + ".el" : e.Name + ".elts", text = ToText(e.Content) })
                    .Select(t =>
                    new CodeDomData(t.fileName, t.text, Path.GetFileNameWithoutExtension(t.fileName)))
                    .ToList();
            // A package with no EL entities produces no assembly and counts as success.
            if (!travestedData.Any()) {
                return None;
            }
            // All EL entities compile together into one assembly whose namespace Tools derives
            // from the package name.
            var elCompiler =
                ELCompiler.Create(
                    travestedData,
                    Tools.ObfuscatedFormula(package.Name));
            // The assembly is stamped with a CILicenseAttribute holding the developer ID and
            // package name. The attribute is added to the code unit through the callback that
            // Compile takes.
            var declaration = new CodeAttributeDeclaration(
                         new CodeTypeReference(typeof(CILicenseAttribute)),
                         new CodeAttributeArgument(new CodePrimitiveExpression(package.DeveloperID)),
                         new CodeAttributeArgument(new CodePrimitiveExpression(package.Name))
                    );
            // Output goes to the compiled CI folder under the package's shared bin file name, not
            // to a per-entity path.
            var targetFilePath =
                    Path.Combine(
                        _getCompiledCiFolderPath.Get(),
                        package.CommonBinFilename);
            elCompiler
                .Compile(
                    targetFilePath,
                    codeUnit =>
                    codeUnit.AssemblyCustomAttributes.Add(declaration));

            return
                elCompiler.Errors.Where(err => !err.Warning).ToOptionIfAny()
                .Map(ToCICompileError)
                .OrElse(() => {
                    var error = _loadCiFromPath.Load(targetFilePath);
                    return
                        error.Map(exc => new CICompileError(exc));
                });
        }

        private Option<CICompileError> CompileEntity(
            Package package,
            Package.Entity entity) {
            // Entities of a non-public package whose BrandID differs from the stored one are
            // skipped and count as success.
            if (!package.Public && package.BrandID != PackageBrandIDStore.Get())
                return None;

            // Binary entities are only written to their own entity path; they are not loaded here.
            if (entity.Kind == SourceKind.Binary) {

                var targetFilePath = _getPackageEntityFilePath.Get(entity);
                File.WriteAllBytes(targetFilePath, entity.Content);
                return None;
            }
            // Other kinds are staged in a temp file so the normal Build path can compile them. The
            // finally block deletes that file even when Build throws.
            var path = _getTempFilePath.Get();
            File.WriteAllBytes(path, entity.Content);
            try {
                CIRef ciRef = _createCiRef.Create(path, entity.Kind, entity.Name);
                // Only packages with a developer ID are attached to the CIRef, which then passes
                // them on to the C# and prototype compilers.
                if (!string.IsNullOrEmpty(package.DeveloperID)) {
                    ciRef.Package = package;
                }

                // Forces a rebuild through Build; a Package entity would lead back into
                // CompileAll.
                return Build(ciRef, true);
            } finally {
                File.Delete(path);
            }
        }

        string ToText( byte[] p) {
            // Decodes as UTF-8 by default, but because detection is on, a byte-order mark can
            // switch the encoding.
            using (var reader = new StreamReader(new MemoryStream(p), Encoding.UTF8, true)) {
                return reader.ReadToEnd();
            }
        }

        static LogMessage ToLogMessage(Package package) =>
            new LogMessage(
                $"Cannot load package: {package.Name}",
                package.Name,
                true,
                DateTime.Now,
                null
            );

        /// <summary>
        /// ELImport and ELImportStrategy are the only kinds treated as EL.
        /// </summary>
        internal static bool IsEl(SourceKind kind) =>
            kind == SourceKind.ELImport || kind == SourceKind.ELImportStrategy;
    }
}

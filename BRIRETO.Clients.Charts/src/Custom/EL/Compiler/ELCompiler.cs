/*
 * Turns EasyLanguage source texts into a compiled .NET assembly. Create parses every source into
 * code units and collects parse errors. PreCompile then runs the semantic passes over the units in
 * repeated rounds until a round changes nothing, so a unit that calls a function declared later or
 * in a library can succeed once that function is registered in FileWideSymTable. After that,
 * GenerateCodeDom builds a CodeDOM tree under a Sandbox sub-namespace. Translate renders that tree
 * as source text, and Compile builds an assembly from it with a bumped version. Context is
 * replaced for every unit and carries the current pass, symbol table and error list.
 */
using System;
using System.Collections;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.IDE;
using BRIRETO.Clients.Charts.Custom.IDE.Parser;
using BRIRETO.Clients.Charts.IO;
using BRIRETO.Clients.Charts.TimeSeries;
using LanguageExt;
using static LanguageExt.Prelude;
using Scope = BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols.Scope;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler
{
    // ELCompiler - top-level compiler of EasyLanguage (.el) code
    internal class ELCompiler
    {
        /// <summary>
        /// Shared by all units. A function is added only after its unit precompiles without errors.
        /// The table also records names that were looked up but not found, and those records drive
        /// the retry rounds in PreCompile.
        /// </summary>
        internal readonly FileWideSymTable FileWideSymTable;
        /// <summary>
        /// Reassigned for each unit in PreCompile(unit), so after precompilation it holds the last
        /// unit's context. GenerateCodeDom and Compile read ImportedSymbolTable from that context.
        /// </summary>
        internal CompileContext Context;
        private readonly string _targetNamespace;

        /// <summary>
        /// Keyword table shared by every compile target. It is the parent of each per-target table
        /// in TargetELKeywords.
        /// </summary>
        internal static readonly SpecialSymbolTable CommonKeywords;

        /// <summary>
        /// One keyword table per compile target, each chained to CommonKeywords so lookups also
        /// reach the shared keywords.
        /// </summary>
        internal static readonly Dictionary<CompileTarget, SpecialSymbolTable> TargetELKeywords =
            new Dictionary<CompileTarget, SpecialSymbolTable>();

        /// <summary>
        /// CommonKeywords is filled first because each per-target table is created with it as its
        /// parent. Each per-target table then loads the members of the matching root type below.
        /// </summary>
        static ELCompiler()
        {
            CommonKeywords = new SpecialSymbolTable(null, Scope.Keyword);
            CommonKeywords.Load(typeof(MathEL), true, CompileTarget.Function);
            CommonKeywords.Load(typeof(StringEL), true, CompileTarget.Function);
            CommonKeywords.Load(typeof(DateTimeEL), true, CompileTarget.Function);
            CommonKeywords.Load(typeof(ConstEL), true, CompileTarget.Function);
            CommonKeywords.Load(typeof(ArrayEL), true, CompileTarget.Function);
            CommonKeywords.Load(typeof(TrigEL), true, CompileTarget.Function);
            CommonKeywords.Load(typeof(Builtin), true, CompileTarget.Function);

            var table1 = new SpecialSymbolTable(CommonKeywords, Scope.Keyword);
            table1.Load(RootFunctorType, false, CompileTarget.Function);
            TargetELKeywords.Add(CompileTarget.Function, table1);

            var table2 = new SpecialSymbolTable(CommonKeywords, Scope.Keyword);
            table2.Load(RootIndicatorType, false, CompileTarget.Indicator);
            TargetELKeywords.Add(CompileTarget.Indicator, table2);

            var table4 = new SpecialSymbolTable(CommonKeywords, Scope.Keyword);
            table4.Load(RootStrategyType, false, CompileTarget.Strategy);
            TargetELKeywords.Add(CompileTarget.Strategy, table4);
        }

        internal static Type RootColorerType { get { return typeof(CustomColoringIndicator); } }
        /// <summary>
        /// Root base types whose members become target-specific keywords in the static constructor.
        /// </summary>
        internal static Type RootIndicatorType { get { return typeof(CustomIndicator); } }
        internal static Type RootStrategyType { get { return typeof(Custom.Strategy.CustomStrategy); } }
        internal static Type RootFunctorType { get { return typeof(Functor); } }

        /// <summary>
        /// Parsed units with non-empty statements, in source order. PreCompile iterates this list,
        /// and Cleanup replaces its contents.
        /// </summary>
        internal readonly List<CodeSmallUnit> Units = new List<CodeSmallUnit>();
        /// <summary>
        /// Assembly file paths passed to the C# compiler. Compile adds the assemblies of imported
        /// functions to them.
        /// </summary>
        internal readonly List<string> ReferencedAssemblies = new List<string>();
        internal readonly EasyLanguageErrorCollection Errors = new EasyLanguageErrorCollection();

        /// <summary>
        /// References start with the core library, System.ComponentModel, System.Drawing and the
        /// assembly holding Series. The Series assembly's own references follow, and Except keeps
        /// any of the first four from being listed twice.
        /// </summary>
        internal ELCompiler(string targetNamespace)
        {
            _targetNamespace = targetNamespace;
            Context = new CompileContext(this, null);
            FileWideSymTable = new FileWideSymTable(CommonKeywords);
            ReferencedAssemblies.Add(typeof(string).Assembly.Location);
            ReferencedAssemblies.Add(typeof(IComponent).Assembly.Location);
            ReferencedAssemblies.Add(typeof(System.Drawing.Color).Assembly.Location);
            ReferencedAssemblies.Add(typeof(Series).Assembly.Location);
            ReferencedAssemblies.AddRange(Compilation.AssemblyReferences.Of(typeof(Series).Assembly).Except(ReferencedAssemblies));
        }

        /// <summary>
        /// A unit is flagged as library only when its file name ends with ".lib.el" in any letter
        /// case and at least one unit was already collected before this file. Units whose statement
        /// is empty are dropped here.
        /// </summary>
        private void AddParsed(Parser.Parser p, string sourceFilename)
        {
            var isLibrary = Units.Count > 0 && sourceFilename.ToLower().EndsWith(".lib.el");
            Errors.AddRange(ConvertParserErrors(sourceFilename, p.errors));
            foreach (var u in p.Units)
            {
                if (u.Statement.IsEmpty) continue;
                u.SourceFilename = sourceFilename;
                u.IsLibrary = isLibrary;
                Units.Add(u);
            }
        }

        /// <summary>
        /// The extension is compared case-insensitively. ".EL" gives Indicator, ".elts" gives
        /// Strategy, and anything else, including an empty extension, gives Function. For
        /// "x.lib.el", Path.GetExtension returns ".el", so the result is Indicator.
        /// </summary>
        private static CompileTarget GetCompileTarget(string extension)
        {
            switch (extension.ToLower())
            {
                case ".el": return CompileTarget.Indicator;
                case ".elts": return CompileTarget.Strategy;
                default: return CompileTarget.Function;
            }
        }

        /// <summary>
        /// Each text is written with WriteLine, so it ends with a newline. The stream is rewound
        /// before the parser reads it, and parsing happens inside the using block while the stream
        /// is still open. If CreateParser throws, p stays null and the source adds only a
        /// SystemError. If Parse throws, the units parsed so far are still added. PreCompile runs
        /// only after all sources are collected, so units can see functions from every file.
        /// </summary>
        public static ELCompiler Create(IEnumerable<CodeDomData> sources, string targetNamespace)
        {
            var compiler = new ELCompiler(targetNamespace);
            foreach (var source in sources)
            {
                var stream = new MemoryStream();
                using (var writer = new StreamWriter(stream))
                {
                    writer.WriteLine(source.Text);
                    writer.Flush();
                    stream.Seek(0, SeekOrigin.Begin);
                    var target = GetCompileTarget(Path.GetExtension(source.FilePath));
                    Parser.Parser p = null;
                    try
                    {
                        p = Parser.Parser.CreateParser(stream, source.DisplayName, target);
                        p.Parse();
                    }
                    catch (Exception ex)
                    {
                        var error = new EasyLanguageError(SourceLocation.None, ErrorCode.SystemError, ex.Message, ex.StackTrace){SourceFilename = source.FilePath};
                        compiler.Errors.Add(error);
                    }

                    if (p != null) compiler.AddParsed(p, source.FilePath);
                }
            }
            compiler.PreCompile();
            return compiler;
        }

        /// <summary>
        /// Lazy conversion that tags each parser error with its source file name.
        /// </summary>
        private IEnumerable<EasyLanguageError> ConvertParserErrors(string SourceFilename, BRIRETO.Clients.Charts.Custom.EL.Parser.Errors errors)
        {
            foreach (var e in errors)
                yield return new EasyLanguageError(e, SourceFilename);
        }

        /// <summary>
        /// Fixed-point loop over the units. A unit that is not yet precompiled is attempted when it
        /// is an indicator or strategy, is not a library unit, or has been requested by name. It is
        /// skipped in a round while FileWideSymTable reports any of its recorded unknown
        /// dependencies, other than its own name, as requested. Rounds repeat while some unit
        /// compiled or the NotFound count changed. Afterwards each unit's errors from its last
        /// attempt are merged into Errors, stamped with the unit name and file.
        /// </summary>
        private void PreCompile()
        {
            var sw0 = new System.Diagnostics.Stopwatch();
            sw0.Start();
            int funCount;
            bool anyCompiled;
            do
            {
                var sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                funCount = FileWideSymTable.NotFound.Count;
                anyCompiled = false;
                foreach (var unit in Units)
                    if (!unit.Precompiled)
                        if (unit.Target != CompileTarget.Function || !unit.IsLibrary || FileWideSymTable.WasRequested(unit.NameEL))
                        {
                            var checkDependenies = true;
                            foreach (var dependency in unit.UnknownDependencies)
                            {
                                if (dependency != unit.NameEL.ToLower() && FileWideSymTable.WasRequested(dependency))
                                {
                                    checkDependenies = false;
                                    break;
                                }
                            }

                            if (checkDependenies)
                            {
                                unit.Errors.Clear();
                                // Cleared before each unit, so that after a failure it holds only
                                // the names this unit could not resolve. Those names become its
                                // UnknownDependencies.
                                FileWideSymTable.LastNotFound.Clear();
                                PreCompile(unit);
                                unit.Precompiled = !unit.Errors.HasErrors;
                                if (unit.Precompiled)
                                    anyCompiled = true;
                                else
                                    unit.UnknownDependencies = new List<string>(FileWideSymTable.LastNotFound.Keys);
                            }
                        }
                sw.Stop();
            } while (anyCompiled || funCount != FileWideSymTable.NotFound.Count);

            foreach (var unit in Units)
                Errors.AddRange(unit);
            sw0.Stop();
        }

		/// <summary>
		/// Runs the semantic passes for one unit in a fresh context. SymbolLooking runs once,
		/// TypeAdjustment repeats until the symbol table's string form stops changing, CastChecking
		/// runs once, and ConstantOptimization repeats to the same fixed point. Any pass that
		/// leaves a non-warning error ends the unit early. Only an error-free function is
		/// registered in FileWideSymTable, together with its return type and inputs.
		/// </summary>
		private void PreCompile(CodeSmallUnit unit)
        {
            Context = new CompileContext(this, unit);
            try
			{
				ReturnValue returnValue = null;
				if (unit.Target == CompileTarget.Function)
				{
					if (string.IsNullOrEmpty(unit.NameEL))
					{
						Context.Errors.Add(new EasyLanguageError(unit.StartLocation, ErrorCode.WrongFunctionDeclaration, unit.NameEL));
						return;
					}
					// A name that already resolves to a Function means another unit registered it
					// first, so this declaration is reported as a repeat. The report points at the
					// earlier file and location.
					if (FileWideSymTable.LookupName(unit.NameEL, false, true) is Function f)
					{
						Context.Errors.Add(new EasyLanguageError(unit.StartLocation, ErrorCode.RepeatedFunctionDeclaration, unit.NameEL, f.Unit.SourceFilename, f.Unit.StartLocation));
						return;
					}
					// The function's result is held in a symbol named after the function itself.
					returnValue = Context.SymTable.AddReturnValue(unit.NameEL);
				}
				else
				{
					// Names are compared case-insensitively among the other indicator and strategy
					// units. The duplicate error is recorded, but the passes still run.
					var duplicate = Units.Find(another => another != unit 
													 && another.Target != CompileTarget.Function 
													 && another.NameEL.ToLower() == unit.NameEL.ToLower());
					if (duplicate != null)
						Context.Errors.Add(new EasyLanguageError(unit.StartLocation, ErrorCode.RepeatedIndicatorDeclaration, unit.NameEL, duplicate.SourceFilename, duplicate.StartLocation));
				}
				if (!Walk(CompilePass.SymbolLooking)) return;
				string prev;
				do
				{
					prev = Context.SymTable.ToString();
					if (!Walk(CompilePass.TypeAdjustment)) return;
				} while (prev != Context.SymTable.ToString());
				if (!Walk(CompilePass.CastChecking)) return;
				do
				{
					prev = Context.SymTable.ToString();
					if (!Walk(CompilePass.ConstantOptimization)) return;
				} while (prev != Context.SymTable.ToString());
				// The true argument makes this a warning. An indicator with no plotter and no
				// colorer still compiles.
				if (unit.Target == CompileTarget.Indicator && unit.Plotters.Empty && !unit.Colorer)
					Context.Errors.Add(new EasyLanguageError(unit.StartLocation, true, ErrorCode.NoPlotFound));
				// For functions only. A variable with IntrabarPersist marks the unit mutable, and
				// a series variable read with lookback depth above 0 marks HistoryUsed. The scan
				// stops early once a history use is found and the unit is already mutable, since
				// then both flags are set.
				if (returnValue != null)
				{
					foreach (var s in unit.SymTable)
					{
						if (s is Input)
						{
						}
						else if (s is Variable var)
						{
							if (var.IntrabarPersist)
								unit.IsMutable = true;
							if (var.Type.ComplexType == ComplexType.Series && var.LookbackDepth > 0)
							{
								unit.HistoryUsed = true;
								if (unit.IsMutable)
									break;
							}
						}
					}
				    // The Simplifying pass repeats until the symbol table's string form is
				    // unchanged. Its result does not stop the unit.
				    if (unit.IsSimpleFunction)
				        do
				        {
				            prev = Context.SymTable.ToString();
				            Walk(CompilePass.Simplifying);
				        } while (prev != Context.SymTable.ToString());
				}
				// A symbol that is read but never assigned produces an error at the unit's start
				// location.
				foreach (var s in Context.SymTable)
					if (s.IsAssigned == AssignmentStatus.No && s.Used)
						Context.Errors.Add(new EasyLanguageError(Context.CodeSmallUnit.StartLocation, ErrorCode.UnassignedVariable, s.Name));
				if (!Context.Errors.HasErrors && returnValue != null)
				{
					this.FileWideSymTable.AddFunction(unit, returnValue.Type , Context.SymTable.GetInputs());
					returnValue.EnforceSeries(Context, 0);
				}
			}
			catch (Exception ex)
			{
				Context.Errors.Add(new EasyLanguageError(Context.CodeSmallUnit.StartLocation, ErrorCode.SystemError, ex.Message, ex.StackTrace));
			}
			finally
			{
				// On the first non-warning error, CannotCompileUnit is added one line below that
				// error, column 1. The break also matters because the Add changes the list being
				// enumerated, and continuing the loop would touch an invalidated enumerator.
				if (Context.Errors.HasErrors)
					foreach (EasyLanguageError error in Context.Errors)
						if (!error.Warning)
						{
							Context.Errors.Add(new EasyLanguageError(new SourceLocation(error.Location.Line + 1, 1), false, ErrorCode.CannotCompileUnit, unit.NameEL));
							break;
						}
			}
		}

        /// <summary>
        /// Imported functions come from the current Context. If it has no ImportedSymbolTable, an
        /// empty list is used. For targetNamespace "User1", the classes go under the
        /// CustomIndicator namespace plus ".Sandbox.User1".
        /// </summary>
        public CodeCompileUnit GenerateCodeDom(bool linePragmas)
        {
            // CustomIndicator and CustomColoringIndicator are put in this assembly namespace.
            // it means if EL compliler has to issue compiled classes in the namespace,
            // it must place them under a sub-namespace (Sandbox.[_targetNamespace] here).
            // otherwise name lookup conflict can be happen.
            var ns = typeof(CustomIndicator).Namespace + ".Sandbox." + _targetNamespace;
            return new CodeDomGenerator(ns, Units, linePragmas, Context.ImportedSymbolTable == null ? new List<ImportedFunction>() : Context.ImportedSymbolTable.RegisteredSymbols).Generate();
        }

        /// <summary>
        /// Set by Translate for its target extension and reused by Compile. Compile falls back to
        /// C# only when Translate never ran, so calling Translate(".vb") first makes Compile use
        /// the VB provider.
        /// </summary>
        private CodeDomProvider _provider;

        public string Translate(string targetExt)
        {
            StringWriter sw = new StringWriter();
            _provider = CodeDomProvider.CreateProvider(CodeDomProvider.GetLanguageFromExtension(targetExt));
            CodeGeneratorOptions options = new CodeGeneratorOptions { BracingStyle = "C", BlankLinesBetweenMembers = false };
            _provider.GenerateCodeFromCompileUnit(GenerateCodeDom(false), sw, options);
            return sw.ToString();
        }

        /// <summary>
        /// Remove not-referenced Units
        /// </summary>
        public void Cleanup(string sourceFile)
        {
            // Roots are all units from sourceFile plus every indicator and strategy unit.
            // Everything they reach through References is kept. The rebuilt list follows the
            // SortedList's ordering of units, not the original order.
            var parent = Units.FindAll(unit => unit.SourceFilename == sourceFile || unit.Target != CompileTarget.Function);
            SortedList<CodeSmallUnit, int> children=new SortedList<CodeSmallUnit, int>();
            Cleanup(sourceFile, children, parent);
            Units.Clear();
            Units.AddRange(children.Keys);
        }

        /// <summary>
        /// Depth-first walk in which the used list doubles as the visited set, so shared or cyclic
        /// references are processed once. The stored value 1 is never read.
        /// </summary>
        private void Cleanup(string sourceFile, SortedList<CodeSmallUnit, int> used, IEnumerable<CodeSmallUnit> list)
        {
            foreach(var unit in list)
            {
                if (used.ContainsKey(unit))
                    continue;
                used[unit] = 1;
                Cleanup(sourceFile, used, unit.References.Keys);
            }
        }

        public void Compile(string targetFilePath)
        {
            Compile(targetFilePath, x => {});
        }

        public void Compile(string targetFilename, System.Action<CodeCompileUnit> postProcessing)
        {
            try
            {
                var compileUnit = GenerateCodeDom(true);
                // Collects the file locations of the assemblies that define imported functions.
                // Distinct below removes repeats when these are merged with ReferencedAssemblies.
                var referencedAssembies = Optional(Context.ImportedSymbolTable)
                  .Map(table => table.RegisteredSymbols)
                  .IfNone(() => new List<ImportedFunction>())
                  .Select(function => function.Context.AssemblyLocation)
                  .ToArray();
                postProcessing(compileUnit);
                compileUnit.AssemblyCustomAttributes.Add(
                    new CodeAttributeDeclaration(
                        new CodeTypeReference(typeof(AssemblyVersionAttribute)),
                        new CodeAttributeArgument(new CodePrimitiveExpression(IncrementAssemblyVersion(targetFilename).ToString()))
                    )
                );
                var compilerParameters = new CompilerParameters(ReferencedAssemblies.Concat(referencedAssembies).Distinct().ToArray())
                {
                    GenerateExecutable = false,
                    GenerateInMemory = false,
                    IncludeDebugInformation = false,
                    OutputAssembly = targetFilename,
                    CompilerOptions = "/optimize"
                };
                if (_provider == null)
                    _provider = CodeDomProvider.CreateProvider(CodeDomProvider.GetLanguageFromExtension(@".cs"));
                DirectoryFuncs.EnsureFileDirectoryExists(compilerParameters.OutputAssembly);

                var results = _provider.CompileAssemblyFromDom(compilerParameters, new[] { compileUnit });
                foreach (CompilerError err in results.Errors)
                    Errors.Add(new EasyLanguageError(err));
            }
            catch (Exception ex)
            {
                Errors.Add(new EasyLanguageError(SourceLocation.None, ErrorCode.SystemError, ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Sets the pass, then walks the current unit's statement tree. The result reflects every
        /// non-warning error in the context, including ones recorded before this pass.
        /// </summary>
        private bool Walk(CompilePass pass)
        {
            Context.CompilePass = pass;
            Context.CodeSmallUnit.Statement.Walk(Context);
            return !Context.Errors.HasErrors;
        }

        public static ELCompiler CreateFromFiles(string targetNamespace, params string[] files)
        {
            return Create(ELUtilities.GetCodeDomDataFromFileNames(files), targetNamespace);
        }

        /// <summary>
        /// Parses the text as a Function target only to collect its colorer declarations. Unlike
        /// Create, the text is written without an added newline.
        /// </summary>
        internal static List<Colorer> GetColorers(string Text)
        {
			Parser.Parser compiler;
            var stream = new MemoryStream();
            using (var writer = new StreamWriter(stream))
            {
                writer.Write(Text);
                writer.Flush();
                stream.Seek(0, SeekOrigin.Begin);
                compiler = Parser.Parser.CreateParser(stream, "Noname", CompileTarget.Function);
                compiler.Parse();
            }
            return compiler.colorer.Colorers;
        }

        private Version IncrementAssemblyVersion(string fileName)
        {
            var version = GetAssemblyVersion(fileName);
            return new Version(version.Major, version.Minor, version.Build, version.Revision + 1);
        }

        private Version GetAssemblyVersion(string fileName)
        {
            try
            {
                return AssemblyName.GetAssemblyName(fileName).Version;
            }
            catch
            {
                return new Version("0.0.0.0");
            }
        }
    }
}

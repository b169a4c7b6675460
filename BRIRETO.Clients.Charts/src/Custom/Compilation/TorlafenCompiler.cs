/*
 * Compiles user C# sources whose leading comment lines carry directives: "// #link a,b" adds
 * assembly references resolved through IFindLinkedFile, and "// #import alias=Name" generates a
 * temporary source file with a static class Imported holding wrapper methods for matching built-in
 * indicators. Matched indicator contexts also add their own assemblies as references. Paths of
 * generated files go into IgnoredWarningFiles so warnings raised in them are filtered out.
 * ResetCompiler must run before each compilation, since the reference list and ignored files
 * persist on the instance between calls.
 */
namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using TimeSeries;
    using Domain.Common.Logging;
    using IO;
    using Paths;
    using Utils;
    using BRIRETO.Clients.Charts.Utils;
    using System.Collections;
    using LanguageExt;
    using LanguageExt.UnsafeValueAccess;

    internal class TorlafenCompiler : CSharpCompiler
    {
        public const string CommentPrefix = "//";
        public static string LinkDirective = @"#link";
        const string DirectivePrefix = @"#";

        readonly IGetTempFilePath _getTempFilePath;
        readonly IWriteTextToFile _writeTextToFile;
        readonly IGetTimeSeriesContexts _getTimeSeriesContexts;
        readonly IFindLinkedFile _findLinkedFile;
        /// <summary>
        /// Kept sorted because FilterErrors looks paths up with BinarySearch; cleared on every
        /// reset.
        /// </summary>
        protected List<string> IgnoredWarningFiles { get; } = new List<string>();

        public TorlafenCompiler(IGetTempFilePath getTempFilePath, IWriteTextToFile writeTextToFile, IGetTimeSeriesContexts getTimeSeriesContexts, IFindLinkedFile findLinkedFile)
        {
            _getTempFilePath = getTempFilePath;
            _writeTextToFile = writeTextToFile;
            _getTimeSeriesContexts = getTimeSeriesContexts;
            _findLinkedFile = findLinkedFile;
        }

        string ImportDirective => DirectivePrefix +"import";
        
        protected override void ResetCompiler()
        {
            base.ResetCompiler();
            // Without clearing, generated paths from a previous compilation would keep suppressing
            // warnings.
            IgnoredWarningFiles.Clear();
        }

        public override IEnumerable<string> GetReferencedAssemblyPaths(string fileName)
        {
            // Base references come first; with no file name only those are returned, otherwise
            // each "#link" entry from the file header is resolved to a path.
            foreach (var assemblyPath in base.GetReferencedAssemblyPaths(fileName))
                yield return assemblyPath;
            if (string.IsNullOrEmpty(fileName))
                yield break;
            var referencedAssemblies = FindDirectives(LinkDirective, fileName).ConvertAll(input => _findLinkedFile.Find(input));
            foreach (var assembly in referencedAssemblies)
                yield return assembly;
        }

        /// <summary>
        /// Scans lines only up to the first one not starting with "//", so directives placed after
        /// code are ignored.
        /// </summary>
        public virtual IEnumerable<string> GetReferencedAssemblies(IEnumerable<string> lines)
        {
            foreach (var assembly in ReferencedAssemblies())
                yield return assembly;

            foreach (var line in lines)
            {
                if (!IsDirectiveBreak(line))
                    yield break;
                foreach (var assembly in FindLineDirectives(line, LinkDirective))
                    yield return _findLinkedFile.Find(assembly);
            }
        }

        /// <summary>
        /// Reset, add references from the header lines, generate the Imported class from the given
        /// map, then compile it to the same path with BinaryExtension. Returns that path when
        /// results.Errors is empty, which in CodeDom also holds warnings; any exception yields an
        /// empty string.
        /// </summary>
        public string CompileRelatedIndicators(IEnumerable<string> lines, IDictionary<string, string> indicators)
        {
            try
            {
                ResetCompiler();
                FillReferences(lines);

                var sourcePath = ImportIndicators(indicators);
                var binaryPath = Path.ChangeExtension(sourcePath, BinaryExtension);

                // Calls the base directly so the override does not generate a second import file
                // from the temporary file's own directives.
                base.CollectCompilationFiles(sourcePath);

                CompilerParameters.OutputAssembly = binaryPath;
                CompilerResults results;
                try
                {
                    results = CompileAssembly();
                }
                finally
                {
                    // The generated source is removed even when compilation throws.
                    File.Delete(sourcePath);
                }
                return results.Errors.Count == 0 ? binaryPath : string.Empty;
            }
            catch {  }

            return string.Empty;
        }


        public Dictionary<string, string> GetImportedIndicators(IEnumerable<string> lines)
        {
            // Unlike the file-based overload, this looks at every line, not just the leading
            // comment block.
            return GetImportedIndicatorsBase(lines.SelectMany(line => FindLineDirectives(line, ImportDirective)).ToList());
        }

        /// <summary>
        /// After the base collects the file, its "#import" directives produce a generated class
        /// file that joins the compile set and the warning filter.
        /// </summary>
        protected override void CollectCompilationFiles(string fileName)
        {
            base.CollectCompilationFiles(fileName);

            var indicators = ImportIndicators(fileName);
            if (!string.IsNullOrEmpty(indicators))
            {
                FileNames.Add(indicators);
                IgnoredWarningFiles.Add(indicators);
            }
            // Sorting after each addition keeps the BinarySearch in FilterErrors valid.
            IgnoredWarningFiles.Sort();
        }

        protected override IEnumerable<CompilerError> FilterErrors(CompilerResults compilerResults)
        {
            return base.FilterErrors(compilerResults).Where(error => {
                // An entry is dropped only when it is a warning whose file is one of the generated
                // files; errors are always kept.
                return IgnoredWarningFiles.Count == 0 || IgnoredWarningFiles.BinarySearch(error.FileName) < 0 || !error.IsWarning;
            });
        }

        void FillReferences(IEnumerable<string> lines)
        {
            foreach (var assembly in GetReferencedAssemblies(lines))
                CompilerParameters.ReferencedAssemblies.Add(assembly);
        }

        /// <summary>
        /// Reads the file until the first line not starting with "//"; a missing file is logged and
        /// yields what was collected so far, other IO errors propagate.
        /// </summary>
        List<string> FindDirectives(string prefix, string filePath)
        {
            var ret = new List<string>();
            try
            {
                using (var sr = new StreamReader(filePath))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (!IsDirectiveBreak(line))
                            break;
                        ret.AddRange(FindLineDirectives(line.Trim(), prefix));
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                Log.WriteLine(Severity.Error, "FindDirectives exception: {0}", ex);
            }

            return ret;
        }

        static bool IsDirectiveBreak(string line)
        {
            return line.StartsWith(CommentPrefix);
        }

        /// <summary>
        /// Example: "// #link a.dll,b.dll" trims to "#link a.dll,b.dll", the prefix is followed by
        /// whitespace, and the remainder splits into "a.dll" and "b.dll". The whitespace check
        /// keeps "#linker" from matching "#link", and a bare "#link" yields nothing.
        /// </summary>
        IReadOnlyList<string> FindLineDirectives(string line, string prefix)
        {
            if (string.IsNullOrEmpty(line) || line.Length <= CommentPrefix.Length)
                return new List<string>();
            var content = line.Substring(CommentPrefix.Length).Trim();
            if (content.StartsWith(prefix) && content.Length > prefix.Length && char.IsWhiteSpace(content, prefix.Length))
                return content.Substring(prefix.Length).Trim().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return new List<string>();
        }


        string ImportIndicators(string sourceFile)
        {
            return ImportIndicators(GetImportedIndicators(sourceFile));
        }

        /// <summary>
        /// Always creates and writes a temporary file, even when no indicator matches, in which
        /// case the class has no members.
        /// </summary>
        string ImportIndicators(IDictionary<string, string> indicators)
        {
            var ret = _getTempFilePath.Get();
            var contextToAlias = GetTimeSeriesContextToAliasMap(indicators);
            WriteImportedClassFile(ret, contextToAlias);
            CompilerParameters.ReferencedAssemblies.AddRange(contextToAlias.Keys.Select(context => context.AssemblyLocation).ToArray());
            return ret;
        }

        Dictionary<TimeSeriesContext, string> GetTimeSeriesContextToAliasMap(IDictionary<string, string> indicators)
        {
            // Short names without a matching context are dropped rather than failing the
            // compilation.
            return indicators.Select(ind => new { Context = GetContext(ind.Key) , Alias = ind.Value }).Where(o => o.Context.IsSome).ToDictionary(o => o.Context.ValueUnsafe(), o => o.Alias);
        }

        Dictionary<string, string> GetImportedIndicators(string fileName)
        {
            return GetImportedIndicatorsBase(FindDirectives(ImportDirective, fileName));
        }

        Dictionary<string, string> GetImportedIndicatorsBase(IReadOnlyList<string> lines)
        {
            // ReSharper disable once ReplaceWithSingleCallToToDictionary
            return lines.Select(line => ParseImportToken(line, new[] { '=' })).GroupBy(pair => pair.Key).ToDictionary(group => group.Key, group => group.First().Value);
        }

        /// <summary>
        /// "A=B" gives alias A for short name B, a single part gives an empty alias, and more than
        /// one '=' gives an empty pair; each part is trimmed.
        /// </summary>
        KeyValuePair<string, string> ParseImportToken(string token, char[] separator)
        {
            var parts = token.Split(separator);
            if (parts.Length > 2 || parts.Length < 1)
                return new KeyValuePair<string, string>(string.Empty, string.Empty);
            string alias = string.Empty;
            string indShortName;
            if (parts.Length == 1)
            {
                indShortName = parts[0].Trim();
            }
            else
            {
                alias = parts[0].Trim();
                indShortName = parts[1].Trim();
            }
            return new KeyValuePair<string, string>(indShortName, alias);
        }

        /// <summary>
        /// Writes one documented overload per pass and then drops the leading parameter, so
        /// [Period, Smooth, Input] yields (Period, Smooth, Input), (Smooth, Input) and (Input). It
        /// stops once the leading parameter is "Input" or the list is empty. Because i always
        /// returns to 0, the Description attribute goes only on the overload with a single
        /// parameter left.
        /// </summary>
        void WriteCall(TimeSeriesContext context, TextWriter writer, string callee, string alias, string functionModifier)
        {
            var aggregators = context.PropFieldAggregators.ToList();

            for (var i = 0; i < aggregators.Count; i++)
            {
                // write header
                writer.WriteLine("\t/// <summary>");
                writer.WriteLine("\t/// " + context.TypeName);
                writer.WriteLine("\t/// </summary>");

                writer.WriteLine("\t/// <remarks>");
                writer.WriteLine("\t/// <para>" + context.GetFormulaDescription().Replace("\n", "</para>\n\t/// <para>") + "</para>");
                writer.WriteLine("\t/// </remarks>");

                var stringWriter = new StringWriter();

                // The signature is buffered so the documentation comments can be written above it.
                GenerateCall(context, stringWriter, callee, aggregators, alias, functionModifier);

                foreach (var aggregator in aggregators)
                {
                    var decription = string.Empty;
                    var descriptionAttributes = aggregator.GetCustomAttributes(typeof(DescriptionAttribute), true);
                    if (descriptionAttributes.Length > 0)
                        decription += (descriptionAttributes[0] as DescriptionAttribute).Description + ". ";
                    var displayNameAttributes = aggregator.GetCustomAttributes(typeof(DisplayNameAttribute), true);
                    if (displayNameAttributes.Length > 0)
                    {
                        var displayName = (displayNameAttributes[0] as DisplayNameAttribute).DisplayName;
                        if (displayName != aggregator.Name)
                            decription += "Parameter: " + displayName + ". ";
                    }
                    var categoryAttributes = aggregator.GetCustomAttributes(typeof(CategoryAttribute), true);
                    if (categoryAttributes.Length > 0)
                    {
                        var displayName = (categoryAttributes[0] as CategoryAttribute).Category;
                        decription += "Category: " + displayName + ". ";
                    }
                    writer.WriteLine("\t/// <param name=\"{0}\">{1}</param>", aggregator.Name, decription);
                }

                string result = string.Empty;
                if (context.Subseries.Count == 1)
                    result = "Single series (" + context.Subseries[0] + ")";
                else
                {
                    result = "Array of series: ";
                    foreach (var item in context.Subseries)
                        result = result + item + ", ";
                    // Removes the trailing ", "; with no subseries the text becomes "Array of
                    // series".
                    result = result.Substring(0, result.Length - 2);
                }
                writer.WriteLine("\t/// <returns>{0}</returns>", result);

                writer.WriteLine("\t/// <example>{0}</example>", context.Example.Replace("Input", "InputData"));

                // write body
                if (i == aggregators.Count - 1)
                    writer.WriteLine("\t[Description(\"{0}\")]", context.GetFormulaDescription().Replace("\n", "\\n"));
                writer.Write(stringWriter);

                // exit loop if input
                if (aggregators[i].Name == "Input")
                    break;

                // skip current aggregator
                aggregators.RemoveAt(i--);
            }
        }

        /// <summary>
        /// Input is typed as Series and other parameters use Tools.GetSimplifiedType; more than one
        /// subseries switches the return type to ISeriesArray and the call to GetIndicatorM.
        /// Example: single series, type T in namespace N, parameters Period and Input gives "return
        /// CustomIndicatorInternal.CurrentContext.GetIndicator&lt;N.T&gt;(Period, Input);". The
        /// method name is the alias, or the short name when the alias is empty, passed through a
        /// Tools helper.
        /// </summary>
        void GenerateCall(TimeSeriesContext context, TextWriter writer, string callee, IReadOnlyList<PropFieldAggregator> propFieldAggregators, string alias, string functionModifier)
        {
            var args = string.Empty;
            var definities = string.Empty;
            foreach (var propFieldAggregator in propFieldAggregators)
            {
                if (!string.IsNullOrEmpty(args))
                {
                    args += ", ";
                    definities += ", ";
                }
                args += propFieldAggregator.Name;
                if (propFieldAggregator.Name == "Input")
                    definities += typeof(Series).Name;
                else
                    definities += Tools.GetSimplifiedType(propFieldAggregator.Type);
                definities = definities + " " + propFieldAggregator.Name;
            }

            var isMultiInput = context.Subseries.Count > 1;
            writer.WriteLine("\tpublic {3} {2} {0}({1})", Tools.ObfuscatedFormula(string.IsNullOrEmpty(alias) ? context.ShortName : alias), definities,
                isMultiInput ? typeof(ISeriesArray).Name : typeof(Series).Name, functionModifier);
            writer.WriteLine("\t{");
            writer.WriteLine("\t\treturn {2}GetIndicator{3}<{4}.{0}>({1});", context.TypeName, args, callee, isMultiInput ? "M" : string.Empty, context.Namespace);
            writer.WriteLine("\t}");
            writer.WriteLine();
        }

        /// <summary>
        /// Builds the whole source in memory, with the using lines, the Imported class and static
        /// wrappers for each context, and writes it in one call.
        /// </summary>
        void WriteImportedClassFile(string filePath, IDictionary<TimeSeriesContext, string> contextToAlias)
        {
            var builder = new System.Text.StringBuilder();
            using (TextWriter writer = new StringWriter(builder))
            {
                // <=== Write Usings ===>
                new[] { typeof(PseudoDynamicAttribute) }.Select(t => t.Namespace).Concat(@"System").Concat(@"System.Collections.Generic").Concat(@"System.ComponentModel")
                    .ForEach(ns => writer.WriteLine("using " + ns + ";"));

                // <=== Write Class ===>
                writer.WriteLine(
                    @"

namespace BRIRETO.Clients.Charts.Custom
{
    /// <summary>Implements set of function wrappers for core indicators</summary>
    [PseudoDynamic]
    public sealed class Imported
    {
");
                contextToAlias.ForEach(pair => WriteCall(pair.Key, writer, "CustomIndicatorInternal.CurrentContext.", pair.Value, "static"));
                writer.WriteLine("\t}");
                writer.WriteLine("}");
            }
            _writeTextToFile.Write(filePath, builder.ToString());
        }

        Option<TimeSeriesContext> GetContext(string shortName)
        {
            // Takes the first indicator context outside the "Custom Indicators" category whose
            // short name matches, or None.
            return ListExtensions.Find(_getTimeSeriesContexts.Get(), context => context.IsIndicator && context.Category != "Custom Indicators" && context.ShortName == shortName);
        }
    }
}

/*
 * Writes a C# source file declaring an abstract CustomIndicator class whose methods each forward
 * to a GetIndicator call for one registered time-series indicator type. GenerateCustomIndicatorCS
 * writes the fixed header and passes each qualifying context to the first GenerateCall. That
 * GenerateCall emits a run of overloads with shrinking trailing parameter lists, documented from
 * the context. The second GenerateCall renders one overload's signature and body for a given
 * parameter list.
 */
namespace BRIRETO.Clients.Charts.Custom
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using TimeSeries;
    using Utils;
    using Tools = BRIRETO.Clients.Charts.Utils.Tools;

    internal class GenerateCustomIndicatorCsFile : IGenerateCustomIndicatorCsFile
    {
        private readonly Paths.IGetCustomIndicatorCsPath _getCustomIndicatorCsPath;
        private readonly TimeSeries.IGetTimeSeriesContexts _getTimeSeriesContexts;

        public GenerateCustomIndicatorCsFile(Paths.IGetCustomIndicatorCsPath getCustomIndicatorCsPath, IGetTimeSeriesContexts getTimeSeriesContexts)
        {
            _getCustomIndicatorCsPath = getCustomIndicatorCsPath;
            _getTimeSeriesContexts = getTimeSeriesContexts;
        }

        private string CustomIndicatorCsPath => _getCustomIndicatorCsPath.Get();

        public void Generate()
        {
        }

        public void GenerateCustomIndicatorCS()
        {
            // StreamWriter creates the file or overwrites an existing one, and disposing it at the
            // end of the using block flushes the generated text.
            using (TextWriter writer = new StreamWriter(CustomIndicatorCsPath))
            {
                writer.WriteLine(@"
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BRIRETO.WinForms;

namespace BRIRETO.Clients.Charts.Custom
{
    /// <summary>Implements set of function wrappers for core indicators</summary>
    [PseudoDynamic]
    public abstract class CustomIndicator : CustomIndicatorInternal
    {
");
                foreach (TimeSeriesContext context in _getTimeSeriesContexts.Get())
                {
                    // Only internal, non-TA indicator contexts get wrappers; the category test
                    // against "Custom Indicators" is an exact, case-sensitive comparison.
                    if (context.IsIndicator && !context.IsTa && context.IsInternal && context.Category != "Custom Indicators")
                    {
                        // With an empty callee, alias and modifier, each wrapper calls
                        // GetIndicator unqualified, is named from the context's ShortName and has
                        // no extra modifier.
                        GenerateCall(context, writer, string.Empty, string.Empty, string.Empty);
                    }
                }
                writer.WriteLine("	}");
                writer.WriteLine("}");
            }
        }

        /// <summary>
        /// Emits one overload per pass and drops the last parameter after each pass, stopping once
        /// the last remaining parameter is Input or the list runs out. Parameters Input, Period,
        /// Shift give (Input, Period, Shift), (Input, Period) and (Input). Parameters A, B give (A,
        /// B) and (A), never a parameterless overload. A context with no parameters produces
        /// nothing.
        /// </summary>
        private void GenerateCall(TimeSeriesContext context, TextWriter writer, string callee, string alias, string functionModifier)
        {
            List<PropFieldAggregator> lstProps = context.PropFieldAggregators.ToList();
            for (int index = lstProps.Count - 1; index >= 0; index--)
            {
                writer.WriteLine("	/// <summary>");
                writer.WriteLine("	/// " + context.Name);
                writer.WriteLine("	/// </summary>");
                writer.WriteLine("	/// <remarks>");
                // Each newline in the formula description starts a new para element.
                writer.WriteLine("	/// <para>" + context.GetFormulaDescription().Replace("\n", "</para>\n	/// <para>") + "</para>");
                writer.WriteLine("	/// </remarks>");

                // The signature and body are rendered into a buffer here but written only after
                // the doc comments and the attribute.
                StringWriter mainIndicatorWriter = new StringWriter();
                GenerateCall(context, mainIndicatorWriter, callee, lstProps, alias, functionModifier);
                foreach (PropFieldAggregator propertyOrField in lstProps)
                {
                    // Description "Smoothing length", DisplayName "Length", Name "Period" and
                    // Category "Parameters" give "Smoothing length. Parameter: Length. Category:
                    // Parameters. ". The display name is left out when it equals Name, and the
                    // category is left out only when it is null.
                    string s = string.Empty;
                    if (!string.IsNullOrEmpty(propertyOrField.Description))
                    {
                        s += propertyOrField.Description + ". ";
                    }

                    string displayName = propertyOrField.DisplayName;
                    if (!string.IsNullOrEmpty(displayName) && displayName != propertyOrField.Name)
                    {
                        s += "Parameter: " + displayName + ". ";
                    }

                    string category = propertyOrField.Category;
                    if (category != null)
                    {
                        s += "Category: " + category + ". ";
                    }

                    writer.WriteLine("	/// <param name=\"{0}\">{1}</param>", propertyOrField.Name, s);
                }

                // One subseries gives "Single series (X)"; any other count, zero included, gives
                // "Array of series: " followed by the comma-joined names.
                string returns = context.Subseries.Count == 1 ? "Single series (" + context.Subseries[0] + ")" : "Array of series: " + string.Join(", ", context.Subseries);
                writer.WriteLine("	/// <returns>{0}</returns>", returns);
                writer.WriteLine("	/// <example>{0}</example>", context.Example.Replace("Input", "InputData"));
                if (index == lstProps.Count - 1)
                {
                    // Newlines are escaped as backslash-n so the attribute's string literal stays
                    // on one line.
                    writer.WriteLine("	[Description(\"{0}\")]", context.GetFormulaDescription().Replace("\n", "\\n"));
                }

                writer.Write(mainIndicatorWriter);

                if (lstProps[index].Name == "Input")
                {
                    break;
                }

                lstProps.RemoveAt(index);
            }
        }

        /// <summary>
        /// Input is typed Series and every other member takes its type from
        /// Tools.GetSimplifiedType. With more than one subseries the wrapper returns ISeriesArray
        /// and calls GetIndicatorM; otherwise it returns Series and calls GetIndicator. Example:
        /// TypeName Foo in namespace N, two subseries and parameters Input and Period give a body
        /// of "return GetIndicatorM&lt;N.Foo&gt;(Input, Period);".
        /// </summary>
        private void GenerateCall(TimeSeriesContext context, TextWriter writer, string callee, List<PropFieldAggregator> lstProps, string alias, string functionModifier)
        {
            string args = string.Empty;
            string formal_args = string.Empty;
            foreach (PropFieldAggregator propertyOrField in lstProps)
            {
                if (!string.IsNullOrEmpty(args))
                {
                    args += ", ";
                    formal_args += ", ";
                }

                string memberName = propertyOrField.Name;
                args += memberName;
                if (memberName == "Input")
                {
                    formal_args += typeof(Series).Name;
                }
                else
                {
                    formal_args += Tools.GetSimplifiedType(propertyOrField.Type);
                }

                formal_args += " " + memberName;
            }

            bool isArray = context.Subseries.Count > 1;
            // The method name is the alias when it is non-empty, otherwise the context's
            // ShortName, passed through a Tools helper.
            writer.WriteLine("	public {3} {2} {0}({1})", Tools.ObfuscatedFormula(string.IsNullOrEmpty(alias) ? context.ShortName : alias), formal_args, isArray ? typeof(ISeriesArray).Name : typeof(Series).Name, functionModifier);
            writer.WriteLine("	{");
            writer.WriteLine("		return {2}GetIndicator{3}<{4}.{0}>({1});", context.TypeName, args, callee, isArray ? "M" : string.Empty, context.Namespace);
            writer.WriteLine("	}");
            writer.WriteLine();
        }
    }
}

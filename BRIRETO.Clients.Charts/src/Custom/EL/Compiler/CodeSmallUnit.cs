/*
 * Holds one compiled formula's state: its name, target, symbol table, parsed body, errors, plots
 * and the other units it references. Units order by target and then name, and that ordering keys
 * the References list. .NET methods called as series get one cached wrapper each, and the code
 * generator later turns each wrapper into a generated member. GetQuickInfoText returns null until
 * a symbol table has been attached.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler
{
	#region CodeSmallUnit
	class CodeSmallUnit : IComparable<CodeSmallUnit>
	{
		public readonly string NameEL;

		public string SourceFilename;

		public string Category;
		public string ShortName;
		public readonly CompileTarget Target;
		public LocalSymbolTable SymTable;

		public readonly SourceLocation StartLocation;
		public readonly BeginEndStatement Statement = new BeginEndStatement();
		public readonly EasyLanguageErrorCollection Errors = new EasyLanguageErrorCollection();
		public readonly Plotters Plotters = new Plotters();
		/// <summary>
		/// Keyed through CompareTo, so two units with the same target and name count as one
		/// reference; the int value carries no meaning beyond presence.
		/// </summary>
		internal readonly SortedList<CodeSmallUnit, int> References = new SortedList<CodeSmallUnit, int>();

		public bool HistoryUsed;
		public bool Precompiled;
		public bool IsSimpleFunction;
		public bool IntrabarOrderGeneration;
		public bool IsMutable;
		public bool IsLibrary;
		public bool Colorer;

		public CodeSmallUnit(string name, CompileTarget target, SourceLocation startLocation)
		{
			NameEL = name;
			Target = target;
			StartLocation = startLocation;
			// Start is set past every real location and End before every real location, so an
			// empty span has Start after End.
			Statement.SourceSpan.Start = new SourceLocation(int.MaxValue, int.MaxValue);
			Statement.SourceSpan.End = new SourceLocation(int.MinValue, int.MinValue);
		}

		public List<string> UnknownDependencies = new List<string>();

		public readonly List<string> DebugWatchList = new List<string>();
		/// <summary>
		/// Keyed by the runtime method handle, so each distinct .NET method gets exactly one
		/// wrapper per unit, and the wrappers come out in handle order.
		/// </summary>
		private readonly SortedList<long, dotNetWrapperFunction> _functionWrappers = new SortedList<long, dotNetWrapperFunction>();

		public string NameNET
		{
			get { return Tools.ObfuscatedFormula(NameEL); }
		}

		internal Function CreateSeriesWrapper(dotNetFunction dotNetFunction)
		{
			dotNetWrapperFunction result;
			var handle = dotNetFunction.MethodInfo.MethodHandle.Value.ToInt64();
			// A repeated call for the same method returns the wrapper built the first time instead
			// of adding a duplicate key.
			if (_functionWrappers.TryGetValue(handle, out result))
				return result;
			result = new dotNetWrapperFunction(dotNetFunction);
			_functionWrappers.Add(handle, result);
			return result;
		}

		public IEnumerable<CodeTypeMember> GetWrappers(CodeDomGenerator g)
		{
			// Select is deferred, so a new member is generated from each wrapper every time the
			// result is enumerated.
			return _functionWrappers.Values.Select(f => f.Create(g));
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}", Target, NameEL);
		}

		public string GetQuickInfoText()
		{
			var sb = new StringBuilder();
			if (SymTable == null)
			{
				// this happens if inside the code file there is a compile error above the definition of the formula
				return null;
			}

			var ret = SymTable.GetReturnValue();
			sb.Append(@"<img src=""resource:PublicMethod"" align=""absbottom""/> ");
			sb.Append(@"<span style=""color: blue;"">function</span> ");
			if (ret != null)
			{
				sb.Append(ret.Type);
				sb.Append(" ");
			}

			sb.Append(NameEL);

			sb.Append("(");
			
			// Inputs are joined by a comma with no space, e.g. an int Length and a double Price
			// give "(int Length,double Price)".
			sb.Append(string.Join(",", SymTable.GetInputs().Select(input => $"{input.Type} {input.Name}")));

			sb.Append(")");
			return sb.ToString();
		}

		public int CompareTo(CodeSmallUnit other)
		{
			var ret = Target.CompareTo(other.Target);
			if (ret == 0)
			{
				// Ties on target fall back to NameEL.CompareTo, which is a culture-sensitive,
				// case-aware string comparison.
				ret = NameEL.CompareTo(other.NameEL);
			}
			return ret;
		}

		internal void AddReference(CodeSmallUnit codeSmallUnit)
		{
			// The indexer overwrites instead of throwing, so adding the same unit twice is
			// harmless.
			References[codeSmallUnit] = 1;
		}
	}
	#endregion
}

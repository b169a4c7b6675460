/*
 * Carries per-unit compiler state while one formula is walked: the current pass, a stack of
 * enclosing branch statements, and a chain of symbol tables. Lookups run from the unit's local
 * table through the compiler's file-wide table, then the .NET table, then the target's keywords
 * and imported symbols. The file-wide table is shared across units, and each new context re-points
 * its parent to its own .NET table. Attributes are handled only in the symbol-looking pass, where
 * they set unit flags, add assembly references or watch variables, or record errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler
{
	#region CompileContext
	class CompileContext
	{
		/// <summary>
		/// Matched against the attribute name after ToLower, so attribute names are
		/// case-insensitive and these constants must stay lower case.
		/// </summary>
		const string strInfiniteLoopDetection = "infiniteloopdetection";
		const string strLegacyColorValue = "legacycolorvalue";
		const string strIntrabarOrderGeneration = "intrabarordergeneration";
		const string strReferenceNet = "reference.net";
		const string strDebug = "debug";

		/// <summary>
		/// CompilePass determines whether we're searching for close paren or actually emitting code
		/// </summary>
		public CompilePass CompilePass;

		/// <summary>
		/// this is necessary to disambiguate named parameters which are initialized as other parameters
		/// </summary>
		public bool InsideInputInitialExpression;

		readonly Stack<Statement> _branchStack = new Stack<Statement>();

		internal readonly ELCompiler ElCompiler;
		internal readonly CodeSmallUnit CodeSmallUnit;
		internal readonly SpecialSymbolTable TargetSpecificTable;
		internal readonly LocalSymbolTable SymTable;
		internal readonly dotNetSymbolTable DotNetSymbolTable;
		internal readonly ImportedSymbolTable ImportedSymbolTable;

		internal bool AvoidSimpleFunction;

		internal Scope Scope;

		internal int BreakScopes;

		internal CompileContext(ELCompiler elCompiler, CodeSmallUnit codeSmallUnit)
		{
			ElCompiler = elCompiler;
			CodeSmallUnit = codeSmallUnit;

			// With either argument null, the context keeps only the two references and every
			// symbol table stays null.
			if (CodeSmallUnit == null || elCompiler == null)
				return;

			ImportedSymbolTable = new ImportedSymbolTable(null, StaticAccess.GetTimeSeriesContexts);

			TargetSpecificTable = ELCompiler.TargetELKeywords[codeSmallUnit.Target];

			// wrap both the keyword table for the current target, and the value table for the current target
			// in a parent-scoped table, so that the .NET wrapper scope is below the DataTarget
			var specialSymbolTableWrapper = new SpecialSymbolTableWrapper(TargetSpecificTable, ImportedSymbolTable, Scope.DotNET);
			DotNetSymbolTable = new dotNetSymbolTable(specialSymbolTableWrapper);

			// Reassigned per context, so the file-wide table resolves through whichever context
			// was constructed last.
			elCompiler.FileWideSymTable.ParentScope = DotNetSymbolTable;

			SymTable = new LocalSymbolTable(elCompiler.FileWideSymTable);
			CodeSmallUnit.SymTable = SymTable;
		}

		public EasyLanguageErrorCollection Errors
		{
			get { return CodeSmallUnit.Errors; }
		}

		internal CompileTarget Target
		{
			get { return CodeSmallUnit.Target; }
		}

		public void PushBranch(Statement branch)
		{
			_branchStack.Push(branch);
		}

		public void PopBranch()
		{
			// Stack.Pop throws on an empty stack, so every PopBranch must follow a matching
			// PushBranch.
			_branchStack.Pop();
		}

		internal Statement PeekBranch()
		{
			// Returns null at top level instead of throwing.
			return _branchStack.Any() ? _branchStack.Peek() : null;
		}

		public void CheckConditionalAssignment(Variable v)
		{
			// Once a variable is marked conditional it stays marked; the check can only set the
			// flag, never clear it.
			if (v.ConditionalAssigment)
				return;
			if (!IsAssignedInContext(v))
				v.ConditionalAssigment = true;
		}

		public bool IsAssignedInContext(Variable v)
		{
			// A null entry counts as an assignment outside any branch, so the variable is assigned
			// whatever branch is current.
			var ret = v.Assignments.IndexOf(null) > -1;
			if (!ret && v.Assignments.Count > 0)
			{
				// scan through the branch stack looking for an assignment
				foreach (var branch in _branchStack)
				{
					if (v.Assignments.IndexOf(branch) > -1)
					{
						ret = true;
						break;
					}
				}
			}
			return ret;
		}


		public Plotters Plotters
		{
			get { return CodeSmallUnit.Plotters; }
		}

		internal void WalkAttribute(AttributeStatement attributeStatement)
		{
			// In every other pass attributes are ignored, so each attribute is checked and
			// reported once.
			if (CompilePass != CompilePass.SymbolLooking)
				return;
			switch (attributeStatement.Name.ToLower())
			{
				case strInfiniteLoopDetection:
				case strLegacyColorValue:
					// These report the unsupported-attribute error only and return before the
					// misused-attribute error at the end.
					Errors.Add(new EasyLanguageError(attributeStatement.SourceSpan.Start, true, ErrorCode.UnsupportedAttribute, attributeStatement.Name));
					return;
				case strIntrabarOrderGeneration:
					// Honored only for strategies with a boolean value; anything else drops out of
					// the switch and is reported as misused.
					if (Target == CompileTarget.Strategy && attributeStatement.Value is bool)
					{
						var isEnabled = (bool)attributeStatement.Value;
						CodeSmallUnit.IntrabarOrderGeneration = isEnabled;
						return;
					}
					break;
				case strReferenceNet:
					if (attributeStatement.Value is string)
					{
						var assemblyName = attributeStatement.Value.ToString();
						// The name list is kept free of duplicates, but AddAssembly is still
						// called on every occurrence.
						if (ElCompiler.ReferencedAssemblies.IndexOf(assemblyName) == -1)
							ElCompiler.ReferencedAssemblies.Add(assemblyName);
						DotNetSymbolTable.AddAssembly(assemblyName);
						return;
					}
					break;
				case strDebug:
					// A non-string value becomes empty, and empty entries are dropped, e.g. "a,,b"
					// gives "a" and "b" while ",," gives nothing and is reported.
					var debugCsvList = (attributeStatement.Value as string ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					if (debugCsvList.Length > 0)
					{
						CodeSmallUnit.DebugWatchList.AddRange(debugCsvList);
						return;
					}
					Errors.Add(new EasyLanguageError(attributeStatement.SourceSpan.Start, true, ErrorCode.IncorrectWatchVariablesAttribute, attributeStatement.Name, attributeStatement.Value));
					break;
				default:
					// Unknown names get this error and then also the misused-attribute error
					// below, so two errors are recorded.
					Errors.Add(new EasyLanguageError(attributeStatement.SourceSpan.Start, ErrorCode.UnknownAttribute, attributeStatement.Name));
					break;
			}
			Errors.Add(new EasyLanguageError(attributeStatement.SourceSpan.Start, ErrorCode.MisusedAttribute, attributeStatement.Name));
		}
	}
	#endregion
}

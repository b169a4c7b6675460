/*
 * Base symbol for callable functions of the expression language. It carries the typed inputs and
 * the simple and mutable flags, and for functions defined in user code it also carries the unit
 * they come from. Subclasses override NameNET, GenerateCall, EnforceSeries and IsInstantiated to
 * change how a call is emitted. By default a call is emitted as a static-style call on the type
 * named by TargetObjectName. GetInput gives params-aware access to an input list, and
 * dotNetFunction's overload matching uses it to line up arguments position by position.
 * GetQuickInfoText builds the HTML-like tooltip text for a function.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using System.Text;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
	class Function: Symbol
	{
		/// <summary>
		/// Set only by the constructor that takes a CodeSmallUnit, and null otherwise. Whether it
		/// is null changes both NameNET and EnforceSeries.
		/// </summary>
		new public readonly CodeSmallUnit Unit;  // Nullable
		public readonly List<Input> Inputs;
		public readonly Boolean _IsMutable;
		public readonly Boolean IsSimple;

		public Function(String Name, TypeDef Type,
									IEnumerable<Input> inputs,
									Scope Scope, CompileTarget target, Boolean isSimple, Boolean IsMutable
								):
					base(Name, Type, Scope, target)
		{
			this.Inputs = new List<Input>(inputs);
			this.IsSimple = isSimple;
			this._IsMutable = IsMutable;
		}

		/// <summary>
		/// Builds a package-scoped function from a unit, taking its EL name and its simple and
		/// mutable flags from that unit.
		/// </summary>
		public Function(CodeSmallUnit unit, TypeDef Type,
									IEnumerable<Input> inputs):
					this(unit.NameEL,Type, inputs, Scope.Package, CompileTarget.Function, unit.IsSimpleFunction, unit.IsMutable)
		{			
			this.Unit = unit;	
		}

		public override int ImageIndex
		{
			get{ return 15; }
		}

		public override String NameNET 
		{
			get
			{
				// Unit-backed functions use the unit's .NET name. Others fall back to the symbol's
				// own name.
				if (Unit == null)
					return base.NameNET;
				else
					return Unit.NameNET;
			}
		}

		public override bool CanKeepHistory
		{
			get
			{
				// Only non-simple functions can keep a history of values.
				return !IsSimple; 
			}
		}

		internal override string EnforceSeries(CompileContext context, int depth)
		{
			// A function can act as a series if it returns one or if it comes from a unit. In both
			// cases the context is told to avoid simple functions, and null means no error.
			// Otherwise the returned string is the error message.
			if (Type.ComplexType == ComplexType.Series || Unit != null)
			{
				context.AvoidSimpleFunction = true;
				return null;
			}

			return Name + " function has no history";
		}

		public override Boolean IsMutable
		{
			get
			{
				return _IsMutable;
			}
		}

		public override AssignmentStatus IsAssigned
		{
			get
			{
				return AssignmentStatus.Unambiguously;
			}
		}

		public override Boolean Used
		{
			get
			{
				// Usage is not tracked for functions, and both accessors throw, so callers must
				// never read or set Used on a Function.
				throw new System.NotSupportedException();
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}

		protected virtual String TargetObjectName
		{
			get
			{
				// Names the holder that GenerateCall qualifies calls with. ImportedFunction
				// overrides it.
				return "_F_";
			}
		}

		internal virtual CodeExpression GenerateCall(CodeDomGenerator g, List<CodeExpression> args)
		{
			// Emits TargetObjectName.NameNET(args). For example, NameNET "Foo" with two arguments
			// gives _F_.Foo(a, b).
			return new CodeMethodInvokeExpression( 
				new CodeMethodReferenceExpression(
					new CodeTypeReferenceExpression(TargetObjectName), NameNET), args.ToArray());
		}

		public override String ToString()
		{
			return string.Format("{0} {1}(...): {2}", Type, Name, Target);
		}

		/// <summary>
		/// This property hides the base member instead of overriding it, so the result depends on
		/// the static type the caller uses. Subclasses override this version.
		/// </summary>
		new public virtual bool IsInstantiated
		{
			get
			{
				return !IsSimple;
			}
		}

		internal CodeTypeReference GetCodeTypeReference()
		{
			return new CodeTypeReference(NameNET);
		}

		/// <summary>
		/// Returns the input at position i. Past the end, it returns the last input if that input
		/// is params, and null otherwise. For example, inputs (x, params y) with i = 4 return y,
		/// while inputs (x, y) with i = 2 return null. An empty list always gives null.
		/// </summary>
		internal static Input GetInput(List<Input> inputs, int i)
		{
			if (i < inputs.Count)
				return inputs[i];

			if (inputs.Count > 0)
			{
				Input last = inputs[inputs.Count - 1];
				if (last.IsParams)
					return last;
			}
			return null;
		}

		/// <summary>
		/// There is no series version by default. dotNetFunction overrides this.
		/// </summary>
		internal virtual Function GetSeriesVersion(CodeSmallUnit g)
		{
			return null;
		}

		public string GetQuickInfoText()
		{
			return GetQuickInfoText(false);
		}

		/// <summary>
		/// With isSkipInput set, any input named "Input" is left out, and commas appear only
		/// between the inputs that are kept.
		/// </summary>
		public string GetQuickInfoText(Boolean isSkipInput)
		{
			var sb = new StringBuilder(); 
			sb.Append("<img src=\"resource:PublicMethod\" align=\"absbottom\"/> ");
			sb.Append("<span style=\"color: blue;\">function</span> ");
			sb.Append(Type); sb.Append(" ");
			sb.Append(Name); sb.Append("(");
			String comma = String.Empty;
			foreach (Input arg in Inputs)
			{
				if (!isSkipInput || arg.Name != "Input")
				{
					sb.Append(comma);
					// The first kept input gets no leading comma, and each later one is preceded
					// by one.
					if (comma == String.Empty)
						comma = ",";
					sb.Append(arg.Type); sb.Append(" ");
					sb.Append(arg.Name);
				}
			}
			sb.Append(")");
			return sb.ToString();
		}
		
	}
}

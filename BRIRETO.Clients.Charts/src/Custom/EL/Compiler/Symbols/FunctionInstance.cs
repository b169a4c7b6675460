/*
 * A variable that stands for one instantiated function object in generated code: a field of the
 * function's generated type plus the constructor call that creates it. The instance always counts
 * as assigned and mutable, and whether it keeps history follows the function. When
 * FakeInputInitial is set, both GetCodeDomDeclaration and GenerateInstance return null, so neither
 * a field nor a creation expression is produced.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
	class FunctionInstance: Variable
	{
		public readonly Function Function;
		/// <summary>
		/// These are the arguments GenerateInstance passes to the function type's constructor.
		/// </summary>
		public readonly List<CodeExpression> Args = new List<CodeExpression>();
		public readonly String FullName = String.Empty;
		public readonly Boolean FakeInputInitial;

		public FunctionInstance(String FullName, String generatedNameNET, Function function, Boolean FakeInputInitial):
					base(generatedNameNET, function.Type, Scope.Local, true)
		{
			this.FullName = FullName;
			this.Function = function;
			this.FakeInputInitial = FakeInputInitial;
			Assigned = true;	
		}

		public override Boolean IsMutable
		{					
			get
			{
				return true;
			}
		}
		public override Boolean CanKeepHistory
		{
			get
			{
				return Function.CanKeepHistory;
			}
		}
		public override AssignmentStatus IsAssigned
		{
			get
			{
				return AssignmentStatus.Unambiguously;
			}
		}
		internal CodeExpression GenerateCall(CodeExpression targetObject)
		{
			// The instance itself is the call target, so the expression is returned unchanged.
			return targetObject;
		}
		internal override CodeTypeMember GetCodeDomDeclaration()
		{
			if (FakeInputInitial)
				return null;
			else
				return new CodeMemberField(new CodeTypeReference(Function.NameNET), NameNET);
		}

		internal CodeObjectCreateExpression GenerateInstance()
		{
			if (FakeInputInitial)
				return null;
			else
				return new CodeObjectCreateExpression( Function.GetCodeTypeReference(), Args.ToArray());
		}
	}




}

/*
 * A function that lifts a .NET method to one that works on series. Its result type is turned into
 * its series form, and so are its simple inputs other than strings. Create emits a public method
 * named after the original whose body returns Call(typeof(DeclaringType), "methodName", args...),
 * passing each wrapper parameter through in order. Calls to the wrapper are unqualified, so the
 * emitted method must sit in the same generated class as its callers. Create also resets the
 * original's cached series version.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
	class dotNetWrapperFunction : Function
	{

		private readonly dotNetFunction Original;

		public dotNetWrapperFunction(dotNetFunction original)
			: base(GetValidatedName(original.Name), original.Type.Seriesed, GetSeriesInputs(original.Inputs), original.Scope, original.Target, true, false)
		{
			this.Original = original;
		}



		public override string NameNET
		{
			get { return Original.NameNET; }
		}

		static IEnumerable<Input> GetSeriesInputs(List<Input> list)
		{
			foreach(Input input in list)
			{
				// Strings stay simple, and any other simple input is replaced by its series type.
				if (input.Type.ComplexType == ComplexType.Simple  && input.Type.PrimitiveType!=PrimitiveType.String)
					yield return new Input(input.Name, input.Type.Seriesed, input.Scope, input.IsParams, false);
				else
					yield return input;
			}
		}

		private static string GetValidatedName(string p)
		{
			return p;
		}


		internal override CodeExpression GenerateCall(CodeDomGenerator g, List<CodeExpression> args)
		{
			String MethodName = NameNET;
			return new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(null, MethodName), args.ToArray());
		}



		internal System.CodeDom.CodeTypeMember Create(CodeDomGenerator g)
		{
			CodeMemberMethod Method =
					new CodeMemberMethod()
					{
						Attributes = MemberAttributes.Public | MemberAttributes.Final,
						ReturnType = new CodeTypeReference(typeof(Series).Name)
					};

			List<CodeExpression> Expressions = new List<CodeExpression>();
			// Call receives the declaring type and the original method name first, followed by one
			// argument per wrapper parameter.
			CodeTypeReference ParentClassType = new CodeTypeReference(Original.MethodInfo.DeclaringType);
			Expressions.Add(new CodeTypeOfExpression(g.TryToRemoveNamespace(ParentClassType)));
			Expressions.Add(new CodePrimitiveExpression(Original.NameNET));

			foreach (Input input in this.Inputs)
			{
				// Each parameter type is also passed to TryToRemoveNamespace.
				CodeParameterDeclarationExpression Parameter = input.GetCodeDomParam(true);
				g.TryToRemoveNamespace(Parameter.Type);
				Method.Parameters.Add(Parameter);
				Expressions.Add(new CodeArgumentReferenceExpression(input.NameNET));
			}

			Method.Name = NameNET;
			CodeMethodReturnStatement MethodReturnStatement =
					new CodeMethodReturnStatement(
						new CodeMethodInvokeExpression(
							new CodeMethodReferenceExpression(null, "Call"), Expressions.ToArray()));

			Method.Statements.Add(MethodReturnStatement);

			// Resetting the original's series version makes its next GetSeriesVersion call search
			// again instead of returning the cached result.
			Original.ResetSeriesVersion();

			return Method;
		}
	}
}

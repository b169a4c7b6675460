/*
 * A function symbol for a .NET type used as a functor. Its EL name is the type's short name and
 * its .NET name is the type's nesting path. It is never simple, so it is instantiated and can keep
 * history. It is mutable when the type carries the ELMutable attribute, inherited ones included.
 * Calls and references go through the base Function code.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
	internal class dotNetFunctor: Function
	{
		private readonly Type FunctorType;

		public dotNetFunctor
			(Type FunctorType, TypeDef Type, 
			IEnumerable<Input> inputs, 
			Scope Scope, CompileTarget target):
					base(FunctorType.Name, Type, inputs, Scope, target, false, hasMutableAttribute(FunctorType))
		{
			this.FunctorType = FunctorType;
		}

		private static Boolean hasMutableAttribute(Type FunctorType)
		{
			return FunctorType.GetCustomAttributes(typeof(ELMutable), true).Length > 0;
		}

		public override String NameNET
		{
			get
			{
				return GetFullName(FunctorType);
			}
		}

		internal override CodeExpression GetCodeDomReference(CodeDomGenerator g)
		{
			return base.GetCodeDomReference(g);
		}

		internal override CodeExpression GenerateCall(CodeDomGenerator g, List<CodeExpression> args)
		{
			return base.GenerateCall(g, args);
		}


		/// <summary>
		/// Walks outward through declaring types, so a type C nested in B nested in A gives A.B.C.
		/// Namespaces are not included.
		/// </summary>
		private static String GetFullName(Type FunctorType)
		{
			String res = FunctorType.Name;
			if (!(FunctorType.ReflectedType == null))
				res = GetFullName(FunctorType.ReflectedType) + "." + res;
			return res;
		}
	}
}

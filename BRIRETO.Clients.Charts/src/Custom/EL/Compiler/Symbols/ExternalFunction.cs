/*
 * Represents a function that lives in a native library and emits a DllImport declaration for it
 * into the generated code. The constructor turns each parameter type into an input named arg1,
 * arg2 and so on, and registers the symbol as a simple, mutable, local function.
 * GetCodeDomDeclaration resolves the library path through the linked-file finder captured at
 * construction and writes an extern static method as a raw snippet. GenerateCall then calls that
 * method by name with no target object, so the declaration and the call belong in the same
 * generated class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Composition;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
	 class ExternalFunction: Function
	{
		public readonly String Dll;
		public readonly ExternalType ResultType;
		public readonly List<ExternalType> Parameters;
		private readonly IFindLinkedFile _findLinkedFile;

		public ExternalFunction(String dll, String functionName, ExternalType resultType, List<ExternalType> parameters):
					base(functionName, 
								(TypeDef)resultType,
								ToInputs(parameters), 
								Scope.Local, 
								CompileTarget.Function, true, true)
		{
			this.Dll = dll;
			this.ResultType = resultType;
			this.Parameters = parameters;
			this._findLinkedFile = StaticAccess.FindLinkedFile;
		}

		static IEnumerable<Input> ToInputs(List<ExternalType> parameters)
		{
			int argn = 1;
			foreach(ExternalType et in parameters)
			{
				// Inputs are numbered from 1 here, while the extern declaration below numbers its
				// parameters from 0. Both lists keep the same order.
				yield return new Input("arg" + argn, (TypeDef)et, null, false);
				argn++;
			}
		}

		internal override CodeExpression GenerateCall(CodeDomGenerator a, List<CodeExpression> args)
		{
			return new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(null, NameNET), args.ToArray());
		}

		internal override CodeTypeMember GetCodeDomDeclaration()
		{
			string dllToFind = _findLinkedFile.Find(Dll);

			// Backslashes are doubled because the path is placed inside a C# string literal in the
			// snippet, so dir\file.dll becomes dir\\file.dll in the source text.
			dllToFind = dllToFind.Replace(@"\", @"\\");

			CodeSnippetTypeMember import = new CodeSnippetTypeMember();
			// Formatting the attribute Type yields its full name,
			// System.Runtime.InteropServices.DllImportAttribute, so the snippet needs no using
			// directive.
			string snippet = string.Format("\t\t[{0}(\"{1}\")]\n", typeof(DllImportAttribute), dllToFind);
			var resultType = TypeDef.ToNET(ResultType);
			// A void result is written as the keyword because typeof(void) formats as System.Void,
			// which C# rejects as a return type.
			snippet += string.Format("\t\tprivate extern static {0} {1}(", resultType == typeof(void) ? (object)"void" : resultType, NameNET);

			for (int inx = 0; inx < Parameters.Count; inx++)
			{
				var t = TypeDef.ToNET(Parameters[inx]);

				// FullName qualifies each parameter type. Parameters are named arg0, arg1 and so
				// on, and no comma follows the last one.
				snippet += string.Format("{0} arg{1}", t.FullName, inx);
				if (inx < Parameters.Count - 1)
					snippet += ", ";
			}
			snippet += ");";

			import.Text = snippet;
			return import;
		}

		public override bool IsInstantiated
		{
			get {
				// The extern method is called statically, so no instance is ever created.
				return false;
			}
		}
	}
}

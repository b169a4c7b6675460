/*
 * Describes a failed compilation as either a non-empty list of compiler errors or an exception.
 * The side that is not given keeps its empty default.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.Compilation
{
	class CICompileError
	{
		public IReadOnlyList<CompilerError> CompilerErrors { get; } = new List<CompilerError>();
		public LanguageExt.Option<Exception> Exception { get; } = LanguageExt.Option<Exception>.None;

		public CICompileError(IReadOnlyList<CompilerError> compilerErrors)
		{
			// An empty list is rejected because it would not describe an error.
			if (compilerErrors.IsEmpty())
				throw new InvalidOperationException("No error");

			CompilerErrors = compilerErrors;
		}

		public CICompileError(Exception exception)
		{
			Exception = exception;
		}
	}
}

/*
 * ELUtilities turns library files on disk into CodeDomData for compiling. A file that cannot be
 * read is logged and skipped instead of throwing, so a batch load keeps only the files that were
 * read successfully.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Domain.Common.Logging;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
	static class ELUtilities
	{
		static internal readonly string DefaultFileName    = "Noname.el";
		static internal readonly string SandboxNamespace   = "Sandbox";
		static internal readonly string TemporaryNamespace = "Temporary";

		/// <summary>
		/// Constructs code dom data from the file.
		/// </summary>
		static private Option<CodeDomData> CodeDomDataForFile(string fileName)
		{
			// The display name is the bare file name, so a path ending in "Avg.el" gets the
			// display name "Avg".
			return CodeDomDataForFile(fileName, Path.GetFileNameWithoutExtension(fileName));
		}

		/// <summary>
		/// Constructs code dom data from the file.
		/// </summary>
		static internal Option<CodeDomData> CodeDomDataForFile(string fileName, string displayName)
		{
			try
			{
				return new CodeDomData(fileName, File.ReadAllText(fileName), displayName);
			}
			catch (Exception e)
			{
				Log.WriteLine(Severity.Highlight, "QuickInfo; Could not read {0} library for compiling. Exception: {1}", fileName, e);

				return Option<CodeDomData>.None;
			}
		}

		/// <summary>
		/// Choose keeps only the Some results, and ToList reads every file at once instead of every
		/// time the sequence is enumerated.
		/// </summary>
		static internal IEnumerable<CodeDomData> GetCodeDomDataFromFileNames(IEnumerable<string> files)
			=> files.Choose(CodeDomDataForFile).ToList();
	}
}

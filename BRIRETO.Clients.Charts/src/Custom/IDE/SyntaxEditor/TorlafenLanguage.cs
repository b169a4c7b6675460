/*
 * Keeps the editor's external references in step with the indicators that the edited source
 * imports. On each text change, when the document carries a .NET project resolver, the code reads
 * the lines and asks the compiler for the imported indicators. Only when that set differs from the
 * last one loaded does it remove the previous temporary assembly, compile the related indicators
 * and add the resulting assemblies. Base handling runs afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.DotNet.Dom;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Domain.Common.Logging;

namespace BRIRETO.Clients.Charts.Custom.IDE.SyntaxEditor
{
	internal class TorlafenLanguage : CSharpLanguageBase
	{
		private readonly TorlafenCompiler _compiler;
		/// <summary>
		/// Import set from the last load that produced source code. A null value makes the next
		/// change reload.
		/// </summary>
		private Dictionary<string, string> _importedIndicators;
		private Assembly _importedIndicatorsAssembly;

		public TorlafenLanguage(TorlafenCompiler torlafenCompiler)
			: base(torlafenCompiler)
		{
			_compiler = torlafenCompiler;
		}

		protected override void OnDocumentTextChanged(Document document, DocumentModificationEventArgs e)
		{
			var dotNetProject = document.LanguageData as DotNetProjectResolver;
			if (dotNetProject == null)
				return;

			var lines = GetDocumentLines(document).ToList();

			var importedIndicators = _compiler.GetImportedIndicators(lines);

			if (!AreSame(importedIndicators, _importedIndicators))
			{
				RemoveImportedIndicatorsAssembly(dotNetProject);
				// Cleared before compiling so that, if no source code results, the next edit tries
				// again.
				_importedIndicators = null;

				var sourceCode = _compiler.CompileRelatedIndicators(lines, importedIndicators);

				if (!string.IsNullOrEmpty(sourceCode))
				{
					var assemblies = _compiler.ResolveAssemblyDependencies(sourceCode);

					// Only the first assembly is kept, and RemoveImportedIndicatorsAssembly later
					// removes it by full name, although every returned assembly is added.
					_importedIndicatorsAssembly = assemblies?.First();

					AddImportedIndicatorsAssembly(dotNetProject, assemblies);

					_importedIndicators = importedIndicators;
				}
			}
			base.OnDocumentTextChanged(document, e);
		}

		private IEnumerable<string> GetDocumentLines(Document document)
		{
			return document.Lines.Cast<DocumentLine>().Select(line => line.Text);
		}

		private void AddImportedIndicatorsAssembly(DotNetProjectResolver resolver, IEnumerable<Assembly> assemblies)
		{
			if (assemblies == null)
				return;

			try
			{
				foreach (Assembly assembly in assemblies)
					resolver.AddExternalReference(assembly);
			}
			catch (Exception e)
			{
				Log.WriteLine(Severity.Warning, "CSharpLanguage: Cannot add Imported Indicators temporary assembly: Exception: {0}", e);
			}
		}

		private void RemoveImportedIndicatorsAssembly(DotNetProjectResolver resolver)
		{
			if (_importedIndicatorsAssembly == null)
				return;

			try
			{
				resolver.RemoveExternalReference(_importedIndicatorsAssembly.FullName);
				// Left set when removal throws, so the next changed import set attempts removal
				// again.
				_importedIndicatorsAssembly = null;
			}
			catch (Exception e)
			{
				Log.WriteLine(Severity.Warning, "CSharpLanguage: Cannot remove Imported Indicators temporary assembly: Exception: {0}", e);
			}
		}

		private bool AreSame(Dictionary<string, string> dic1, Dictionary<string, string> dic2)
		{
			// A null previous set never matches, so the first text change always triggers a load.
			if (dic2 == null || dic1.Count != dic2.Count)
				return false;

			foreach (string key in dic1.Keys)
			{
				if (!dic2.TryGetValue(key, out var val))
					return false;

				// Values are compared as strings. For example, the same key with a changed value
				// counts as a different set.
				if (dic1[key] != val)
					return false;
			}

			return true;
		}
	}
}

/*
 * CSharpIde is the C# editor back end for custom indicators. It builds the current file through
 * the injected asynchronous assembly builder and reports the outcome through two callbacks.
 * PreCompile runs the IDE parser over a stream and adds its marks and colorers to lists the caller
 * owns. NewFile asks the user for a name, writes a prototype source file into the library folder
 * and returns its path. Filename must be set before Build is called, because the reference that
 * gets built is created from it.
 */
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.IDE.Parser;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.SimpleInjector;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using LanguageExt;
using SimpleInjector;
using System;
using System.IO;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
	/// <summary>
	/// Represents IDE for C# custom indicators
	/// </summary>
	internal class CSharpIde : IIde
	{
		private readonly IBuildTimeSeriesAssemblyAsync _buildTimeSeriesAssemblyAsync;
		private readonly ICreateCiRef _createCiRef;
		private readonly IGetLibraryPath _getLibraryPath;

		public string Filename { get; set; } = string.Empty;
		/// <summary>
		/// All three dependencies are stored without null checks, so a null one only fails when
		/// Build, DefaultFolder or NewFile uses it.
		/// </summary>
		public CSharpIde(IBuildTimeSeriesAssemblyAsync buildTimeSeriesAssemblyAsync, ICreateCiRef createCiRef, IGetLibraryPath getLibraryPath)
		{
			_buildTimeSeriesAssemblyAsync = buildTimeSeriesAssemblyAsync;
			_createCiRef = createCiRef;
			_getLibraryPath = getLibraryPath;
		}

		public virtual string Extension => "cs";
		public virtual string FileFilter => BRIRETO.WinForms.Classes.Resources.Localize("C# Files|*.cs");
		public string DefaultFolder => _getLibraryPath.Get();

		public ImportingOptions Importing => ImportingOptions.None;

		public void Import(TextReader reader, string filename)
		{
		}

		/// <summary>
		/// The first argument of each builder callback is ignored. A finished build passes only its
		/// optional compile error to afterBuild, and a failure passes only its exception to
		/// afterFailure.
		/// </summary>
		public void Build(Action<Option<CICompileError>> afterBuild, Action<Exception> afterFailure)
		{
			var contentDependentCIRef = _createCiRef.Create(Filename);
			_buildTimeSeriesAssemblyAsync.BuildAsync(contentDependentCIRef, true, (x, optionError) =>
			{
				afterBuild(optionError);
			}, (x,exception) =>
			{
				afterFailure(exception);
			});
		}

		public void PreCompile(Stream stream, System.Collections.Generic.List<Mark> marks, System.Collections.Generic.List<Colorer> colorers)
		{
			var scanner = new Scanner(stream);
			var parser = new Parser.Parser(scanner);

			// The scanner gets the parser's colorer collection before Parse runs, so coloring
			// found during scanning and parsing ends up in one place.
			scanner.Colorers = parser.Colorers;
			parser.Parse();

			// The results are appended, and the caller's lists are never cleared here.
			marks.AddRange(parser.Marks);
			colorers.AddRange(parser.Colorers);
		}

		public virtual string NewFile()
		{
			var indicatorName = InputBox.ExecuteLocalized("New Indicator", "Indicator Name", BRIRETO.WinForms.Classes.Resources.Localize("Noname"));
			// An empty string is returned both when the dialog is cancelled and when the name is
			// empty.
			if (string.IsNullOrEmpty(indicatorName)) return string.Empty;

			var prototype = new IndicatorPrototype { Name = indicatorName, Formula = BRIRETO.Clients.Charts.Utils.Tools.ObfuscatedFormula(indicatorName) };
			var subseries = new Details.SubseriesDef { Name = "R" };
			prototype.Series.Add(new IndicatorPrototype.SeriesDef(subseries, "InputData"));
			prototype.Kind = CodeKind.Expression;

			// The library path and the formula are joined with no separator added, so the path
			// returned by Get is used as the prefix exactly as it comes.
			var filename = _getLibraryPath.Get() + prototype.Formula + ".cs";
			if (File.Exists(filename) && !MessageDialog.Confirm(OwnerStyle.LastFocused,
				BRIRETO.WinForms.Classes.Resources.Localize("Do you want to overwrite old file with the same name '{0}'?", Path.GetFileName(filename)),
				BRIRETO.WinForms.Classes.Resources.Localize("Custom Indicator"), true))
				return string.Empty;

			GeneratePrototypeCS.Generate(filename, prototype);

			return filename;
		}

		/// <summary>
		/// The same fixed help page opens whatever control or identifier is passed in.
		/// </summary>
		public virtual void ContextHelp(Control control, Ident ident)
		{
			BRIRETO.WinForms.Classes.Tools.OpenLink("https://help.example/chartHelp");
		}
	}
}

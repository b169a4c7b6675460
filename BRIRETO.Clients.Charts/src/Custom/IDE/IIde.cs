/*
 * Describes one script IDE: its file conventions and current file name, building, pre-compiling a
 * stream into marks and colorers, importing text, context help and new-file content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.IDE.Parser;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.IDE;

internal interface IIde
{
	string Extension { get; }
	string FileFilter { get; }
	string DefaultFolder { get; }
	ImportingOptions Importing { get; }
	string Filename { get; set; }

	/// <summary>
	/// The outcome comes through callbacks, either a compile error option or an exception.
	/// </summary>
	void Build(Action<Option<CICompileError>> afterBuild, Action<Exception> afterFailure);
	void PreCompile(Stream stream, List<Mark> marks, List<Colorer> colorers);

	void Import(TextReader reader, string filename);

	void ContextHelp(Control control, Ident ident);

	string NewFile();
}

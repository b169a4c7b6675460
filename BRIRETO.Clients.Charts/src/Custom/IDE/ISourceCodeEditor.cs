/*
 * Abstracts the code editor control: view options, cursor and clipboard state, text and save flag,
 * clipboard, undo and search actions, help and named commands. It also raises an event asking for
 * compilation and one reporting errors.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.IDE.Parser;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Custom.IDE;

/// <summary>
/// This has the same parameters as IIde.PreCompile, so that method group can be attached to
/// CompileRequested directly.
/// </summary>
delegate void CompileDelegate(System.IO.Stream stream, System.Collections.Generic.List<Mark> marks,
	System.Collections.Generic.List<Colorer> colorers);

internal interface ISourceCodeEditor
{
	bool CurrentLineHighlightingVisible { get; set; }
	bool LineModificationMarkingEnabled { get; set; }
	bool ShowColumnGuide { get; set; }
	bool AutomaticOutlining { get; set; }
	int CurrentLine { get; }
	int CurrentCol { get; }
	bool CanRedo { get; }
	bool CanUndo { get; }
	bool CanPaste { get; }
	bool CanCopy { get; }
	Control Control { get; }
	string CodeText { get; set; }
	int TextLength { get; }
	bool ChangesNotSaved { get; set; }

	event CompileDelegate CompileRequested;
	event EventHandler<EventArgs<System.CodeDom.Compiler.CompilerError>> Error;

	void HighlightLine(int lineNo);
	void OnShow();
	void OnHide();
	void Hibernate();
	void MoveTo(int line, int column);
	void SelectAll();
	void Copy();
	void Paste();
	void PasteAt(int position, string text);
	void Cut();
	void Undo();
	void Redo();
	void Find();
	void FindNext();
	/// <summary>
	/// Takes the previous find or replace form and a mode, and returns the form to show.
	/// </summary>
	FindReplaceBaseForm FindReplaceFormFactory(FindReplaceBaseForm oldForm, FindReplaceBaseForm.Mode mode);

	void ContextHelp(IIde ide);
	void ExecuteAppAction(AppAction action);
}

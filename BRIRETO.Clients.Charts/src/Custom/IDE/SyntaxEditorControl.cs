/*
 * Hosts the Actipro SyntaxEditor as the IDE's source code editor and picks a language service
 * once, in the constructor, from the IDE type and, for EasyLanguage, the file extension. C# style
 * IDEs get a compiler-backed language and a DotNetProjectResolver loaded with that compiler's
 * referenced assemblies, and the compiler's Error events are re-raised through this control's own
 * Error event. ExecuteAppAction maps application menu actions to editing, bookmark, outlining,
 * macro, statistics and split-window operations. Caret positions exposed here are 1-based and
 * clamped to the document, while the editor's DocumentPosition and offsets are 0-based.
 */
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.DotNet.Dom;
using BRIRETO.WinForms.Classes;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.IDE.Parser;
using BRIRETO.Clients.Charts.Custom.IDE.SyntaxEditor;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Domain.Common.Logging;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
    /// <summary>
    /// Implements ISourceCodeEditor on top of SyntaxEditor: editing calls go to SelectedView, the
    /// view that holds the caret, while undo/redo, bookmarks-wide clearing, outlining and text go
    /// through Document.
    /// </summary>
    internal class SyntaxEditorControl : ActiproSoftware.SyntaxEditor.SyntaxEditor, ISourceCodeEditor
    {
        #region Constructors (1) 

        /// <summary>
        /// Every IDE type needs all three providers to be non-null, although getTimeSeriesContexts
        /// and getElLibraryPaths are only passed on in the EasyLanguage branch and getRootPath is
        /// only read later by CacheExternalReferences. ideType is matched by exact type equality,
        /// so a type not listed here, including a subclass, ends in ResetLanguage.
        /// </summary>
        public SyntaxEditorControl(Type ideType, string fileName, IGetTimeSeriesContexts getTimeSeriesContexts, Custom.Paths.IGetRootPath getRootPath, Custom.Paths.IGetElLibraryPaths getElLibraryPaths)
        {
            if (getTimeSeriesContexts == null)
            {
                throw new ArgumentNullException(nameof(getTimeSeriesContexts));
            }
            if (getElLibraryPaths == null)
            {
                throw new ArgumentNullException(nameof(getElLibraryPaths));
            }
            _getRootPath = getRootPath ?? throw new ArgumentNullException(nameof(getRootPath));
            // Filename must be set before the TSIde branch, which reads it through the property; a
            // null fileName would throw there at EndsWith.
            Filename = fileName;

            LineNumberMarginVisible = true;
            // The flag is set on whatever language the document holds before any branch below
            // assigns a new one.
            Document.Language.IsUpdating = true;
            if (ideType == typeof(CSharpIde))
            {
                // Torlafen gets a freshly created compiler from the static factory, while the
                // NinjaTrader language below is handed the factory itself.
                InitCSharpDocument(Document, new TorlafenLanguage(Composition.StaticAccess.TorlafenCompilerFactory.Create()), fileName);
            }
            else if (ideType == typeof(NinjaTraderIde))
            {
                InitCSharpDocument(Document, new NTLanguage(Composition.StaticAccess.NinjaTraderCompilerFactory), fileName);
            }
            else if (ideType == typeof(TSIde))
            {
                // Function is the default target; only the suffix changes it. For example
                // "MyAvg.elts" does not end with ".el", so it becomes Strategy, while "MyAvg.EL"
                // matches neither case-sensitive suffix and stays Function.
                CompileTarget compileTarget = CompileTarget.Function;
                if (Filename.EndsWith(".el"))
                {
                    compileTarget = CompileTarget.Indicator;
                }
                else if (Filename.EndsWith(".elts"))
                {
                    compileTarget = CompileTarget.Strategy;
                }
                // The EasyLanguage service is given this editor plus the two providers checked at
                // the top of the constructor, and the target chosen above.
                Document.Language = new Custom.IDE.SyntaxEditor.EasyLanguage(this, getTimeSeriesContexts, getElLibraryPaths)
                {
                    DefaultTarget = compileTarget
                };
            }
            else
            {
                // Any other IDE type drops back to the editor's default language.
                Document.ResetLanguage();
            }
        }

        #endregion Constructors 

        #region Methods (36) 

        public void Copy()
        {
            SelectedView.CopyToClipboard();
        }

        public void Cut()
        {
            SelectedView.CutToClipboard();
        }

        /// <summary>
        /// Each known action maps to one editor operation; an action with no case here falls out of
        /// the switch and does nothing.
        /// </summary>
        public void ExecuteAppAction(AppAction action)
        {
            switch (action)
            {
                case AppAction.EditCapitalize:
                    // Capitalize is done through CharacterCasing.Normal.
                    SelectedView.ChangeCharacterCasing(CharacterCasing.Normal);
                    break;

                case AppAction.EditClearBookmarks:
                    // Clears bookmarks on every line of the document, unlike EditToggleBookmark,
                    // which only looks at the current line.
                    Document.LineIndicators.Clear(BookmarkLineIndicator.DefaultName);
                    break;

                case AppAction.EditCommentSelection:
                    SelectedView.CommentLines();
                    break;

                case AppAction.EditCompleteWord:
                    // IntelliPrompt features are gated on the language found at the caret's
                    // context rather than Document.Language, so the check and the call use the
                    // same language object.
                    if (SelectedView.GetCurrentLanguageForContext().IntelliPromptMemberListSupported)
                        SelectedView.GetCurrentLanguageForContext().IntelliPromptCompleteWord(this);
                    break;

                case AppAction.EditConvertSpacesToTabs:
                    SelectedView.ConvertSpacesToTabs();
                    break;

                case AppAction.EditConvertTabsToSpaces:
                    SelectedView.ConvertTabsToSpaces();
                    break;

                case AppAction.EditCopy:
                    SelectedView.CopyToClipboard();
                    break;

                case AppAction.EditCopyAndAppend:
                    SelectedView.CopyAndAppendToClipboard();
                    break;

                case AppAction.EditCut:
                    SelectedView.CutToClipboard();
                    break;

                case AppAction.EditCutAndAppend:
                    SelectedView.CutAndAppendToClipboard();
                    break;

                case AppAction.EditDelete:
                    SelectedView.Delete();
                    break;

                case AppAction.EditDeleteBlankLines:
                    SelectedView.DeleteBlankLines();
                    break;

                case AppAction.EditDeleteHorizontalWhitespace:
                    SelectedView.DeleteHorizontalWhitespace();
                    break;

                case AppAction.EditDeleteLine:
                    SelectedView.DeleteLine();
                    break;

                case AppAction.EditDuplicateLine:
                    SelectedView.DuplicateLine();
                    break;

                case AppAction.EditEnableBookmark:
                    {
                        // Enabling flips CanNavigateTo on the bookmark already on the caret line;
                        // when the line has no bookmark the index is -1 and nothing changes.
                        // Invalidate repaints the margin so the new state shows at once.
                        int index = SelectedView.CurrentDocumentLine.LineIndicators.IndexOf(BookmarkLineIndicator.DefaultName);
                        if (index != -1)
                        {
                            (SelectedView.CurrentDocumentLine.LineIndicators[index] as BookmarkLineIndicator).CanNavigateTo = !(SelectedView.CurrentDocumentLine.LineIndicators[index] as BookmarkLineIndicator).CanNavigateTo;

                            Invalidate();
                        }
                    }
                    break;

                case AppAction.EditIndent:
                    SelectedView.Indent();
                    break;

                case AppAction.EditListMembers:
                    if (SelectedView.GetCurrentLanguageForContext().IntelliPromptMemberListSupported)
                        SelectedView.GetCurrentLanguageForContext().ShowIntelliPromptMemberList(this);
                    break;

                case AppAction.EditMakeLowercase:
                    SelectedView.ChangeCharacterCasing(CharacterCasing.Lower);
                    break;

                case AppAction.EditMakeUppercase:
                    SelectedView.ChangeCharacterCasing(CharacterCasing.Upper);
                    break;

                case AppAction.EditNextBookmark:
                    SelectedView.GotoNextLineIndicator(BookmarkLineIndicator.DefaultName);
                    break;

                case AppAction.EditOutdent:
                    SelectedView.Outdent();
                    break;

                case AppAction.EditParameterInfo:
                    if (SelectedView.GetCurrentLanguageForContext().IntelliPromptParameterInfoSupported)
                        SelectedView.GetCurrentLanguageForContext().ShowIntelliPromptParameterInfo(this);
                    break;

                case AppAction.EditPaste:
                    SelectedView.PasteFromClipboard();
                    break;

                case AppAction.EditPreviousBookmark:
                    SelectedView.GotoPreviousLineIndicator(BookmarkLineIndicator.DefaultName);
                    break;

                case AppAction.EditQuickInfo:
                    if (SelectedView.GetCurrentLanguageForContext().IntelliPromptQuickInfoSupported)
                        SelectedView.GetCurrentLanguageForContext().ShowIntelliPromptQuickInfo(this);
                    break;

                case AppAction.EditRedo:
                    Document.UndoRedo.Redo();
                    break;

                case AppAction.EditTabifySelectedLines:
                    SelectedView.TabifySelectedLines();
                    break;

                case AppAction.EditToggleBookmark:
                    // Toggling removes the bookmark from the current line when present; otherwise
                    // a new one is added through the document at the caret's 0-based line.
                    if (SelectedView.CurrentDocumentLine.LineIndicators.Contains(BookmarkLineIndicator.DefaultName))
                        SelectedView.CurrentDocumentLine.LineIndicators.Clear(BookmarkLineIndicator.DefaultName);
                    else
                        Document.LineIndicators.Add(new BookmarkLineIndicator(), Caret.DocumentPosition.Line);
                    break;

                case AppAction.EditToggleCase:
                    SelectedView.ToggleCharacterCasing();
                    break;

                case AppAction.EditTransposeCharacters:
                    SelectedView.TransposeCharacters();
                    break;

                case AppAction.EditTransposeLines:
                    SelectedView.TransposeLines();
                    break;

                case AppAction.EditTransposeWords:
                    SelectedView.TransposeWords();
                    break;

                case AppAction.EditTrimTrailingWhitespace:
                    SelectedView.TrimTrailingWhitespace();
                    break;

                case AppAction.EditUncommentSelection:
                    SelectedView.UncommentLines();
                    break;

                case AppAction.EditUndo:
                    Document.UndoRedo.Undo();
                    break;

                case AppAction.EditUntabifySelectedLines:
                    SelectedView.UntabifySelectedLines();
                    break;

                case AppAction.OutliningHideSelection:
                    {
                        // A node is built from the current selection; if one is created, the
                        // selection start is moved to the node's end before the node is collapsed,
                        // so the selection no longer lies inside the hidden range.
                        OutliningNode outliningNode = SelectedView.CreateOutliningNodeFromSelection(null);
                        if (outliningNode != null)
                        {
                            SelectedView.Selection.StartOffset = outliningNode.EndOffset;
                            outliningNode.Expanded = false;
                        }
                    }
                    break;

                case AppAction.OutliningStartAutomaticOutlining:
                    Document.Outlining.Mode = OutliningMode.Automatic;
                    break;

                case AppAction.OutliningStopOutlining:
                    // All nodes are cleared and the mode set to Manual so automatic outlining does
                    // not rebuild them; the refresh then redraws the document.
                    Document.Outlining.Clear();
                    Document.Outlining.Mode = OutliningMode.Manual;
                    RefreshOutlining();
                    break;

                case AppAction.OutliningStopHidingCurrent:
                    {
                        // The node's start and end offsets are copied into a TextRange before the
                        // node is removed, and only that range is refreshed afterwards.
                        OutliningNode outliningNode = Document.Outlining.RootNode.FindNodeRecursive(Caret.Offset);
                        if (outliningNode != null)
                        {
                            TextRange textRange = new TextRange(outliningNode.StartOffset, outliningNode.EndOffset);
                            Document.Outlining.Remove(outliningNode, false);
                            RefreshOutlining(textRange);
                        }
                    }
                    break;

                case AppAction.OutliningToggleAllOutlining:
                    {
                        // The state to toggle from defaults to expanded, is then taken from the
                        // first top-level node, and is finally overridden by the node at the
                        // caret. With no nodes and no node at the caret it stays true, and
                        // collapsing an empty root does nothing.
                        bool expanded = true;
                        if (Document.Outlining.RootNode.Count > 0)
                            expanded = Document.Outlining.RootNode[0].Expanded;

                        OutliningNode outliningNode = Document.Outlining.RootNode.FindNodeRecursive(Caret.Offset);
                        if (outliningNode != null)
                            expanded = outliningNode.Expanded;
                        else if (Caret.Offset > 0)
                        {
                            // When nothing is found at the caret, one offset back is tried, which
                            // catches a caret sitting just past a node's last character.
                            outliningNode = Document.Outlining.RootNode.FindNodeRecursive(Caret.Offset - 1);
                            if (outliningNode != null)
                                expanded = outliningNode.Expanded;
                        }

                        if (expanded)
                            Document.Outlining.RootNode.CollapseDescendants();
                        else
                            Document.Outlining.RootNode.ExpandDescendants();
                    }
                    break;

                case AppAction.OutliningToggleOutliningExpansion:
                    {
                        // Uses the same caret, then caret-minus-one lookup as the toggle-all case,
                        // but only flips the single node found.
                        OutliningNode outliningNode = Document.Outlining.RootNode.FindNodeRecursive(Caret.Offset);
                        if (outliningNode != null)
                            outliningNode.ToggleExpansion();
                        else if (Caret.Offset > 0)
                        {
                            outliningNode = Document.Outlining.RootNode.FindNodeRecursive(Caret.Offset - 1);
                            if (outliningNode != null)
                                outliningNode.ToggleExpansion();
                        }
                    }
                    break;

                case AppAction.ToolsMacrosCancel:
                    // Macro actions are raised as Actipro edit commands on the selected view
                    // rather than called directly.
                    SelectedView.RaiseEditCommand(new ActiproSoftware.SyntaxEditor.Commands.CancelMacroRecordingCommand());
                    break;

                case AppAction.ToolsMacrosPause:
                    SelectedView.RaiseEditCommand(new ActiproSoftware.SyntaxEditor.Commands.PauseResumeMacroRecordingCommand());
                    break;

                case AppAction.ToolsMacrosRecord:
                    SelectedView.RaiseEditCommand(new ActiproSoftware.SyntaxEditor.Commands.ToggleMacroRecordingCommand());
                    break;

                case AppAction.ToolsMacrosRun:
                    SelectedView.RaiseEditCommand(new ActiproSoftware.SyntaxEditor.Commands.RunMacroCommand());
                    break;

                case AppAction.ToolsTextStatistics:
                    // Statistics cover the selection when it is non-empty, otherwise the whole
                    // document, and the dialog title says which.
                    if (SelectedView.Selection.Length > 0)
                        SelectedView.GetTextStatisticsForSelectedText().Show(this, "Selected Text Statistics");
                    else
                        Document.GetTextStatistics().Show(this, "Document Statistics");
                    break;

                case AppAction.WindowNoSplits:
                case AppAction.WindowSplitFourWay:
                case AppAction.WindowSplitHorizontally:
                case AppAction.WindowSplitVertically:
                    // SplitType is always set to FourWay; the two flags below then decide which
                    // panes appear, and WindowNoSplits turns both off to leave a single view.
                    SplitType = SyntaxEditorSplitType.FourWay;

                    switch (action)
                    {
                        case AppAction.WindowNoSplits:
                            HasHorizontalSplit = false;
                            HasVerticalSplit = false;
                            break;

                        case AppAction.WindowSplitFourWay:
                            HasHorizontalSplit = true;
                            HasVerticalSplit = true;
                            break;

                        case AppAction.WindowSplitHorizontally:
                            HasHorizontalSplit = true;
                            HasVerticalSplit = false;
                            break;

                        case AppAction.WindowSplitVertically:
                            HasHorizontalSplit = false;
                            HasVerticalSplit = true;
                            break;
                    }
                    break;
            }
        }

        public void Find()
        {
        }

        public void FindNext()
        {
        }

        public FindReplaceBaseForm FindReplaceFormFactory(FindReplaceBaseForm oldForm, FindReplaceBaseForm.Mode mode)
        {
            // An existing form is reused only when it is a SyntaxEditorFindReplaceForm; any other
            // form is replaced by a new one with default FindReplaceOptions.
            SyntaxEditorFindReplaceForm result = oldForm as SyntaxEditorFindReplaceForm ?? new SyntaxEditorFindReplaceForm(this, new FindReplaceOptions());

            if (SelectedView.Selection.Length > 0)
            {
                // A non-empty selection seeds the search text; with no selection a reused form
                // keeps its previous search text.
                result.SearchText = SelectedView.SelectedText;
            }
            return result;
        }
        public void HighlightLine(int lineNo)
        {
            // Highlighting only moves the caret to the first column of the line through MoveTo's
            // clamping.
            MoveTo(lineNo, 1);
        }

        public void Hibernate()
        {
            // Only the text is discarded; Filename, language and settings stay, so assigning
            // CodeText later refills the same editor.
            Document.Text = String.Empty;
        }


        public void MoveTo(int line, int column)
        {
            // An empty line collection returns early with the caret left where it was.
            if (Document.Lines.Count <= 0) return;
            line = Math.Min(Math.Max(line, 1), Document.Lines.Count);
            column = Math.Max(Math.Min(column, Document.Lines[line - 1].Length), 1);
            Caret.Offset = Document.PositionToOffset(new DocumentPosition(line - 1, column - 1));
        }
        public void OnHide()
        {
        }

        public void OnShow()
        {
        }

        public void Paste()
        {
            // Pastes the clipboard's current data object explicitly into the selected view.
            SelectedView.PasteFromClipboard(Clipboard.GetDataObject());
        }

        public void PasteAt(int position, string text)
        {
            // Inserts at an absolute document offset, recorded as a ClipboardPaste modification,
            // without going through the selected view or its selection.
            Document.InsertText(DocumentModificationType.ClipboardPaste, position, text);
        }

        public void Redo()
        {
            Document.UndoRedo.Redo();
        }


        public void SelectAll()
        {
            SelectedView.Selection.SelectAll();
        }

        public void Undo()
        {
            Document.UndoRedo.Undo();
        }
        /// <summary>
        /// Re-raises compiler errors through OnError, so subscribers see this editor as the sender
        /// rather than the compiler.
        /// </summary>
        private void CompilerOnError(object sender, EventArgs<CompilerError> eventArgs)
        {
            OnError(eventArgs);
        }

        #endregion Methods 

        #region Delegates and Events (2) 

        public event EventHandler<EventArgs<CompilerError>> Error;
        #endregion Delegates and Events 

        #region Properties (14) 

        // Public Properties (14) 

        public int CurrentLine { get { return Caret.DocumentPosition.Line + 1; } }

        /// <summary>
        /// CurrentLine above and CurrentCol convert the caret's 0-based position to the same
        /// 1-based numbering that MoveTo accepts.
        /// </summary>
        public int CurrentCol { get { return Caret.DocumentPosition.Character + 1; } }

        public bool CanRedo { get { return Document.UndoRedo.CanRedo; } }

        public bool CanUndo { get { return Document.UndoRedo.CanUndo; } }

        public bool CanPaste { get { return SelectedView.CanPaste; } }

        /// <summary>
        /// Copy is possible whenever the selection covers at least one character.
        /// </summary>
        public bool CanCopy { get { return !(SelectedView.Selection.IsZeroLength); } }

        public bool LineModificationMarkingEnabled
        {
            get { return Document.LineModificationMarkingEnabled; }
            set { Document.LineModificationMarkingEnabled = value; }
        }



        /// <summary>
        /// Turning this off only switches to Manual mode; unlike OutliningStopOutlining it leaves
        /// the existing nodes in place.
        /// </summary>
        public bool AutomaticOutlining
        {
            get { return Document.Outlining.Mode == OutliningMode.Automatic; }
            set { Document.Outlining.Mode = value ? OutliningMode.Automatic : OutliningMode.Manual; }
        }


        /// <summary>
        /// The backing field starts false, so no guide shows until this is set to true. A change
        /// clears every column guide, then re-adds one at pixel offset 80 when enabled; setting the
        /// current value again does nothing.
        /// </summary>
        public bool ShowColumnGuide
        {
            get { return _showColumnGuideMenuItem; }
            set
            {
                if (_showColumnGuideMenuItem != value)
                {
                    _showColumnGuideMenuItem = value;
                    this.ColumnGuides.Clear();
                    if (value)
                        this.ColumnGuides.Add(new ColumnGuide(ColumnGuideValueType.PixelOffset, 80, SystemColors.ControlDark));
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns the editor itself so a host can place it in its control tree.
        /// </summary>
        public Control Control
        {
            get { return this; }
        }
        public string CodeText
        {
            get { return Document.Text; }
            set { Document.Text = value; }
        }
        public int TextLength
        {
            get { return Document.Length; }
        }
        /// <summary>
        /// Mirrors Document.Modified; setting it to false marks the current text as saved.
        /// </summary>
        public bool ChangesNotSaved
        {
            get { return Document.Modified; }
            set { Document.Modified = value; }
        }
        public string Filename { get; set; }

        #region CurrentIdent 

        /// <summary>
        /// Returns the token at or just before the caret as an Ident, or null at offset 0. A
        /// whitespace token makes it step back one token, so in "Close |" the caret on the space
        /// yields Ident("Close"). Invalid, whitespace, comment and paired tokens give null.
        /// </summary>
        public Ident CurrentIdent
        {
            get
            {
                if (Caret.Offset <= 0) return null;
                TextStream ts = Document.GetTextStream(Caret.Offset);
                if (ts.Token.IsWhitespace)
                    ts.GoToPreviousToken();
                if (ts.Token != null && !ts.Token.IsInvalid && !ts.Token.IsWhitespace && !ts.Token.IsComment && !ts.Token.IsPaired)
                    return new Ident(ts.TokenText);
                return null;
            }
        }

        #endregion CurrentIdent 

        #endregion Properties 

        #region Other Members 

        public const string CSHARP = "C#";

        public const string EASY_LANGUAGE = "EasyLanguage";

        public const string TR_MEMBER_LIST = "MemberListTrigger";

        /// <summary>
        /// Backing field for ShowColumnGuide; it tracks the requested state, not the contents of
        /// ColumnGuides.
        /// </summary>
        private bool _showColumnGuideMenuItem;

        private readonly Custom.Paths.IGetRootPath _getRootPath;

        /// <summary>
        /// Raised only through RaiseOnCompile with the stream, marks and colorers passed to it.
        /// </summary>
        public event CompileDelegate CompileRequested;

        /// <summary>
        /// Passes this editor and the identifier at the caret, which may be null, to the IDE's help
        /// lookup.
        /// </summary>
        public void ContextHelp(IIde ide)
        {
            ide.ContextHelp(this, CurrentIdent);
        }

        protected void RaiseOnCompile(Stream stream, List<Mark> marks, List<Colorer> colorers)
        {
            // Handlers are invoked only when at least one is attached.
            if (CompileRequested != null)
            {
                CompileRequested(stream, marks, colorers);
            }
        }

        private DotNetProjectResolver CacheExternalReferences(CSharpCompiler compiler, string fileName)
        {
            // The resolver's cache lives in a Cache folder under the root path given by
            // _getRootPath.
            var projRes = new DotNetProjectResolver { CachePath = $"{_getRootPath.Get()}\\Cache\\" };

            // Each referenced assembly path the compiler reports for the file is added in turn;
            // one that fails to load is logged as a warning and skipped so the remaining
            // references are still added.
            foreach (var reference in compiler.GetReferencedAssemblyPaths(fileName))
            {
                try
                {
                    projRes.AddExternalReference(reference);
                }
                catch (Exception)
                {
                    Log.WriteLine(Severity.Warning, "{0} assembly can not be loaded by DotNetProjectResolver", reference);
                }
            }
            return projRes;
        }
        /// <summary>
        /// The language is assigned first, then the resolver built from that language's compiler is
        /// stored as LanguageData, and finally this control subscribes to the compiler's Error
        /// event.
        /// </summary>
        private void InitCSharpDocument(Document Document, CSharpLanguageBase language, string fileName)
        {
            Document.Language = language;
            Document.LanguageData = CacheExternalReferences(language.Compiler, fileName);
            language.Compiler.Error += new EventHandler<EventArgs<CompilerError>>(CompilerOnError);
        }
        /// <summary>
        /// Raises Error with this control as sender; subclasses can override to intercept compiler
        /// errors.
        /// </summary>
        protected virtual void OnError(EventArgs<CompilerError> eventArgs)
        {
            if (Error != null)
                Error(this, eventArgs);
        }
        /// <summary>
        /// Explicitly implements the interface property by reading and writing the base editor's
        /// CurrentLineHighlightingVisible.
        /// </summary>
        bool ISourceCodeEditor.CurrentLineHighlightingVisible { get { return CurrentLineHighlightingVisible; } set { CurrentLineHighlightingVisible = value; } }
        #endregion Other Members 
    }
}

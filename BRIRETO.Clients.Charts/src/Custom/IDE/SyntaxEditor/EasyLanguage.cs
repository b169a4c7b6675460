/*
 * Connects the EL scanner, parser and compiler to the SyntaxEditor control. A lexical parse scans
 * the whole document and reports each token to the editor, filling the gaps between tokens with
 * whitespace tokens. A semantic parse queues an EasyLanguageParser on SemanticParserService, with
 * the document as the target that receives the parse result. Member lists, parameter info, quick
 * info and outlining then read that result from the document's SemanticParseData; member lists and
 * parameter info first wait for a pending parse. Symbol lookups build a fresh ELCompiler each
 * time, from the library files and, for the current code, the document text, so no compiled state
 * is kept between calls.
 */
using ActiproSoftware.SyntaxEditor;
using BRIRETO.Clients.Charts.Custom.EL;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Domain.Common.Logging;
using LanguageExt.UnsafeValueAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Token = BRIRETO.Clients.Charts.Custom.EL.Parser.Token;

#nullable enable
namespace BRIRETO.Clients.Charts.Custom.IDE.SyntaxEditor
{
	/// <summary>
	/// Editor language whose highlighting, IntelliPrompt and outlining are all computed per call
	/// from the document and the injected providers; the only settable state is DefaultTarget.
	/// </summary>
	internal class EasyLanguage : SyntaxLanguage
	{
		/// <summary>
		/// Checked for a created window handle before the shared semantic parser service is
		/// started.
		/// </summary>
		public readonly Control Owner;
		/// <summary>
		/// Supplies the time series contexts offered in member lists and searched for indicator
		/// signatures in quick info.
		/// </summary>
		private readonly IGetTimeSeriesContexts _getTimeSeriesContexts;
		/// <summary>
		/// Supplies the library file names compiled alongside the document for every symbol lookup.
		/// </summary>
		private readonly IGetElLibraryPaths _getElLibraryPaths;

		public override IWordBreakFinder WordBreakFinder { get; } = new DefaultWordBreakFinder();

		public EasyLanguage(Control owner, IGetTimeSeriesContexts getTimeSeriesContexts, IGetElLibraryPaths getElLibraryPaths)
			: base("EasyLanguage")
		{
			// Only the owner is null-checked; the two providers are stored as given and are first
			// dereferenced when an IntelliPrompt feature runs.
			this.Owner = owner ?? throw new ArgumentNullException(nameof(owner));
			_getTimeSeriesContexts = getTimeSeriesContexts;
			_getElLibraryPaths = getElLibraryPaths;
			// GetHighlightingStyle indexes HighlightingStyles by the name
			// Parser.GetHighlightStyleName returns, so these style names and that method's results
			// must agree.
			this.LineCommentDelimiter = "//";
			this.HighlightingStyles.Add(new HighlightingStyle("KeywordStyle", (string?) null, System.Drawing.Color.Blue, System.Drawing.Color.Empty));
			this.HighlightingStyles.Add(new HighlightingStyle("StringStyle", (string?) null, System.Drawing.Color.Maroon, System.Drawing.Color.Empty));
			this.HighlightingStyles.Add(new HighlightingStyle("NumberStyle", (string?) null, System.Drawing.Color.DarkOrange, System.Drawing.Color.Empty));
			this.HighlightingStyles.Add(new HighlightingStyle("IdentifierStyle", (string?) null, Color.FromArgb(50, 106, 109), System.Drawing.Color.Empty));
			this.HighlightingStyles.Add(new HighlightingStyle("CommentStyle", (string?) null, System.Drawing.Color.Green, System.Drawing.Color.Empty));
		}

		/// <summary>
		/// Handed to every parser that GetParser creates, for both lexical and semantic parses.
		/// </summary>
		public CompileTarget DefaultTarget { get; set; }

		public override IToken CreateDocumentEndToken(int startOffset, ILexicalState lexicalState)
		{
			// Kind -1 marks the zero-length token placed at the document end.
			return new BRIRETO.Clients.Charts.Custom.EL.Parser.Token(startOffset, 0, lexicalState) { kind = -1 };
		}

		public override bool IntelliPromptParameterInfoSupported => true;

		public override IToken CreateInvalidToken(int startOffset, int length, ILexicalState lexicalState)
		{
			// Kind -2 is also the kind given to the whitespace filler tokens built in
			// PerformLexicalParse.
			return new BRIRETO.Clients.Charts.Custom.EL.Parser.Token(startOffset, length, lexicalState) { kind = -2 };
		}

		public override HighlightingStyle GetHighlightingStyle(IToken token)
		{
			// The style is chosen from the token ID alone, through the name mapping in Parser.
			string highlightStyleName = Parser.GetHighlightStyleName(token.ID);
			return base.HighlightingStyles[highlightStyleName];
		}

		/// <summary>
		/// Apart from the zero-length check, the requested range is ignored: the scanner always
		/// reads the whole buffer from offset 0, and the full document range is returned so the
		/// editor treats everything as reparsed. OnPreParse still receives the requested start
		/// offset.
		/// </summary>
		public override TextRange PerformLexicalParse(Document document, TextRange parseTextRange, ILexicalParseTarget parseTarget)
		{
			if (parseTextRange.IsZeroLength)
				return parseTextRange;
			Parser parser = GetParser(document);
			int startOffset1 = parseTextRange.StartOffset;
			parseTarget.OnPreParse(startOffset1);
			// Reads the document's core text buffer directly, so the scanner sees the current text
			// instead of a copy made for this parse.
			ITextBufferReader textBufferReader = (ITextBufferReader) new StringBuilderTextBufferReader(document.GetCoreTextBuffer(), 0, 0);
			Scanner scanner = parser.scanner;
			scanner.buffer = new TextReaderBuffer(textBufferReader);
			scanner.IsReturnComments = true;
			scanner.InitBuffer();
			Token? pre = (Token?) null;
			Token? next = (Token?) null;
			while (!textBufferReader.IsAtEnd)
			{
				next = scanner.Scan();
				// Token offsets come from the scanner's pos; the gap arithmetic below relies on
				// StartOffset matching it.
				next.StartOffset = next.pos;
				// Tokens of kind 0 are not reported to the editor, and the text they cover is
				// picked up by the next gap filler.
				if (next != null && next.kind != 0)
				{
					// If the first reported token does not start at 0, a whitespace token covers
					// the text from 0 up to it, so the reported tokens always start at offset 0.
					if (pre == null && next.StartOffset > 0)
					{
						pre = new Token(0, next.StartOffset)
						{
							kind = -2
						};
						pre.SetIsWhitespace(true);
						parseTarget.OnTokenParsed((IToken) pre, pre.Length);
					}
					else if (pre != null && pre.EndOffset < next.StartOffset)
					{
						pre = new Token(pre.EndOffset, next.StartOffset - pre.EndOffset)
						{
							kind = -2
						};
						pre.SetIsWhitespace(true);
						parseTarget.OnTokenParsed((IToken) pre, pre.Length);
					}
					parseTarget.OnTokenParsed((IToken) next, next.Length);
					pre = next;
				}
			}
			// Trailing filler: if the scan produced no token at all, one whitespace token spans
			// the whole document; otherwise it spans from the last scanned token's end to the
			// document length. For example, with a length of 10 and a last end of 7, it covers 7
			// to 10.
			int startOffset3 = -1;
			if (next == null)
			{
				startOffset3 = 0;
			}
			else
			{
				int endOffset3 = next.EndOffset;
				int length = document.Length;
				if (endOffset3 < length)
					startOffset3 = next.EndOffset;
			}
			if (startOffset3 > -1)
			{
				Token token2 = new Token(startOffset3, document.Length - startOffset3)
				{
					kind = -2
				};
				token2.SetIsWhitespace(true);
				parseTarget.OnTokenParsed((IToken) token2, token2.Length);
			}
			parseTarget.OnPostParse();
			return new TextRange(0, document.Length);
		}

		private Parser GetParser(Document document)
		{
			// The document argument is unused; each call builds a new parser, so no scanner state
			// carries over between parses.
			return Parser.CreateParser(null, "none", this.DefaultTarget);
		}

		public override void PerformSemanticParse(
		  Document document,
		  TextRange parseTextRange,
		  SemanticParseFlags flags)
		{
			// The service is started only once the owner has a window handle; the request below is
			// queued either way.
			if (this.Owner.IsHandleCreated)
			{
				if (!SemanticParserService.IsRunning)
					SemanticParserService.Start();
			}

			// The result is delivered to the document as ISemanticParseDataTarget, which is where
			// later features read it through SemanticParseData.
			SemanticParserService.Parse( new SemanticParserServiceRequest(200, 
				  document, 
				  parseTextRange, 
				  flags, 
				  new EasyLanguageParser(this.GetParser(document), new EasyLanguageParser.PositionToOffsetConverter((line, column) =>
				{
					// Converts a parser line and column to a document offset, returning -1 when
					// either value is not below the limit or when PositionToOffset throws.
					int num = -1;
					if (line < 1073741823 && column < 1073741823)
					{
						try
						{
							num = document.PositionToOffset(new DocumentPosition(line, column));
						}
						catch
						{
						}
					}
					return num;
				})), (ISemanticParseDataTarget) document));
		}


		public override bool IntelliPromptCompleteWord(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor)
		{
			// Passes true so that a single matching entry completes the word instead of only
			// showing the list.
			return ShowIntelliPromptMemberList(syntaxEditor, true);
		}


		public override bool IntelliPromptMemberListSupported => true;

		public override bool ShowIntelliPromptMemberList(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor)
		{
			return ShowIntelliPromptMemberList(syntaxEditor, false);
		}

		/// <summary>
		/// Builds the member list from keywords, time series contexts, library units, .NET symbols
		/// and the symbols of the document unit under the caret, then shows it over the word at the
		/// caret.
		/// </summary>
		private bool ShowIntelliPromptMemberList(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, bool completeWord)
		{
			// Blocks until any queued parse of this document finishes, so SemanticParseData
			// reflects the current text.
			SemanticParserService.WaitForParse(SemanticParserServiceRequest.GetParseHashKey(syntaxEditor.Document, syntaxEditor.Document));
			EasyLanguageParser semanticParseData = syntaxEditor.Document.SemanticParseData as EasyLanguageParser;
			if (semanticParseData == null)
				return false;
			IntelliPromptMemberList memberList = syntaxEditor.IntelliPrompt.MemberList;
			memberList.ResetAllowedCharacters();
			memberList.Clear();
			memberList.ImageList = ActiproSoftware.SyntaxEditor.SyntaxEditor.ReflectionImageList;
			// Stays Deleted when no word touches the caret, which later makes the list open at the
			// caret without replacing text.
			TextRange deleted = TextRange.Deleted;
			int num = 0;
			if (syntaxEditor.Caret.Offset > 0)
			{
				TextStream textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
				// When the caret sits at the start of whitespace, the word just before it is used.
				// For example, after typing "Avg" and then moving onto the following space, the
				// "Avg" token's range becomes the range to replace.
				if (textStream.Token.IsWhitespace)
				{
					if (textStream.IsAtTokenStart)
					{
						textStream.GoToPreviousToken();
						if (!textStream.Token.IsWhitespace)
							deleted = textStream.Token.TextRange;
					}
				}
				else
				{
					if (!textStream.IsAtTokenStart)
						textStream.GoToCurrentTokenStart();
					deleted = textStream.Token.TextRange;
				}
				num = textStream.Offset;
			}
			ELCompilationUnit unit = semanticParseData.TopUnit;
			if (unit != null)
				unit.FindNodeRecursive(num);
			// Keys are lower-cased names, so entries that differ only in case collapse into one.
			// Keywords and the document's own units and symbols are assigned directly and replace
			// earlier entries, while AddMemberItem keeps whichever entry came first.
			Hashtable memberListItemHashtable = new Hashtable();
			foreach (string key in (IEnumerable<string>) ParsedColorers.Keywords.Keys)
				memberListItemHashtable[(object) key.ToLowerInvariant()] = (object) new IntelliPromptMemberListItem(key, 51);
			List<CodeDomData> list = ELUtilities.GetCodeDomDataFromFileNames(_getElLibraryPaths.Get()).ToList<CodeDomData>();
			ELCompiler elCompiler = ELCompiler.Create((IList<CodeDomData>) list, ELUtilities.TemporaryNamespace);
			// Only internal contexts outside the "Custom Indicators" category are listed, by short
			// name.
			_getTimeSeriesContexts.Get().Where((context => context.IsInternal && context.Category != "Custom Indicators")).ForEach((context => AddMemberItem(memberListItemHashtable, context.ShortName, 15)));
			foreach (CodeSmallUnit unit1 in elCompiler.Units)
				AddMemberItem(memberListItemHashtable, unit1.NameEL, EasyLanguage.GetUnitImageIndex(unit1));
			if (elCompiler.Context.DotNetSymbolTable != null)
			{
				foreach (Symbol symbol in elCompiler.Context.DotNetSymbolTable)
					AddMemberItem(memberListItemHashtable, symbol.Name, symbol.ImageIndex);
				foreach (Symbol symbol in elCompiler.Context.DotNetSymbolTable.ParentScope)
					AddMemberItem(memberListItemHashtable, symbol.Name, symbol.ImageIndex);
			}
			// The second compilation holds only the document text under the default file name, so
			// its units are the ones being edited.
			list.Clear();
			list.Add(new CodeDomData(ELUtilities.DefaultFileName, syntaxEditor.Document.Text, Path.GetFileNameWithoutExtension(ELUtilities.DefaultFileName)));
			elCompiler = ELCompiler.Create((IList<CodeDomData>) list, ELUtilities.TemporaryNamespace);
			foreach (CodeSmallUnit unit2 in elCompiler.Units)
			{
				memberListItemHashtable[(object) unit2.NameEL.ToLowerInvariant()] = (object) new IntelliPromptMemberListItem(unit2.NameEL, EasyLanguage.GetUnitImageIndex(unit2));
				// Wraps the unit so that its text range can be tested against the caret offset;
				// the converter yields -1 when a position cannot be mapped.
				ELCompilationUnit elCompilationUnit = new ELCompilationUnit(unit2, new EasyLanguageParser.PositionToOffsetConverter((line, column) =>
				{
					int result = -1;
					try
					{
						result = syntaxEditor.Document.PositionToOffset(new DocumentPosition(line, column));
					}
					catch
					{
					}
					return result;
				}));
				// The last unit is stretched to int.MaxValue, so a caret past its final character
				// still counts as inside it.
				if (elCompiler.Units[elCompiler.Units.Count - 1] == unit2)
					elCompilationUnit.EndOffset = int.MaxValue;
				// Local symbols are offered only for the unit that contains the caret.
				if (elCompilationUnit.Contains(syntaxEditor.Caret.Offset) && unit2.SymTable != null)
				{
					foreach (Symbol symbol in unit2.SymTable)
						memberListItemHashtable[(object) symbol.Name.ToLowerInvariant()] = (object) new IntelliPromptMemberListItem(symbol.Name, symbol.ImageIndex);
				}
			}
			if (memberListItemHashtable.Count > 0)
			{
				// Entries come out of the Hashtable in no defined order.
				IntelliPromptMemberListItem[] array = new IntelliPromptMemberListItem[memberListItemHashtable.Count];
				memberListItemHashtable.Values.CopyTo((Array) array, 0);
				memberList.AddRange(array);
			}
			if (memberList.Count > 0)
			{
				// Without a word range, the list opens at the caret; otherwise it either completes
				// the word or shows over it, depending on the caller.
				if (deleted.IsDeleted || deleted.Length <= 0)
					memberList.Show();
				else if (completeWord)
					memberList.CompleteWord(deleted.StartOffset, deleted.Length);
				else
					memberList.Show(deleted.StartOffset, deleted.Length);
				return true;
			}

			return false;
		}

		/// <summary>
		/// First entry wins: an existing key of the same lower-cased name is left unchanged.
		/// </summary>
		private static void AddMemberItem(
		  Hashtable memberListItemHashtable,
		  string itemString,
		  int imageIndex)
		{
			string key = itemString.ToLowerInvariant();
			if (memberListItemHashtable.ContainsKey((object) key))
				return;
			memberListItemHashtable[(object) key] = (object) new IntelliPromptMemberListItem(itemString, imageIndex);
		}

		private static int GetUnitImageIndex(CodeSmallUnit unit)
		{
			// PlotOnly units get image 15, the same image as time series contexts; every other
			// target gets 53.
			int unitImageIndex = 53;
			switch (unit.Target)
			{
				case CompileTarget.PlotOnly:
					unitImageIndex = 15;
					break;
			}
			return unitImageIndex;
		}

		protected override void OnSyntaxEditorKeyTyped(
		  ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor,
		  KeyTypedEventArgs e)
		{
			// Any exception is logged and swallowed, so a failure in parameter info never breaks
			// typing.
			try
			{
				char keyChar = e.KeyChar;
				// Ctrl+Shift+Space is handled like a typed comma, re-showing parameter info for
				// the enclosing call.
				if (e.KeyData == (Keys.Space | Keys.Shift | Keys.Control))
					keyChar = ',';
				switch (keyChar)
				{
					// After a typed '(' the caret sits just past the parenthesis, so the caret
					// offset serves directly as the argument start.
					case '(':
						if (syntaxEditor.Caret.Offset <= 1)
							break;
						ShowParameterInfoCore(syntaxEditor, syntaxEditor.Caret.Offset);
						break;
					case ')':
						if (syntaxEditor.Caret.Offset <= 1)
							break;
						ShowIntelliPromptParameterInfo(syntaxEditor);
						break;
					// A comma refreshes only when no parameter info is visible; while it is
					// visible, the parameter index is left to the editor's own tracking.
					case ',':
						if (syntaxEditor.IntelliPrompt.ParameterInfo.Visible || syntaxEditor.Caret.Offset <= 1)
							break;
						ShowIntelliPromptParameterInfo(syntaxEditor);
						break;
				}
			}
			catch (Exception ex)
			{
				Log.WriteLine("EasyLanguage KeyTyped Exception: {0}", new object[] { ex });
			}
		}

		/// <summary>
		/// Walks tokens backwards from the caret, at most 500 characters, to find the unmatched '('
		/// of the enclosing call, skipping whole parenthesised groups. For example, in "f(a, g(b),
		/// " the ")" of g(b) is skipped together with its "(", and the offset just past f's "(" is
		/// used.
		/// </summary>
		public override bool ShowIntelliPromptParameterInfo(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor)
		{
			int num1 = Math.Max(0, syntaxEditor.Caret.Offset - 500);
			int num2 = -1;
			TextStream textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
			textStream.GoToCurrentTokenStart();
			while (textStream.Offset > num1)
			{
				Token token2 = textStream.ReadTokenReverse() as Token;
				if (token2.val == ")")
				{
					Token token3;
					// Depth counts nested parentheses, so the group is skipped only once its
					// matching "(" is reached.
					int depth = 1;
					do
					{
						token3 = textStream.ReadTokenReverse() as Token;
						if (token3 != null && token3.val == ")")
							depth++;
						else if (token3 != null && token3.val == "(")
							depth--;
					}
					while (token3 != null && depth > 0);
				}
				else if (token2.val == "(")
				{
					num2 = token2.EndOffset;
					break;
				}
			}
			if (num2 != -1)
				return ShowParameterInfoCore(syntaxEditor, num2);
			return false;
		}

		/// <summary>
		/// Shows parameter info for the call whose arguments start at the given offset, which is
		/// just past its '('.
		/// </summary>
		private bool ShowParameterInfoCore(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, int offset)
		{
			// Waits for the pending parse with a timeout of 10000, so stale parse data may still
			// be used if the parse is slow.
			SemanticParserService.WaitForParse(SemanticParserServiceRequest.GetParseHashKey(syntaxEditor.Document, syntaxEditor.Document), 10000);
			syntaxEditor.IntelliPrompt.ParameterInfo.Hide();
			syntaxEditor.IntelliPrompt.ParameterInfo.Info.Clear();
			syntaxEditor.IntelliPrompt.ParameterInfo.SelectedIndex = 0;
			TextStream textStream = syntaxEditor.Document.GetTextStream(offset);
			if (!textStream.IsAtTokenStart)
				textStream.GoToCurrentTokenStart();
			// Steps back past whitespace and kind -3 tokens and then one token further; the AST
			// node at that position decides which function is named.
			while (textStream.Token is Token token && (token.IsWhitespace || token.kind == -3))
				textStream.GoToPreviousToken();
			textStream.GoToPreviousToken();
			if (!(textStream.Token is Token token1))
				return false;
			_ = textStream.TokenText;
			if (!(syntaxEditor.Document.SemanticParseData is EasyLanguageParser semanticParseData))
				return false;
			ELAstNode eNodeRecursive = null;
			// The first unit that has a node at that offset is used.
			foreach (ELCompilationUnit unit in (IEnumerable) semanticParseData.Units)
			{
				eNodeRecursive = unit.FindNodeRecursive(textStream.Offset) as ELAstNode;
				if ((object) eNodeRecursive != null)
					break;
			}
			if ((object) eNodeRecursive == null || eNodeRecursive.node == null)
				return false;
			// If the node itself is not a call, its nearest ELAstNode ancestor supplies the
			// function name.
			ELAstNode ancestor1 = eNodeRecursive.FindAncestor(typeof(ELAstNode)) as ELAstNode;
			string functionName = GetFunctionName(eNodeRecursive.node);
			if (string.IsNullOrEmpty(functionName))
				functionName = GetFunctionName(ancestor1.node);
			if (string.IsNullOrEmpty(functionName))
				return false;
			// The call node is kept for the signature. When the found node is not a call, it is
			// taken to be an argument and its parent must be a call, otherwise nothing is shown.
			ELAstNode paramNode = eNodeRecursive;
			ELAstNode paramNode2 = null;
			if (!(eNodeRecursive.node is ProcedureCallStatement) && !(eNodeRecursive.node is FunctionInvokeExpression))
			{
				paramNode = eNodeRecursive.FindAncestor(typeof(ELAstNode)) as ELAstNode;
				paramNode2 = eNodeRecursive;
				if (paramNode?.node == null || !(paramNode.node is ProcedureCallStatement) && !(paramNode.node is FunctionInvokeExpression))
					return false;
			}
			// The popup stays valid from the argument start through the token matching the one
			// before it, or, when there is no match, to one past the end of the line.
			TextRange textRange = new TextRange(offset);
			textStream.Offset = offset - 1;
			if (textStream.GoToNextMatchingToken(textStream.Token))
				textRange = new TextRange(offset, textStream.Offset + 1);
			else
				textRange = new TextRange(offset, Math.Max(offset, syntaxEditor.Document.Lines[syntaxEditor.Document.Lines.IndexOf(offset)].EndOffset) + 1);
			syntaxEditor.IntelliPrompt.ParameterInfo.ValidTextRange = textRange;
			syntaxEditor.IntelliPrompt.ParameterInfo.CloseDelimiterCharacter = ')';
			syntaxEditor.IntelliPrompt.ParameterInfo.UpdateParameterIndex();
			List<CodeDomData> list = ELUtilities.GetCodeDomDataFromFileNames(_getElLibraryPaths.Get()).ToList<CodeDomData>();
			list.Add(new CodeDomData(ELUtilities.DefaultFileName, syntaxEditor.Document.Text, Path.GetFileNameWithoutExtension(ELUtilities.DefaultFileName)));
			ELCompiler elCompiler = ELCompiler.Create((IList<CodeDomData>)list, ELUtilities.TemporaryNamespace);
			// Symbols compiled from EL take precedence over .NET symbols of the same name.
			Symbol symbol = elCompiler.Context.SymTable.LookupName(functionName, true, false);
			if (symbol == null && elCompiler.Context.DotNetSymbolTable != null)
				symbol = elCompiler.Context.DotNetSymbolTable.LookupName(functionName, true, false);
			if (symbol == null)
				return false;
			syntaxEditor.IntelliPrompt.ParameterInfo.Info.Add(GetQuickInfoForFunctionDeclaration(symbol, paramNode, paramNode2, syntaxEditor.IntelliPrompt.ParameterInfo.ParameterIndex));
			// The symbol and nodes are stored as Context so that parameter index changes can
			// rebuild the text without another lookup.
			syntaxEditor.IntelliPrompt.ParameterInfo.Context = (object) new FunctionDeclaration(symbol, paramNode, paramNode2);
			syntaxEditor.IntelliPrompt.ParameterInfo.Show(offset);
			return true;
		}

		protected override void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(
		  ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor,
		  EventArgs e)
		{
			// Resizes only when the text was actually rebuilt.
			if (!this.UpdateParameterInfoSelectedText(syntaxEditor, true))
				return;
			syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
		}

		/// <summary>
		/// Rebuilds the signature with the current parameter highlighted. The existing entry is
		/// kept unless force is set or the entry is null, and the single caller always forces.
		/// </summary>
		private bool UpdateParameterInfoSelectedText(
		  ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor,
		  bool force)
		{
			if (syntaxEditor.IntelliPrompt.ParameterInfo.Visible && syntaxEditor.IntelliPrompt.ParameterInfo.Context is FunctionDeclaration)
			{
				FunctionDeclaration context = syntaxEditor.IntelliPrompt.ParameterInfo.Context as FunctionDeclaration;
				if (context == null)
					return false;
				if (force || syntaxEditor.IntelliPrompt.ParameterInfo.Info[syntaxEditor.IntelliPrompt.ParameterInfo.SelectedIndex] == null)
				{
					syntaxEditor.IntelliPrompt.ParameterInfo.Info[syntaxEditor.IntelliPrompt.ParameterInfo.SelectedIndex] = GetQuickInfoForFunctionDeclaration(context.symbol, context.node, (ELAstNode) null, syntaxEditor.IntelliPrompt.ParameterInfo.ParameterIndex);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Renders a function signature as IntelliPrompt markup with the input at paramIndex in
		/// bold. Symbols that are neither Function nor FunctionInstance fall back to the node's own
		/// quick info text.
		/// </summary>
		private string GetQuickInfoForFunctionDeclaration(
		  Symbol symbol,
		  ELAstNode node,
		  ELAstNode parameter,
		  int paramIndex)
		{
			Function function = symbol as Function;
			if (function == null)
			{
				FunctionInstance functionInstance = symbol as FunctionInstance;
				if (functionInstance == null)
					return node.GetQuickInfoText(parameter?.node);
				function = functionInstance.Function;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("<img src=\"resource:PublicMethod\" align=\"absbottom\"/> ");
			stringBuilder.Append("<span style=\"color: blue;\">function</span> ");
			stringBuilder.Append(string.Format("<span style=\"color: teal;\">{0}</span>", (object) IntelliPrompt.EscapeMarkupText(function.Name)));
			stringBuilder.Append("(");
			for (int index = 0; index < function.Inputs.Count; ++index)
			{
				if (index > 0)
					stringBuilder.Append(", ");
				// Type and name are escaped, so characters such as < or & in them cannot break the
				// markup. For example, with inputs (numeric Price, numeric Length) and paramIndex
				// 1, only "numeric Length" is bold.
				string text = IntelliPrompt.EscapeMarkupText(string.Format("{0} {1}", (object) function.Inputs[index].Type, (object) function.Inputs[index].Name));
				if (index == paramIndex)
				{
					stringBuilder.Append("<b>");
					stringBuilder.Append(text);
					stringBuilder.Append("</b>");
				}
				else
					stringBuilder.Append(text);
			}
			stringBuilder.Append(")");
			return stringBuilder.ToString();
		}

		public override void ResetAutomaticOutliningBehavior()
		{
			// Outlining waits for semantic parse data, because PerformAutomaticOutlining reads the
			// units from it.
			this.AutomaticOutliningBehavior = AutomaticOutliningBehavior.PostSemanticParse;
		}

		public override bool ShouldSerializeAutomaticOutliningBehavior()
		{
			// Serialized only when the behavior differs from the default set above.
			return this.AutomaticOutliningBehavior != AutomaticOutliningBehavior.PostSemanticParse;
		}

		public override TextRange PerformAutomaticOutlining(Document document, TextRange parseTextRange)
		{
			// Starts empty and is unioned with each unit's updated range, so the result covers
			// every unit that changed; without parse data the empty range is returned.
			TextRange targetTextRange = new TextRange(0, 0);
			if (!(document.SemanticParseData is EasyLanguageParser semanticParseData))
				return targetTextRange;
			CollapsibleNodeOutliningParser nodeOutliningParser = new CollapsibleNodeOutliningParser();
			foreach (ELCompilationUnit unit in (IEnumerable) semanticParseData.Units)
				targetTextRange = TextRange.Union(targetTextRange, nodeOutliningParser.UpdateOutlining(document, unit.TextRange, (IAstNode) unit));
			return targetTextRange;
		}

		public override bool IntelliPromptQuickInfoSupported => true;

		protected override void OnSyntaxEditorViewMouseHover(
		  ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor,
		  EditorViewMouseEventArgs e)
		{
			// An existing tooltip from elsewhere is never overwritten.
			if (e.HitTestResult.Token == null || e.ToolTipText != null)
				return;
			int startOffset = e.HitTestResult.Token.StartOffset;
			// Tokens starting at offset 0 get no tooltip.
			if (startOffset == 0)
				return;
			e.ToolTipText = this.GetQuickInfo(syntaxEditor, ref startOffset);
		}

		public override bool ShowIntelliPromptQuickInfo(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor)
		{
			int offset = syntaxEditor.Caret.Offset;
			if (offset == 0)
				return false;
			string quickInfo = GetQuickInfo(syntaxEditor, ref offset);
			// Retries one character left of the caret, so quick info still works when the caret
			// sits just after an identifier.
			if (quickInfo == null && offset > 0)
			{
				offset = syntaxEditor.Caret.Offset - 1;
				quickInfo = GetQuickInfo(syntaxEditor, ref offset);
			}
			if (quickInfo != null)
			{
				syntaxEditor.IntelliPrompt.QuickInfo.Show(offset, quickInfo);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns quick info markup for the token at offset, or null, and moves offset to that
		/// token's start so the caller shows the popup there.
		/// </summary>
		private string GetQuickInfo(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, ref int offset)
		{
			TextStream textStream = syntaxEditor.Document.GetTextStream(offset);
			if (!textStream.IsAtTokenStart)
				textStream.GoToCurrentTokenStart();
			offset = textStream.Offset;
			_ = textStream.TokenText;
			// Null, kind -3, whitespace and keyword tokens get no quick info.
			if (!(textStream.Token is Token token1) || token1.val == null || token1.kind == -3 || token1.IsWhitespace || ParsedColorers.Keywords.Keys.Contains(token1.val.ToLowerInvariant()))
				return null;
			if (!(syntaxEditor.Document.SemanticParseData is EasyLanguageParser semanticParseData))
				return null;
			ELAstNode node = null;
			ELCompilationUnit elCompilationUnit = null;
			foreach (ELCompilationUnit unit in (IEnumerable) semanticParseData.Units)
			{
				node = unit.FindNodeRecursive(textStream.Offset) as ELAstNode;
				if (node != null)
				{
					elCompilationUnit = unit;
					break;
				}
			}
			if (node == null)
				return null;
			ELAstNode ancestor = node.FindAncestor(typeof (ELAstNode)) as ELAstNode;
			// Names inside an input or variable declaration are described by that declaration.
			if (ancestor?.node != null && (ancestor.node is InputDeclStatement || ancestor.node is VarDeclStatement))
				return ancestor.GetQuickInfoText(node.node);
			string functionName = GetFunctionName(node.node);
			if (string.IsNullOrEmpty(functionName))
				functionName = GetFunctionName(ancestor?.node);
			// functionName is lower-case, as GetFunctionName returns it, so it is matched against
			// .NET functions, then against compiled unit names lower-cased, then against indicator
			// short names without regard to case.
			if (!string.IsNullOrEmpty(functionName))
			{
				List<CodeDomData> list = ELUtilities.GetCodeDomDataFromFileNames(_getElLibraryPaths.Get()).ToList<CodeDomData>();
				list.Add(new CodeDomData(ELUtilities.DefaultFileName, syntaxEditor.Document.Text, Path.GetFileNameWithoutExtension(ELUtilities.DefaultFileName)));
				ELCompiler elCompiler = ELCompiler.Create((IList<CodeDomData>) list, ELUtilities.TemporaryNamespace);
				if (elCompiler.Context.DotNetSymbolTable != null)
				{
					if (elCompiler.Context.DotNetSymbolTable.LookupName(functionName, true, false) is Function function)
						return function.GetQuickInfoText();
				}
				foreach (CodeSmallUnit unit in elCompiler.Units)
				{
					if (unit.NameEL.ToLowerInvariant() == functionName)
						return unit.GetQuickInfoText();
				}
				// Indicator signatures are built from the aggregator names, with "Input" blanked
				// so that GetFunctionInfo drops it; custom indicators are excluded.
				LanguageExt.Option<string> none = ListExtensions.Find((IEnumerable<TimeSeriesContext>) _getTimeSeriesContexts.Get(), context => context.IsIndicator && context.Category != "Custom Indicators" && string.Compare(context.ShortName, functionName, true) == 0).Map<string>((context => this.GetFunctionInfo(functionName, context.PropFieldAggregators.Select<PropFieldAggregator, string>((input => input.Name == "Input" ? string.Empty : input.Name)).ToList<string>())));
				if (none.IsSome)
					return none.ValueUnsafe();
			}
			// Plain identifiers are resolved first against unit names and then against
			// declarations anywhere in the unit that holds the node; both comparisons are
			// case-sensitive.
			if (node.node is IdentifierExpression identifierExpression)
			{
				foreach (ELCompilationUnit unit in semanticParseData.Units)
				{
					if (unit.Unit.NameEL == identifierExpression.Name)
						return unit.Unit.GetQuickInfoText();
				}
				foreach (ELAstNode node1 in this.AstNodeEnumerator(elCompilationUnit))
				{
					if (node1.node is VarDeclStatement varDecl)
					{
						if (varDecl.Identifier.Name == identifierExpression.Name)
							return varDecl.GetQuickInfoText((IdentifierExpression) identifierExpression);
						if (node1.node is InputDeclStatement node2)
						{
							foreach (IdentifierExpression lenVar in node2.LenVars)
							{
								if (lenVar.Name == identifierExpression.Name)
									return node2.GetQuickInfoText((IdentifierExpression) identifierExpression);
							}
						}
					}
				}
			}
			// Fallback when nothing more specific matched: the node describes itself.
			return node.GetQuickInfoText(null);
		}

		/// <summary>
		/// Joins the non-empty parameter names with "," and no space. For example, ["", "Price",
		/// "Length"] gives "Price,Length".
		/// </summary>
		private string GetFunctionInfo(string functionName, List<string> parameters)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("<img src=\"resource:PublicMethod\" align=\"absbottom\"/> ");
			stringBuilder.Append("<span style=\"color: blue;\">function</span> ");
			stringBuilder.Append(functionName);
			stringBuilder.Append("(");
			string str = string.Empty;
			foreach (string parameter in parameters)
			{
				if (!string.IsNullOrEmpty(parameter))
				{
					stringBuilder.Append(str);
					if (str == string.Empty)
						str = ",";
					stringBuilder.Append(parameter);
				}
			}
			stringBuilder.Append(")");
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Returns the lower-cased name for function invocations and procedure calls, and an empty
		/// string for any other node, including null.
		/// </summary>
		private string GetFunctionName(BRIRETO.Clients.Charts.Custom.EL.AST.Node node)
		{
			if (node is FunctionInvokeExpression functionInvokeExpression)
				return functionInvokeExpression.Name.ToLowerInvariant();
			if (node is ProcedureCallStatement procedureCallStatement)
				return procedureCallStatement.Name.ToLowerInvariant();
			return string.Empty;
		}

		/// <summary>
		/// Yields the node and then all its descendants depth-first in pre-order; each child is
		/// cast to ELAstNode by the foreach.
		/// </summary>
		private IEnumerable<ELAstNode> AstNodeEnumerator(ELAstNode node)
		{
			yield return node;
			foreach (ELAstNode node1 in (IEnumerable) node.ChildNodes)
			{
				foreach (ELAstNode node2 in this.AstNodeEnumerator(node1))
					yield return node2;
			}
		}
	}
}

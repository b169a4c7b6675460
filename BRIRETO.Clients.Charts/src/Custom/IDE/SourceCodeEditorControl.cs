/*
 * Hosts a rich text box as a script editor, paired with a popup list for completions and a tooltip
 * for type hints. Edits only set a dirty flag. The Application.Idle handler, attached between
 * OnShow and OnHide, later sends the text to the CompileRequested handler, which refills the parse
 * marks and colour spans, and WordColoring then recolours only the spans that differ from those
 * applied last time. Completions and hints split the identifier at the caret on periods and
 * resolve each part by walking the marks backward through closed scopes, then by reflection over
 * the types found. Find, replace, undo, redo and clipboard calls map onto the inner box.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Controls;
using BRIRETO.Clients.Charts.Custom.IDE.Parser;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
	/// <summary>
	/// Implements the editor interface mostly by forwarding to richTextBox; the marks, colorers and
	/// backup lists are the state shared by the compile, colouring and lookup paths.
	/// </summary>
	internal partial class SourceCodeEditorControl : UserControl, ISourceCodeEditor
	{
        /// <summary>
        /// Dirty flag read by the idle handler; starts true so text present when the control is
        /// first shown gets compiled and coloured. TextChanged sets it, and Recoloring and Compile
        /// clear it.
        /// </summary>
        public bool Modified = true;

        /// <summary>
        /// Parse marks (scopes, variables, classes, usings) in source order, filled by the
        /// CompileRequested handler; lookups scan it backward so only marks at or before the
        /// caret's line and column count.
        /// </summary>
        private readonly List<Mark> marks = new List<Mark>();
        /// <summary>
        /// Colour spans from the latest compile.
        /// </summary>
        private readonly List<Colorer> colorers = new List<Colorer>();
        /// <summary>
        /// Spans as applied by the previous WordColoring pass; comparing them with colorers lets
        /// only the changed middle be recoloured.
        /// </summary>
        private readonly List<Colorer> backup = new List<Colorer>();

        /// <summary>
        /// Time of the last recolour, not of the last keystroke; MinValue makes the next idle check
        /// pass at once.
        /// </summary>
        private DateTime lastModify = DateTime.MinValue;

        /// <summary>
        /// Image indexes into imageList, whose images are keyed in this same order by
        /// InitializeComponent; changing one needs the image list changed too.
        /// </summary>
        private const int INTELLI_ICONS_CLASS = 0;
        private const int INTELLI_ICONS_PROPERTY = 1;
        private const int INTELLI_ICONS_METHOD = 2;
        private const int INTELLI_ICONS_FIELD = 3;
        private const int INTELLI_ICONS_ENUM = 4;
        private const int INTELLI_ICONS_KEYWORD = 5;

        /// <summary>
        /// WM_SETREDRAW windows message to lock/unlock window redraw.
        /// </summary>
        private const int WM_SETREDRAW = 0xB;

        /// <summary>
        /// Set on every text change and on loading; only the ChangesNotSaved setter clears it.
        /// </summary>
        private bool changesNotSaved = true;

        /// <summary>
        /// Type-ahead prefix for the completion list, seeded when the list opens and extended by
        /// lvIntelli_KeyPress.
        /// </summary>
        private string _SearchText = string.Empty;

        /// <summary>
        /// Search text and options of the last find or replace, reused by the parameterless
        /// FindNext.
        /// </summary>
        private string _Last = String.Empty;
        private RichTextBoxFinds _LastFindOptions;

		public SourceCodeEditorControl()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}

        /// <summary>
        /// Forwards the menu to the inner box so right-clicks on the text show it.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return richTextBox.ContextMenuStrip; }
            set { richTextBox.ContextMenuStrip = value; }
        }

        /// <summary>
        /// Application.Idle is a static event, so each OnShow needs a matching OnHide; otherwise
        /// the handler stays attached and keeps compiling while hidden.
        /// </summary>
        public void OnShow()
        {
            Application.Idle += Application_Idle;
        }

        public void OnHide()
        {
            Application.Idle -= Application_Idle;
        }

        /// <summary>
        /// 1-based line of the caret; GetLineFromCharIndex is 0-based.
        /// </summary>
        public int CurrentLine
        {
            get
            {
                int s = richTextBox.SelectionStart;
                return richTextBox.GetLineFromCharIndex(s) + 1;
            }
        }

        public event EventHandler<EventArgs<CompilerError>> Error;

        public void HighlightLine(int LineNum)
        {
            var firstChar = richTextBox.GetFirstCharIndexFromLine(LineNum-1);
            if (firstChar>-1){
                richTextBox.SelectionStart = firstChar;

                var firstCharNext = richTextBox.GetFirstCharIndexFromLine(LineNum);
                if (firstCharNext>-1){
                    richTextBox.SelectionLength = firstCharNext - firstChar;
                } 
            }
        }
        
        /// <summary>
        /// 1-based column: caret index minus the first index of its line, plus one; e.g. caret at 5
        /// on a line starting at 3 gives column 3.
        /// </summary>
        public int CurrentCol
        {
            get
            {
                return richTextBox.SelectionStart - richTextBox.GetFirstCharIndexFromLine(CurrentLine - 1) + 1;
            }
        }

        public string CodeText
        {
            get
            {
                return richTextBox.Text;
            }
            set
            {
                using (var ctx = richTextBox.GetUpdateContext())
                {
                    // Loading clears both span lists, so the following WordColoring finds no
                    // unchanged prefix and colours every span.
                    colorers.Clear();
                    backup.Clear();
                    richTextBox.ResetText();
                    richTextBox.Text = value;
                    Modified = true;
                    lastModify = DateTime.MinValue;
                }

                // Compiles and colours at once instead of waiting for an idle pass.
                Recoloring();
                changesNotSaved = true;
                richTextBox.ClearUndo(); // Begin new undo list after loading source file
            }
        }

        /// <summary>
        /// Handle Application idle Event, used for deferred processing.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Recompiles only after a change, and then when a second has passed since the last
            // recolour or when the stored span count and the text line count differ by more than
            // one; while typing continues, a compile thus happens about once a second unless the
            // count check fires.
            if (Modified)
            {
                if ((DateTime.Now - lastModify).TotalMilliseconds > 1000 ||
                    Math.Abs(backup.Count - richTextBox.Lines.Length) > 1)
                {
                    // Empty text is never compiled here, so Modified stays set until text appears.
                    if (richTextBox.TextLength > 0)
                    {
                        Recoloring();
                    }
                }
            }
        }

        /// <summary>
        /// Compile must run first: it refills marks and colorers, which WordColoring then diffs
        /// against backup.
        /// </summary>
        private void Recoloring()
        {
            // Update compile errors
            Compile(richTextBox.Text);
            Modified = false;
            lastModify = DateTime.Now;

            // Do syntax highlighting

            WordColoring();
        }

        public bool ChangesNotSaved
        {
            get { return changesNotSaved; }
            set { changesNotSaved = value; }
        }

        private void richTextBox_TextChanged(object sender, EventArgs e)
        {
            // Delayed through Application.Idle
            Modified = true;

            changesNotSaved = true;
        }

        private void richTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                // Only Ctrl+Space acts here; the key press is suppressed so no space is typed, and
                // the full list of members, keywords and types is requested.
                if (e.Control && e.KeyCode == Keys.Space)
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;

                    // Intellisense selected
                    bool seekBack = false;

                    if (richTextBox.TextLength > 0)
                    {
                        // When there is no character at the caret, or it is not part of a word,
                        // the caret sits just after the word, so the lookup steps back one
                        // character to land on it.
                        if (richTextBox.SelectionStart >= richTextBox.TextLength ||
                            !Char.IsLetterOrDigit(richTextBox.Text[richTextBox.SelectionStart]))
                        {
                            seekBack = true;
                        }
                    }
                    ShowCurrentToolTip(IntellisenseMode.All, seekBack);

                }

            }
        }

        /// <summary>
        /// Auto complete {} blocks - attempted copying prev line whitespace and tab.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void richTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A period asks for members of what precedes it; an opening parenthesis asks only for
            // a hint on the method name before it. Both step back from the caret.
            if (e.KeyChar == '.')
            {
                ShowCurrentToolTip(IntellisenseMode.AfterPeriod, true);
            }
            else if (e.KeyChar == '(')
            {
                ShowCurrentToolTip(IntellisenseMode.HelpHint, true);
            }
            // Auto indent whitespaces

            if (e.KeyChar == '\r' && CurrentLine > 1)
            {
                // Copies the leading whitespace of the line above the caret line (zero-based index
                // CurrentLine - 2), stopping at its first non-blank character or line break; a '{'
                // there adds one more tab, e.g. a previous line "\t{" gives "\t\t".
                int pos = richTextBox.GetFirstCharIndexFromLine(CurrentLine - 2);
                int end = richTextBox.GetFirstCharIndexFromLine(CurrentLine - 1);
                int ws = 0;
                string text = string.Empty;
                while (pos < end)
                {
                    char ch = richTextBox.Text[pos];
                    if (!char.IsWhiteSpace(ch))
                    {
                        if (ch == '{')
                        {
                            text += "\t";
                        }
                        break;
                    }
                    if (ch == '\n') break;
                    text += ch;

                    pos++;
                    ws++;
                }

                // The indent is inserted at the caret as plain text.
                richTextBox.SelectedText = text;
            }
        }

        /// <summary>
        /// Replaces the partial word before the caret with the chosen entry; refocusing the editor
        /// fires Leave, which hides the list.
        /// </summary>
        private void listBox_DoubleClick(object sender, EventArgs e)
        {
            if (lvIntelli.SelectedItems.Count > 0)
            {
                AddIntellisenseText(lvIntelli.SelectedItems[0].Text);
            }
            richTextBox.Focus();
        }

        private void listBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter reuses the double-click path; Escape only refocuses the editor, and Leave then
            // hides the list. Ctrl+A selects the editor's whole text.
            if (e.KeyCode == Keys.Return)
            {
                listBox_DoubleClick(null, null);
            }
                //Escape Key pressed
            else if (e.KeyCode == Keys.Escape)
            {
                //Set Focus
                richTextBox.Focus();
            }
            else
            {
                if ((e.Modifiers & Keys.Control) != 0)
                {
                    if (e.KeyCode == Keys.A)
                        SelectAll();
                }
            }
        }

        public void SelectAll()
        {
            richTextBox.SelectAll();
        }

        private void listBox_Leave(object sender, EventArgs e)
        {
            // Hides the list whenever it loses focus, however that happens.
            lvIntelli.Visible = false;
        }

        private void ShowCurrentToolTip(IntellisenseMode mode, bool stepBack)
        {
            ShowCurrentToolTip(richTextBox.SelectionStart, mode, stepBack);
        }

        /// <summary>
        /// Looks up the identifier at the caret in hint mode without stepping back and returns the
        /// first Ident gathered: the resolved identifier when the whole dotted chain resolves,
        /// otherwise the first candidate found for its last part, or null.
        /// </summary>
        public Ident CurrentIdent
        {
            get
            {
                ToolTipInfo info = new ToolTipInfo();
                var charIndex = richTextBox.SelectionStart;
                GetCurrentToolTip(charIndex, false, IntellisenseMode.HelpHint, info);
                if (info.lines.Count > 0)
                    return info.lines[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// Looks at the character one before the caret when stepBack is set. When a list is wanted
        /// and candidates exist, a single candidate is inserted directly and several fill
        /// lvIntelli; otherwise any hint text is shown as a tooltip for three seconds.
        /// </summary>
        private void ShowCurrentToolTip(int charIndx, IntellisenseMode mode, bool stepBack)
        {
            ToolTipInfo info = new ToolTipInfo();
            
            // SelectionStart is position of cursor; must step back one to check ident string
            if (stepBack) charIndx--;

            var p = richTextBox.GetPositionFromCharIndex(charIndx); // We only show tips for the character under the cursor
            // The popup point is one font height below the character, so the list or tooltip sits
            // under its line.
            p.Y += richTextBox.Font.Height;

            // GetCurrentToolTip returns true only when it built a completion list; hint mode never
            // shows the list even then.
            if (GetCurrentToolTip(charIndx, mode != IntellisenseMode.HelpHint, mode, info)
                && info.lines.Count > 0
                && mode != IntellisenseMode.HelpHint)
            {
                
                // Fill list

                if (info.lines.Count == 1)
                {
                    AddIntellisenseText(info.lines[0].ToString());
                }
                else
                {
                    lvIntelli.Items.Clear();
                    info.Sort();
                    foreach (Ident line in info.lines)
                    {
                        ListViewItem item = new ListViewItem(line.ToString());

                        // Select correct icon
                        if (line.@var == null && line.member == null)
                        {
                            if (line.type.IsEnum)
                            {
                                item.ImageIndex = INTELLI_ICONS_ENUM;
                            }
                            else
                            {
                                item.ImageIndex = INTELLI_ICONS_CLASS;
                            }
                        }
                        else if (line.@var != null && line.type != null)
                        {
                            item.ImageIndex = INTELLI_ICONS_FIELD;
                        }
                        else if (line.member is MethodInfo)
                        {
                            item.ImageIndex = INTELLI_ICONS_METHOD;
                        }
                        else if (line.member is PropertyInfo)
                        {
                            item.ImageIndex = INTELLI_ICONS_PROPERTY;
                        }
                        else
                        {
                            if (line.type == null)
                            {
                                item.ImageIndex = INTELLI_ICONS_KEYWORD;
                            }
                            else
                            {
                                item.ImageIndex = INTELLI_ICONS_FIELD;
                            }
                        }

                        lvIntelli.Items.Add(item);
                    }

                    lvIntelli.Location = p;
                    // Space left below the popup point inside the editor, less a scroll bar's
                    // height.
                    int new_height = richTextBox.Height + richTextBox.Top - p.Y - SystemInformation.HorizontalScrollBarHeight;
                    int itemHeight = lvIntelli.GetItemRect(0).Height;
                    // The list is shown only if more than one row fits below; otherwise nothing is
                    // shown and the call ends.
                    if (new_height > itemHeight)
                    {

                        int h = itemHeight*lvIntelli.Items.Count + SystemInformation.HorizontalScrollBarHeight +
                                SystemInformation.BorderSize.Width*4;
                        // Height is the least of ten rows, the rows needed plus borders, and the
                        // space left; e.g. 16-pixel rows, 25 items and 300 pixels free give 160.
                        new_height = Math.Min(itemHeight * 10, Math.Min(h, new_height));
                        lvIntelli.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                        // Width fits the longest entry plus borders and the icon.
                        lvIntelli.Width = lvIntelli.Columns[0].Width + SystemInformation.BorderSize.Width * 4 + lvIntelli.SmallImageList.ImageSize.Width;
                        lvIntelli.Height = new_height;
                        lvIntelli.Items[0].Selected = true;
                        lvIntelli.Visible = true;
                        // After a period the type-ahead starts empty; otherwise it begins with the
                        // prefix already typed, so further letters narrow from there. The && binds
                        // before ||, so AfterPeriod alone is enough.
                        if ((charIndx > 0) && (richTextBox.Text[charIndx - 1] == '.') ||
                            mode == IntellisenseMode.AfterPeriod)
                            _SearchText = string.Empty;
                        else
                            _SearchText = info.StartText;
                        // With focus on the list, keys go to the lvIntelli handlers until it
                        // hides.
                        lvIntelli.Focus();
                        return;
                    }
                }
            }
            else if (!string.IsNullOrEmpty(info.Text))
            {
                this.toolTip.Show(info.Text, this, p, 3000);
            }
            return;
        }

        /// <summary>
        /// Splits the identifier around charIndex on periods and resolves each part in turn, the
        /// first through marks and type names, the rest as members of the previous part's type. A
        /// full resolution with no list wanted yields a hint. Otherwise the last part is the prefix
        /// to complete, e.g. "Math.Ab" resolves Math, fails on Ab as a member name, and gathers
        /// Math members starting with "Ab".
        /// </summary>
        private bool GetCurrentToolTip(int charIndex, bool intellisenceList, IntellisenseMode mode, ToolTipInfo info)
        {
            // 1-based line and 0-based offset within it, the form compared against mark positions.
            int line = richTextBox.GetLineFromCharIndex(charIndex) + 1;
            int char_ = charIndex - richTextBox.GetFirstCharIndexFromLine(line - 1);

            string text = GetIdent(charIndex, !intellisenceList, mode != IntellisenseMode.HelpHint);

            info.StartText = text;
            // Nothing is looked up for empty text, a number or a leading period.
            if (string.IsNullOrEmpty(text) || char.IsDigit(text[0]) || text[0] == '.')
            {
                return false;
            }

            string[] idents = text.Split(new char[] { '.' });

            List<Ident> idTypes = new List<Ident>();
            bool empty = false;
            bool tooShort = false;
            for (int i = 0; i < idents.Length; i++)
            {
                // Member lookup is by exact name, so a partly typed last part fails here and
                // becomes the prefix.
                Ident type = FindType(idents[i], i > 0 ? idTypes[i - 1].type : null, line, char_);

                if (type == null)
                {
                    // Type not found
                    empty = true;
                    // A failure before the last part means the chain cannot be completed; a
                    // failure on the last part is the normal partial-word case.
                    tooShort = i < idents.Length - 1;
                    break;
                }
                else
                {
                    idTypes.Add(type);
                }
            }

            // Text ending in '.' splits with a trailing empty part, which fails as a member and is
            // treated as listing all members.
            if (text[text.Length-1] == '.')
                mode = IntellisenseMode.AfterPeriod;

            if (!empty && !intellisenceList)
            {
                // Hover on a fully resolved chain: the last Ident becomes the hint.
                Ident toolTip = idTypes[idTypes.Count - 1];
                info.lines.Add(toolTip);
                info.Text = ReadableType(toolTip);
                return false;
            }
            else if (tooShort)
            {
                return false;
            }

            text = idents[idents.Length - 1];

            if (idTypes.Count > 0)
            {
                Ident t = idTypes[idTypes.Count - 1];
                // When the whole chain resolved and its last part equals the typed word, e.g. a
                // complete "Math.Abs", members come from the parent instead, so all names with
                // that prefix are listed.
                if (idTypes.Count > 1 && t.ToString() == text && mode != IntellisenseMode.AfterPeriod)
                {
                    t = idTypes[idTypes.Count - 2];
                }
                GatherList(mode, info, text, t);
            }
            else
            {
                // No part resolved, so candidates come from variables and class bases visible at
                // the caret.
                int currentScopeLvl = -1;
                // Walking backward, a closing scope met while not skipping records its level and
                // marks are skipped until the opening scope of that level, hiding variables of
                // blocks closed before the caret. E.g. var a, '{' level 1, var b, '}' level 1,
                // caret: b is skipped and a is offered.
                for (int i = marks.Count - 1; i >= 0; i--)
                {
                    // Check only marks before current position

                    if (marks[i].line <= line && (marks[i].line != line || marks[i].col <= char_))
                    {
                        Scope s = marks[i] as Scope;
                        if (s != null)
                        {
                            if (s.open)
                            {
                                if (currentScopeLvl == s.level)
                                {
                                    currentScopeLvl = -1;
                                }
                            }
                            else if (currentScopeLvl == -1)
                            {
                                currentScopeLvl = s.level;
                            }
                        }
                        if (currentScopeLvl == -1)
                        {
                            var v = marks[i] as Var;
                            if (v != null)
                            {
                                // After a period every visible variable is offered, otherwise only
                                // those starting with the prefix, once per name.
                                if ((mode == IntellisenseMode.AfterPeriod || v.name.StartsWith(text)) && !info.Contains(v.name))
                                {
                                    // A variable whose declared type cannot be resolved is left
                                    // out.
                                    Ident t = FindTypeByName(v.type, v.line);

                                    if (t != null)
                                        info.lines.Add(new Ident(t.type, v.name));
                                }
                            }
                            else
                            {
                                Class c = marks[i] as Class;
                                if (c != null)
                                {
                                    // Members of each base of an enclosing class are gathered
                                    // twice, through the Ident from FindTypeByName and through one
                                    // built with true, so the static-or-instance choice GatherList
                                    // makes covers both.
                                    foreach (string baseType in c.classbases)
                                    {
                                        Ident t = FindTypeByName(baseType, c.line);

                                        if (t != null)
                                        {
                                            GatherList(mode, info, text, t);
                                            t = new Ident(t.type, true);
                                            GatherList(mode, info, text, t);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }

            if (info.lines.Count > 0)
            {
                // Hint mode never returns a list: the entry whose name equals the word supplies
                // the hint text.
                if (mode == IntellisenseMode.HelpHint)
                {
                    foreach (Ident i in info.lines)
                    {
                        if (i.ToString() == text)
                        {
                            info.Text = ReadableType(i);

                            break;
                        }
                    }

                    return false;
                }
                else
                {
                    // A single candidate that already equals the word is shown as a hint instead
                    // of a one-item list.
                    if (info.lines.Count == 1 && info.lines[0].ToString() == text)
                    {
                        info.Text = ReadableType(info.lines[0]);
                        info.lines.Clear();
                        return false;
                    }

                }
            }

            // A plain word under Ctrl+Space also gets keywords and types; usings are deduplicated
            // by name before the type lookup.
            if (mode == IntellisenseMode.All && idents.Length == 1)
            {
                info.AddKeywords(text);

                var hash = new SortedList<string, Using>();

                foreach (Mark m in marks)
                {
                    Using u = m as Using;
                    if (u != null && !hash.ContainsKey(u.name))
                        hash.Add(u.name, u);
                }

                info.AddTypes(text, hash);
            }
            // True even when nothing matched; callers check info.lines.Count.
            return true;
        }

        /// <summary>
        /// Adds public fields, methods and properties of rootIdent.type, static or instance as
        /// rootIdent.instance says. Accessor and event methods are dropped by their name prefixes.
        /// Names must start with ident (case-sensitive) unless after a period, and names already in
        /// info are skipped, so overloads appear once.
        /// </summary>
        private static void GatherList(IntellisenseMode mode, ToolTipInfo info, string ident, Ident rootIdent)
        {
            Type type = rootIdent.type;

            // void has no members to offer, e.g. after a call to a method returning nothing.
            if (type == typeof(void))
            {
                return;
            }
            BindingFlags bindFlags = rootIdent.instance ? BindingFlags.Instance : BindingFlags.Static;

            string text = ident;

            foreach (MemberInfo mi in type.GetMembers(bindFlags | BindingFlags.Public))
            {
                if (mi.MemberType == MemberTypes.Field ||
                    mi.MemberType == MemberTypes.Method ||
                    mi.MemberType == MemberTypes.Property)
                {
                    if (!mi.Name.StartsWith("get_") && !mi.Name.StartsWith("set_") &&
                        !mi.Name.StartsWith("add_") && !mi.Name.StartsWith("remove_"))
                    {
                        if (mode == IntellisenseMode.AfterPeriod || mi.Name.StartsWith(text))
                        {

                            if (!info.Contains(mi.Name))
                                info.lines.Add(new Ident(mi));
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Builds hint text. A method gives return type, declaring type and name, parameters, and
        /// any DescriptionAttribute text on a second line, e.g. "double Math.Abs(double value)".
        /// Another member gives its type and name. A type gives the C# alias for common primitives,
        /// otherwise its short name; a variable name is appended.
        /// </summary>
        private string ReadableType(Ident ident)
        {
            if (ident.member != null)
            {
                string text = ident.member.DeclaringType.Name + "." + ident.member.Name;

                MethodInfo method = ident.member as MethodInfo;
                if (method != null)
                {

                    text = ReadableType(new Ident(method.ReturnType)) + " " + text;

                    text += "(";

                    bool first = true;
                    foreach (ParameterInfo pi in method.GetParameters())
                    {
                        if (!first)
                        {
                            text += ", ";
                        }
                        else
                        {
                            first = false;
                        }

                        if (pi.IsOut)
                        {
                            text += "out ";
                        }
                        else if (pi.ParameterType.IsByRef)
                        {
                            text += "ref ";
                        }

                        text += ReadableType(new Ident(pi.ParameterType)) + " " + pi.Name;
                    }

                    text += ")";

                    // Inherited attributes count too; only the first one found is used.
                    object[] attrs = method.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), true);
                    if (attrs.Length > 0)
                    {
                        System.ComponentModel.DescriptionAttribute d = attrs[0] as System.ComponentModel.DescriptionAttribute;
                        text += "\n" + d.Description;
                    }

                }
                else
                {
                    Type t = Ident.GetType(ident.member);

                    if (t != null)
                    {
                        text = ReadableType(new Ident(t)) + " " + text;
                    }
                }

                return text;
            }


            string result = string.Empty;

            Type type = ident.type;
            if (!type.IsGenericType)
            {
                if (type == typeof(string))
                {
                    result = "string";
                }
                else if (type == typeof(int))
                {
                    result = "int";
                }
                else if (type == typeof(uint))
                {
                    result = "uint";
                }
                else if (type == typeof(double))
                {
                    result = "double";
                }
                else if (type == typeof(void))
                {
                    result = "void";
                }
                else if (type == typeof(float))
                {
                    result = "float";
                }
                else if (type == typeof(decimal))
                {
                    result = "decimal";
                }
                else if (type == typeof(bool))
                {
                    result = "bool";
                }
                else if (type == typeof(sbyte))
                {
                    result = "sbyte";
                }
                else if (type == typeof(byte))
                {
                    result = "byte";
                }
                else if (type == typeof(short))
                {
                    result = "short";
                }
                else if (type == typeof(ushort))
                {
                    result = "ushort";
                }
                else if (type == typeof(long))
                {
                    result = "long";
                }
                else if (type == typeof(char))
                {
                    result = "char";
                }
                else if (type == typeof(object))
                {
                    result = "object";
                }
                else
                {
                    result = type.Name;
                }
            }
            else
            {
                string s = type.Name;

                // Generic type names carry a backtick arity suffix, e.g. "List`1", which is cut
                // off before the arguments are listed, giving e.g. "Dictionary<string,int>".
                int index = s.IndexOf("`");
                if (index > -1)
                {
                    s = s.Substring(0, index);
                }

                s += "<";

                foreach (Type t in type.GetGenericArguments())
                {
                    s += ReadableType(new Ident(t)) + ",";
                }
                // The trailing comma is replaced by the closing bracket.
                result = s.Substring(0, s.Length - 1) + ">";
            }

            if (ident.@var != null)
            {
                result += " " + ident.@var;
            }

            return result;
        }

        /// <summary>
        /// With a parent type, returns the first public member of that exact name, so of several
        /// overloads only one is kept; without a parent, searches the marks and then type names.
        /// </summary>
        private Ident FindType(string ident, Type parent, int line, int col)
        {
            if (parent != null)
            {
                MemberInfo[] members = parent.GetMember(ident);
                if (members.Length > 0)
                {
                    return new Ident(members[0]); ;
                }
                else
                {
                    return null;
                }
            }

            return FreeFind(line, col, ident);
        }

        /// <summary>
        /// Same backward scope walk as in GetCurrentToolTip. The nearest visible variable with that
        /// exact name wins and resolves to its declared type; if that type cannot be resolved, the
        /// result is null without searching further. Inside a class, "this" and "base" resolve to
        /// the first resolvable base type as an instance, and other names to its members including
        /// non-public and static ones.
        /// </summary>
        private Ident FreeFind(int line, int col, string ident)
        {
            // Search self first

            int currentScopeLvl = -1;
            for (int i = marks.Count - 1; i >= 0; i--)
            {
                // Check only marks before current position

                if (marks[i].line <= line && (marks[i].line != line || marks[i].col <= col))
                {
                    Scope s = marks[i] as Scope;
                    if (s != null)
                    {
                        if (s.open)
                        {
                            if (currentScopeLvl == s.level)
                            {
                                currentScopeLvl = -1;
                            }
                        }
                        else if (currentScopeLvl == -1)
                        {
                            currentScopeLvl = s.level;
                        }
                    }
                    if (currentScopeLvl == -1)
                    {
                        var v = marks[i] as Var;
                        if (v != null)
                        {
                            if (v.name == ident)
                            {
                                Ident varType = FindTypeByName(v.type, v.line);

                                if (varType != null)
                                    return new Ident(varType.type, v.name);
                                else
                                    return null;
                            }
                        }
                        else
                        {
                            Class c = marks[i] as Class;
                            if (c != null)
                            {
                                foreach (string baseType in c.classbases)
                                {
                                    Ident t = FindTypeByName(baseType, c.line);

                                    if (t != null)
                                    {
                                        if (ident == "this" || ident == "base")
                                        {
                                            return new Ident(t.type, true);
                                        }
                                        else
                                        {
                                            MemberInfo[] members = t.type.GetMember(ident, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                                            if (members.Length > 0)
                                            {
                                                return new Ident(members[0]);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }

            // Nothing in the marks matched, so the word is tried as a type name.
            return FindTypeByName(ident, line);
        }

        /// <summary>
        /// Tries the name as given, then with each using namespace declared on an earlier line, in
        /// source order; the first hit wins and is wrapped with false.
        /// </summary>
        private Ident FindTypeByName(string ident, int line)
        {
            Type result = ExpandType(string.Empty, ident, line);

            if (result != null)
            {
                return new Ident(result, false);
            }
            else
            {
                // Try to find namespace

                for (int i = 0; i < marks.Count; i++)
                {
                    if (marks[i].line < line)
                    {
                        Using u = marks[i] as Using;
                        if (u != null)
                        {
                            result = ExpandType(u.name, ident, line);
                            if (result != null)
                            {
                                return new Ident(result, false);
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Generic syntax such as "List&lt;int&gt;" with namespace "System.Collections.Generic"
        /// becomes "System.Collections.Generic.List`1", is loaded with Type.GetType, and is closed
        /// over each argument resolved by FindTypeByName. Any unresolved argument or a missing
        /// '&gt;' gives null. Type.GetType with a name that is not assembly-qualified searches only
        /// the calling assembly and mscorlib.
        /// </summary>
        private Type ExpandType(string _namespace, string _typename, int line)
        {
            int index = _typename.IndexOf('<');
            if (index > -1)
            {
                string newType = _typename.Substring(0, index).Trim().Trim();
                if (!string.IsNullOrEmpty(_namespace))
                {
                    newType = _namespace + "." + newType;
                }

                int index2 = _typename.LastIndexOf('>');
                if (index2 == -1) return null;

                // The arity comes from the number of names Class.Split returns for the bracket
                // contents.
                string[] subNames = Class.Split(_typename.Substring(index + 1, index2 - index - 1));
                newType += "`" + subNames.Length;

                Type genericType = System.Type.GetType(newType);

                if (genericType != null)
                {
                    List<Type> typeList = new List<Type>();
                    for (int i = 0; i < subNames.Length; i++)
                    {
                        Ident t = FindTypeByName(subNames[i], line);

                        if (t == null)
                        {
                            return null;
                        }
                        else
                        {
                            typeList.Add(t.type);
                        }
                    }

                    return genericType.MakeGenericType(typeList.ToArray());
                }
                else
                {
                    return null;
                }

            }
            else
            {
                return Ident.GetType(_namespace, _typename);
            }
        }

        private string GetIdent(int charIndex, bool bothDirections, bool skipWhitespace)
        {
            return ExpressionControl.GetIdent(richTextBox, charIndex, bothDirections, skipWhitespace, true);
        }

        /// <summary>
        /// Finds the start of the word being completed by scanning backward from the caret and
        /// replaces the text from there to the caret with p. The scan stops just after a period, or
        /// just after the word once whitespace or punctuation precedes its letters; whitespace at
        /// just before the caret is skipped. E.g. "foo.Ba" with the caret after "a" selects "Ba" and replaces
        /// it.
        /// </summary>
        private void AddIntellisenseText(string p)
        {
            int selectedCharIndex = richTextBox.SelectionStart;

            int end = selectedCharIndex;
            bool lettered = false;

            char lastChar = ' ';
            char ch;

            int i;
            for (i = selectedCharIndex - 1; i >= 0; i--)
            {
                ch = richTextBox.Text[i];
                if (ch == '.')
                {
                    i++;
                    // If the character next to the period is a digit, as in "1.5", the scan
                    // restarts from the caret and the word begins after the nearest whitespace or
                    // digit.
                    if (char.IsDigit(lastChar))
                    {
                        i = selectedCharIndex - 1;
                        // Special case; DIGIT.PROPERTY minus activated by period
                        for (; i >= 0; i--)
                        {
                            ch = richTextBox.Text[i];
                            if (char.IsWhiteSpace(ch) || char.IsDigit(ch))
                            {
                                i++;
                                break;
                            }
                        }
                    }
                    break;
                }
                else
                {
                    if (char.IsWhiteSpace(ch))
                    {
                        if (!lettered) continue;
                        i++;
                        break;
                    }
                    else
                    {
                        if (char.IsLetterOrDigit(ch) || ch == '_')
                        {
                            lastChar = ch;
                            lettered = true;
                        }
                        else if (lettered)
                        {
                            i++;
                            break;
                        }
                    }
                }
            }

            if (i < 0) i = 0;

            int size = end - i;

            // size is negative only if the start ended up after the caret.
            if (size < 0) throw new Exception("'end' value should be more or equal than 'start'");

            richTextBox.SelectionStart = i;
            richTextBox.SelectionLength = size;

            richTextBox.SelectedText = p;
        }

        /// <summary>
        /// Recolours only the changed middle of the span list. The tail pass shifts old positions
        /// so spans moved by an edit still compare equal; prefix and suffix scans then find the
        /// first and last changed spans. Text between them is reset to the default colour and each
        /// changed span is coloured. The finally block copies colorers into backup on every path,
        /// early returns included.
        /// </summary>
        private void WordColoring()
        {
            using (var ctx = richTextBox.GetUpdateContext())
            {
                try
                {
                    int backupIndx = -1;

                    // Scan colorers for first changed one, pointed by backupIndx
                    // All colorers before this one are keep their colors

                    //  Check EOL change

                    if (backup.Count > 0 && colorers.Count > 0)
                    {
                        // If the last spans of both lists look alike, their line and column
                        // difference is the shift caused by the edit. Old spans are walked from
                        // the end while they keep that shift and are moved to their new positions,
                        // so Equals later treats them as unchanged.
                        Colorer newE = backup[backup.Count - 1];
                        Colorer newC = colorers[colorers.Count - 1];

                        if (newC.IsSimilar(newE))
                        {
                            int lineOffset = newC.line - newE.line;
                            int colOffset = newC.col - newE.col;

                            int maxChecks = Math.Min(backup.Count, colorers.Count);

                            for (int i = 0; i < maxChecks; i++)
                            {
                                Colorer oldE = backup[backup.Count - 1 - i];
                                Colorer oldC = colorers[colorers.Count - 1 - i];

                                if (
                                    !oldE.IsSimilar(oldC) ||
                                    oldC.line != lineOffset + oldE.line || oldC.col != colOffset + oldE.col)
                                {
                                    break;
                                }

                                oldE.col = oldC.col;
                                oldE.line = oldC.line;
                            }
                        }
                    }

                    // Check start indexes
                    for (int i = 0; i < colorers.Count; i++)
                    {
                        // backupIndx ends as the index of the last span equal in both lists from
                        // the start, or -1.
                        if (i >= backup.Count || !backup[i].Equals(colorers[i])) break;
                        backupIndx = i;
                    }

                    // Check end only if there's changes at end
                    if (backupIndx == colorers.Count - 1)
                    {
                        // Every span matches, so only text after the last span may need resetting.
                        CheckEOD();

                        return;
                    }

                    // Offset aligning the indexes of the two tails when spans were added or
                    // removed.
                    int startIndx = colorers.Count - backup.Count;
                    int endIndx = colorers.Count;

                    // Check end indexes
                    for (int i = colorers.Count - 1; i > backupIndx; i--)
                    {
                        // endIndx becomes the first span of the matching tail. E.g. 10 old and 11
                        // new spans with one inserted at index 4: backupIndx is 3, startIndx is 1,
                        // the tail matches down to index 5, so only span 4 is coloured.
                        if (i - startIndx < 0 || !backup[i - startIndx].Equals(colorers[i])) break;
                        endIndx = i;
                    }

                    // No span lies between the unchanged prefix and tail.
                    if (backupIndx >= endIndx - 1) return;

                    int old_selstart = richTextBox.SelectionStart;
                    int old_selection = richTextBox.SelectionLength;

                    Color oldColor = richTextBox.ForeColor;

                    int startChar = 0;
                    int endChar = richTextBox.TextLength;

                    // The reset starts after the last unchanged span, or at the first span's start
                    // when none matched, and ends at the first unchanged tail span or the end of
                    // text.
                    if (backupIndx < colorers.Count)
                    {
                        Colorer cr = colorers[Math.Max(0, backupIndx)];

                        startChar = richTextBox.GetFirstCharIndexFromLine(cr.line - 1) + cr.col - 1;
                        if (backupIndx > -1) startChar += cr.len;
                    }

                    if (endIndx < colorers.Count)
                    {
                        endChar = richTextBox.GetFirstCharIndexFromLine(colorers[endIndx].line - 1) + colorers[endIndx].col - 1;
                    }

                    if (endChar == -1) endChar = richTextBox.TextLength;

                    richTextBox.SelectionStart = startChar;
                    richTextBox.SelectionLength = Math.Max(0, (endChar - startChar));
                    // Resetting the whole range first clears colours left behind by removed spans.
                    richTextBox.SelectionColor = oldColor;

                    try
                    {
                        for (int i = backupIndx + 1; i < endIndx; i++)
                        {
                            Colorer cr = colorers[i];

                            int line = cr.line - 1;

                            // Span columns are 1-based; a column below 1 is treated as 1.
                            int charIndex = richTextBox.GetFirstCharIndexFromLine(line) + Math.Max(1, cr.col) - 1;

                            richTextBox.SelectionStart = charIndex;
                            richTextBox.SelectionLength = cr.len;

                            Color color = oldColor;
                            // Kinds without a case keep the default colour.
                            switch (cr.coloring)
                            {
                                case Coloring.StringConst:
                                    color = Color.Maroon;
                                    break;
                                case Coloring.NumericalConst:
                                    color = Color.DarkOrange;
                                    break;
                                case Coloring.Keyword:
                                    color = Color.Blue;
                                    break;
                                case Coloring.Comment:
                                    color = Color.Green;
                                    break;
                                case Coloring.Pragma:
                                    color = Color.DeepPink; ;
                                    break;
                                case Coloring.Ident:
                                    color = Color.FromArgb(50, 106, 109); ;
                                    break;
                            }

                            richTextBox.SelectionColor = color;
                        }

                        CheckEOD();
                    }
                    finally
                    {
                        richTextBox.SelectionStart = old_selstart;
                        richTextBox.SelectionLength = old_selection;
                    }
                }
                catch (Exception) { }
                finally
                {
                    // Reached even after a swallowed failure, so the spans count as applied either
                    // way.
                    backup.Clear();
                    backup.AddRange(colorers);
                }
            }
        }

        /// <summary>
        /// When the last span ends before the caret, text after it to the end is set to the default
        /// colour, so characters typed past the last token do not keep a token's colour. Nothing
        /// changes if the last span reaches the end of text.
        /// </summary>
        private void CheckEOD()
        {
            if (colorers.Count > 0)
            {
                Colorer c = colorers[colorers.Count - 1];
                if (c.line < CurrentLine || (c.line == CurrentLine && c.col < CurrentCol))
                {
                    int index = richTextBox.GetFirstCharIndexFromLine(c.line - 1) + c.col - 1 + c.len;

                    if (index == richTextBox.TextLength) return; // No need to color

                    int old_selstart = richTextBox.SelectionStart;
                    int old_selection = richTextBox.SelectionLength;

                    richTextBox.SelectionStart = index;
                    richTextBox.SelectionLength = richTextBox.TextLength - index;
                    richTextBox.SelectionColor = richTextBox.ForeColor;

                    richTextBox.SelectionStart = old_selstart;
                    richTextBox.SelectionLength = old_selection;
                }
            }
        }

        /// <summary>
        /// Receives the source stream and the two lists to fill; it is called synchronously from
        /// Compile.
        /// </summary>
        public event CompileDelegate CompileRequested;

        private void Compile(string text)
        {
            if (CompileRequested != null)
            {
                try
                {
                    MemoryStream ms = new MemoryStream();
                    // The writer disposes the stream when the using block ends, so the handler
                    // must finish reading before it returns.
                    using (StreamWriter writer = new StreamWriter(ms))
                    {
                        writer.Write(text);
                        writer.Flush();
                        ms.Seek(0, SeekOrigin.Begin);
                        // The lists are cleared just before the handler runs; without a handler
                        // they keep the previous results.
                        marks.Clear();
                        colorers.Clear();
                        // Handler exceptions are caught below, leaving whatever it had already
                        // added.
                        CompileRequested(ms, marks, colorers);
                    }
                }
                catch (Exception) { }
            }
            Modified = false;
        }

        public void MoveTo(int line, int column)
        {
            if (line > 0 && column > 0)
            {
                richTextBox.SelectionLength = 0;
                int ch = richTextBox.GetFirstCharIndexFromLine(line - 1) + column - 1;

                if (ch < 0 || ch > richTextBox.TextLength)
                {
                    ch = richTextBox.TextLength;
                }

                richTextBox.SelectionStart = ch;

                richTextBox.Focus();
            }
        }

        private void richTextBox_MouseHover(object sender, EventArgs e)
        {
            int charIndex = richTextBox.GetCharIndexFromPosition(PointToClient(MousePosition));
            if (charIndex > -1)
            {
                ShowCurrentToolTip(charIndex, IntellisenseMode.HelpHint, false);
            }
        }

        private void richTextBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Each move restarts the 150 ms timer, so the hint appears only after the mouse rests.
            timerHover.Stop();
            timerHover.Start();
        }

        private void timerHover_Tick(object sender, EventArgs e)
        {
            // Stopping makes the timer fire once per pause; the character under the mouse gets a
            // hint without stepping back.
            timerHover.Stop();
            int charIndex = richTextBox.GetCharIndexFromPosition(richTextBox.PointToClient(MousePosition));
            if (charIndex > -1)
            {
                ShowCurrentToolTip(charIndex, IntellisenseMode.HelpHint, false);
            }
        }

        /// <summary>
        /// Type-ahead for the list: letters, digits and underscores extend _SearchText and select
        /// the first entry starting with it, searching from the selected entry to the end and then
        /// from the top. Other keys pass through unchanged.
        /// </summary>
        private void lvIntelli_KeyPress(object sender, KeyPressEventArgs e)
        {

            // Clear search if selected item is not matching current search
            if (!String.IsNullOrEmpty(_SearchText) && lvIntelli.SelectedIndices.Count > 0 && !lvIntelli.Items[lvIntelli.SelectedIndices[0]].Text.StartsWith(_SearchText))
                _SearchText = string.Empty;

            // Is letter
            if (char.IsLetterOrDigit(e.KeyChar) || e.KeyChar == '_')
            {
                // Construct search string
                _SearchText += e.KeyChar;
                // Marking the key handled keeps the list's own keyboard search from acting on it.
                e.Handled = true;

                // Select current item if it's matching (if matching char is first char, we'll keep this selected)
                int startIndex = lvIntelli.SelectedIndices.Count > 0 ? lvIntelli.SelectedIndices[0] : 0;
                // Select next matching item
                for (var i = startIndex; i < lvIntelli.Items.Count; i++)
                {
                    // Select first matching item
                    var lvi = lvIntelli.Items[i];
                    if (lvi.Text.StartsWith(_SearchText))
                    {
                        lvi.Selected = true;
                        lvi.Focused = true;
                        lvi.EnsureVisible();
                        return;
                    }
                }

                // If there is no match yet, restart from the beginning (to start index)
                for (var i = 0; i < startIndex; i++)
                {
                    // Select first matching item
                    var lvi = lvIntelli.Items[i];
                    if (lvi.Text.StartsWith(_SearchText))
                    {
                        lvi.Selected = true;
                        lvi.Focused = true;
                        lvi.EnsureVisible();
                        return;
                    }
                }
            }
        }

        #region ISourceCodeEditor Members


        /// <summary>
        /// Repeats the last search with its options.
        /// </summary>
        public void FindNext()
        {
            FindNext(_Last, _LastFindOptions);
        }


        /// <summary>
        /// Searches forward from the caret without wrapping. A changed search text or option set
        /// starts over from the top, except right after an empty search text. When the selection is
        /// already the match, the search begins after it, so repeated calls walk through matches.
        /// On no match the selection stays and false is returned.
        /// </summary>
        public bool FindNext(string text, RichTextBoxFinds findOptions)
        {
            if ((_Last != "" && _Last != text) || _LastFindOptions != findOptions)
            {
                richTextBox.SelectionStart = 0;
                richTextBox.SelectionLength = 0;
            }

            _Last = text;
            _LastFindOptions = findOptions;

            bool result = false;
            int index = richTextBox.SelectionStart;

            if (richTextBox.SelectedText == _Last)
            {
                index += _Last.Length;
            }

            if ((index = richTextBox.Find(text, index, _LastFindOptions)) > -1)
            {
                richTextBox.SelectionStart = index;
                richTextBox.SelectionLength = text.Length;
                result = true;
            }

            richTextBox.Focus();

            return result;
        }

        /// <summary>
        /// Replaces each match from the caret onward; text before the caret is not searched. Each
        /// replacement is its own edit in the box, and the search resumes replaceText.Length past
        /// the match start.
        /// </summary>
        public bool ReplaceAll(string searchText, string replaceText, RichTextBoxFinds findOptions)
        {
            _Last = searchText;
            _LastFindOptions = findOptions;

            int ss = richTextBox.SelectionStart;

            bool result = false;

            int index = ss;

            while ((index = richTextBox.Find(searchText, index, findOptions)) > -1)
            {
                richTextBox.SelectionStart = index;
                richTextBox.SelectionLength = searchText.Length;

                richTextBox.SelectedText = replaceText;

                result = true;

                index += replaceText.Length;
            }
            richTextBox.Focus();

            return result;
        }


        /// <summary>
        /// Drops the text and the applied spans; with empty text the idle handler does not
        /// recompile, and the next CodeText load colours everything.
        /// </summary>
        public void Hibernate()
        {
            backup.Clear();
            Modified = false;
            richTextBox.Clear();
        }

        /// <summary>
        /// Undo steps the box names "Unknown" are passed over first, then one named step is undone.
        /// Reaching the start clears both undo and redo history.
        /// </summary>
        public void Undo()
        {
            while (richTextBox.CanUndo && richTextBox.UndoActionName == "Unknown")
                richTextBox.Undo();
            if (richTextBox.CanUndo)
                richTextBox.Undo();

            // Checked before recolouring, which runs whether or not anything was undone.
            bool undah = !richTextBox.CanUndo;

            Recoloring();

            if (undah)
            {

                // Clear undo/redo since we are back at baseline!
                richTextBox.ClearUndo();
            }
        }

        /// <summary>
        /// Same skipping as Undo, in the other direction.
        /// </summary>
        public void Redo()
        {
            while (richTextBox.CanRedo && richTextBox.RedoActionName == "Unknown")
                richTextBox.Redo();
            if (richTextBox.CanRedo)
                richTextBox.Redo();

            Recoloring();
        }


        #endregion

        /// <summary>
        /// With an empty selection the insertion colour is reset to the default, so new typing does
        /// not take the colour of the token before the caret. The handler is detached meanwhile in
        /// case setting the colour raises SelectionChanged again.
        /// </summary>
        private void richTextBox_SelectionChanged(object sender, EventArgs e)
        {
            if (richTextBox.SelectionLength == 0)
            {
                richTextBox.SelectionChanged -= richTextBox_SelectionChanged;

                richTextBox.SelectionColor = richTextBox.ForeColor;

                richTextBox.SelectionChanged += richTextBox_SelectionChanged;

            }

        }

        /// <summary>
        /// ShortcutsEnabled is false on the box, so clipboard and undo keys are handled here;
        /// Ctrl+Z and Ctrl+Y go through the skipping Undo and Redo. Ctrl+W is matched and does
        /// nothing. Alt+Backspace also undoes.
        /// </summary>
        private void richTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.W:
                        break;
                    case Keys.C:
                        richTextBox.Copy();
                        break;
                    case Keys.V:
                        richTextBox.Paste();
                        break;
                    case Keys.X:
                        richTextBox.Cut();
                        break;
                    case Keys.Z:
                        Undo();
                        break;
                    case Keys.Y:
                        Redo();
                        break;
                }
            }
            else if (e.Alt && e.KeyCode == Keys.Back)
            {
                Undo();
            }
        }

        #region ISourceCodeEditor Members

        public int TextLength
        {
            get { return richTextBox.TextLength; }
        }

        public bool CanCopy
        {
            get { return richTextBox.SelectionLength > 0; }
        }

        public bool CanUndo
        {
            get { return richTextBox.CanUndo; }
        }

        public bool CanRedo
        {
            get { return richTextBox.CanRedo; }
        }

        public bool CanPaste
        {
            // Only plain text counts, matching Paste, which inserts text without formatting.
            get { return richTextBox.CanPaste(DataFormats.GetFormat(DataFormats.Text)); }
        }

        public Control Control
        {
            get { return this; }
        }

        public void Find()
        {
        }

        public void Copy()
        {
            richTextBox.Copy();
        }

        public void Paste()
        {
            richTextBox.Paste(DataFormats.GetFormat(DataFormats.Text));
        }

        /// <summary>
        /// Inserts at a character index and leaves the caret after the inserted text.
        /// </summary>
        public void PasteAt(int position, string text)
        {
            richTextBox.SelectionStart = position;
            richTextBox.SelectedText = text;
            richTextBox.SelectionStart = position + text.Length;
        }

        public void Cut()
        {
            richTextBox.Cut();
        }


        /// <summary>
        /// Reuses oldForm when it is a FindReplaceForm, else creates one bound to this editor; a
        /// current selection becomes the search text.
        /// </summary>
        public FindReplaceBaseForm FindReplaceFormFactory(FindReplaceBaseForm oldForm, FindReplaceBaseForm.Mode mode)
        {
            FindReplaceForm form = oldForm as FindReplaceForm;

            if (form == null)
                form = new FindReplaceForm(this);

            if (richTextBox.SelectionLength > 0) form.SearchText = richTextBox.SelectedText;

            switch (mode)
            {
                case FindReplaceBaseForm.Mode.Find:
                    form.ShowFind();
                    break;
                case FindReplaceBaseForm.Mode.Replace:
                    form.ShowReplace();
                    break;
                default:
                    break;
            }

            return form;
        }

        #endregion

        #region ISourceCodeEditor Members

        public void ContextHelp(IIde ide)
        {
            // Passes the identifier at the caret, possibly null, to the IDE.
            ide.ContextHelp(this, CurrentIdent);
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Disposes designer components such as the tooltip, timer and image list.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        internal BRIRETO.Clients.Charts.Controls.RichTextBoxExt richTextBox;
		private System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerHover;
        private System.Windows.Forms.ListView lvIntelli;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ColumnHeader columnHeader1;


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SourceCodeEditorControl));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.richTextBox = new RichTextBoxExt();
            this.timerHover = new System.Windows.Forms.Timer(this.components);
            this.lvIntelli = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // richTextBox
            // 
            this.richTextBox.AcceptsTab = true;
            resources.ApplyResources(this.richTextBox, "richTextBox");
            this.richTextBox.HideSelection = false;
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ShortcutsEnabled = false;
            this.richTextBox.SelectionChanged += richTextBox_SelectionChanged;
            this.richTextBox.TextChanged += new System.EventHandler(this.richTextBox_TextChanged);
            this.richTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextBox_KeyDown);
            this.richTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.richTextBox_KeyPress);
            this.richTextBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.richTextBox_MouseMove);
            this.richTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.richTextBox_PreviewKeyDown);
            // 
            // timerHover
            // 
            this.timerHover.Interval = 150;
            this.timerHover.Tick += new System.EventHandler(this.timerHover_Tick);
            // 
            // lvIntelli
            // 
            this.lvIntelli.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvIntelli.FullRowSelect = true;
            this.lvIntelli.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            resources.ApplyResources(this.lvIntelli, "lvIntelli");
            this.lvIntelli.MultiSelect = false;
            this.lvIntelli.Name = "lvIntelli";
            this.lvIntelli.SmallImageList = this.imageList;
            this.lvIntelli.UseCompatibleStateImageBehavior = false;
            this.lvIntelli.View = System.Windows.Forms.View.Details;
            this.lvIntelli.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
            this.lvIntelli.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lvIntelli_KeyPress);
            this.lvIntelli.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listBox_KeyUp);
            this.lvIntelli.Leave += new System.EventHandler(this.listBox_Leave);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "class.PNG");
            this.imageList.Images.SetKeyName(1, "PropertiesHS.png");
            this.imageList.Images.SetKeyName(2, "method.PNG");
            this.imageList.Images.SetKeyName(3, "field.PNG");
            this.imageList.Images.SetKeyName(4, "enum.PNG");
            this.imageList.Images.SetKeyName(5, "keyword.PNG");
            // 
            // SourceCodeEditorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvIntelli);
            this.Controls.Add(this.richTextBox);
            this.Name = "SourceCodeEditorControl";
            this.ResumeLayout(false);

		}
    }
}

/*
 * Keeps an Expression and a rich text box in step, and lets the user type, insert, drag in and
 * check chart formulas. The names known to the Calculator's name solvers drive three things: the
 * insert menu, the word colouring and the hover tooltip. The action list's Update event acts as a
 * recurring tick. On each tick it recolours the text if it changed, pushes the text into the
 * Expression, compiles it when it is uncompiled, and refreshes the copy, cut and paste states. The
 * Coloring flag is shared with ChartConfig, so toggling it here also changes the saved setting.
 * Expression must be assigned before Check, RefreshText or Compile is called, because each of them
 * dereferences it.
 */
using static BRIRETO.Clients.Charts.Controls.IndicatorTreeView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.WinForms.Classes;
using BRIRETO.Clients.Charts.Properties;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.Clients.Charts.Controls;

namespace BRIRETO.Clients.Charts.Expressions
{
  public class ExpressionControl : UserControl
  {
    /// <summary>
    /// Coloring is set before anything else is bound, and its setter writes the value straight back
    /// to ChartConfig. Drag handling works together with the designer's EnableAutoDragDrop setting
    /// on the text box.
    /// </summary>
    public ExpressionControl()
    {
      InitializeComponent();
      Coloring = ChartConfig.Instance.ExpressionColoring;
      textBox.DragDrop += textBox_DragDrop;
      textBox.DragOver += textBox_DragOver;
      }

    public event EventHandler Changed;

    Expression _expression;
    /// <summary>
    /// Raised only after Compile and Initialize have both returned without throwing.
    /// </summary>
    protected void OnChanged()
      {
      Changed?.Invoke(this, EventArgs.Empty);
      }

    /// <summary>
    /// Assigning a non-null expression copies its text into the box, which raises TextChanged and
    /// so schedules a recolour. Assigning null leaves the current text untouched.
    /// </summary>
    public Expression Expression
      {
      get { return _expression; }
      set {
        _expression = value;
        if (_expression != null) {
          textBox.Text = _expression.Text;
          }
        }
      }

    Color _expressionBackColor = Color.FromKnownColor(KnownColor.Window);
    /// <summary>
    /// The getter reports the box's actual colour, not the stored one. The stored colour is applied
    /// only while Coloring is on, and it is reapplied whenever Coloring changes.
    /// </summary>
    public Color ExpressionBackColor
      {
      get { return textBox.BackColor; }
      set {
        _expressionBackColor = value;
        if (Coloring) textBox.BackColor = value;
        }
      }

    Color _expressionForeColor = Color.FromKnownColor(KnownColor.WindowText);
    public Color ExpressionForeColor
      {
      get { return textBox.ForeColor; }
      set {
        _expressionForeColor = value;
        if (Coloring) textBox.ForeColor = value;
        }
      }

    /// <summary>
    /// Turning this off hides the toggle and forces Coloring off, which also saves off to
    /// ChartConfig.
    /// </summary>
    public bool AllowColoring
      {
      get { return actColor.Visible; }
      set {
        actColor.Visible = value;
        if (!value)
          Coloring = false;
        }
      }

    /// <summary>
    /// Each entry has the form "namespace|name" and the list is sorted. The insert handler keeps
    /// only the text after the first '|'. With no Calculator the list is empty.
    /// </summary>
    IEnumerable<string> InsertCases
      {
      get {
        if (_calculator == null) return new List<string>();
        var result = new List<string>();
        foreach (var ns in _calculator.NameSolvers)
          result.AddRange(ns.Names.Select(name => ns.Namespace + "|" + name.Name));
        result.Sort();
        return result;
        }
      }

    Calculator _calculator;
    /// <summary>
    /// The insert menu is built once, when this is set, so the menu is a snapshot of the solvers'
    /// names at that moment.
    /// </summary>
    public Calculator Calculator
      {
      get { return _calculator; }
      set {
        _calculator = value;
        actInsert.Cases = InsertCases;
        }
      }

    bool _coloring = true;
    /// <summary>
    /// Reassigning the stored colours makes them take effect when Coloring turns on. When it turns
    /// off, they do not take effect and the text box's colours are left unchanged.
    /// </summary>
    bool Coloring
      {
      get { return _coloring; }
      set {
        _coloring = value;
        ExpressionBackColor = _expressionBackColor;
        ExpressionForeColor = _expressionForeColor;
        ChartConfig.Instance.ExpressionColoring = value;
        }
      }

    /// <summary>
    /// Read-only hides the toolbar, and the update tick also stops compiling the expression.
    /// </summary>
    public bool ReadOnly
      {
      get { return textBox.ReadOnly; }
      set {
        textBox.ReadOnly = value;
        toolStrip.Visible = !value;
        }
      }

    public void RefreshText()
      {
      Expression.Text = textBox.Text;
      }

    /// <summary>
    /// Compiles only while the state is None, so the repeated update ticks do not recompile an
    /// expression that is already compiled.
    /// </summary>
    public void Compile()
      {
      if (Expression.State == ExpressionState.None) {
        Expression.Compile(Calculator);
        Expression.Initialize(Calculator.Root);
        OnChanged();
        }
      }

    /// <summary>
    /// Exceptions from RefreshText and Compile are swallowed, so the result depends only on
    /// Expression.LastError. Newlines become CRLF so that the multi-line TextBox breaks lines. The
    /// height cap applies only when the label is first shown. For example, with a 200-pixel text
    /// box a 150-pixel label shrinks to 100.
    /// </summary>
    public bool Check()
      {
      try {
        RefreshText();
        Compile();
        }
      catch {}
      if (Expression.LastError != null) {
        lblError.Text = Expression.LastError.Message.Replace("\n", "\r\n");
        if (!lblError.Visible && lblError.Height > textBox.Height / 2)
          lblError.Height = textBox.Height / 2;
        lblError.Visible = true;
        return false;
        }
      else {
        lblError.Visible = false;
        return true;
        }
      }

    private void actCheck_Click(object sender, EventArgs e)
      {
      Check();
      }

    /// <summary>
    /// With no '|' in the case, IndexOf returns -1 and the whole string is inserted. The new text
    /// replaces the selection and the caret ends just after it. Clearing SelectedCase stops the
    /// menu entry from staying selected.
    /// </summary>
    private void actInsert_CaseClick(BRIRETO.WinForms.ActionList.Action sender, object Case)
      {
      String text = Case.ToString();
      text = text.Substring(text.IndexOf("|") + 1);
      int selectionStart = textBox.SelectionStart;
      if (textBox.SelectionStart > -1) {
        textBox.Text = textBox.Text.Remove(selectionStart, textBox.SelectionLength);
        textBox.Text = textBox.Text.Insert(selectionStart, text);
        }
      else {
        selectionStart = textBox.Text.Length - 1;
        textBox.Text = textBox.Text + text;
        }
      textBox.SelectionStart = selectionStart + text.Length;
      textBox.SelectionLength = 0;
      actInsert.SelectedCase = null;
      }

    /// <summary>
    /// Set by every text change and cleared by WordColoring, so the text is recoloured at most once
    /// per update tick, however many edits came in between.
    /// </summary>
    bool _needRecolor = true;

    /// <summary>
    /// Made once and kept: the text box keeps using the font given to SelectionFont (Mono keeps the
    /// object itself), so it is disposed only with the control.
    /// </summary>
    Font _boldFont;

    private void textBox_TextChanged(object sender, System.EventArgs e)
      {
      _needRecolor = true;
      }

    /// <summary>
    /// Find selects each match it locates, so the SelectionColor and SelectionFont set right after
    /// it apply to that word. Names are styled longest first. Each styled character is marked in
    /// done, and the second pass resets every unmarked run to the default colour and font. When a
    /// name appears in several solvers, the dict holds the case sensitivity of the last solver.
    /// </summary>
    void WordColoring()
      {
      if (Calculator == null) return;
      using (textBox.GetUpdateContext()) {
        int start = textBox.SelectionStart;
        int length = textBox.SelectionLength;
        try {
          List<ExpressionName> list = new List<ExpressionName>();
          Dictionary<ExpressionName, bool> dict = new Dictionary<ExpressionName, bool>();
          foreach (NameSolver ns in Calculator.NameSolvers) {
            list.AddRange(ns.Names);
            foreach (ExpressionName name in ns.Names)
              dict[name] = ns.CaseSensitive;
            }
          // Sorts by descending length: Math.Sign(two - one) is positive when the second name is
          // longer.
          list.Sort(((one, two) => Math.Sign(two.Name.Length - one.Name.Length)));
          BitArray done = new BitArray(textBox.Text.Length, false);
          var boldFont = _boldFont ?? (_boldFont = Tools.CreateNewFont(textBox.Font, FontStyle.Bold));
          int offset;
          foreach (ExpressionName name in list) {
            offset = 0;
            while (offset > -1) {
              RichTextBoxFinds options = RichTextBoxFinds.WholeWord;
              if (dict[name])
                options |= RichTextBoxFinds.MatchCase;
              int found = textBox.Find(name.Name, offset, options);
              if (found > -1 && offset <= found) {
                if (Coloring)
                  textBox.SelectionColor = name.Color != Color.Empty ? name.Color : textBox.ForeColor;
                if (name.Bold)
                  textBox.SelectionFont = boldFont;
                offset = found + name.Name.Length;
                for (int j = 0; j < name.Name.Length; j++)
                  done[found + j] = true;
                }
              else
                offset = -1;
              }
            }
          // Example: with done = [T,T,F,F,T], a run starts at j=2 and is reset at j=4 to cover
          // characters 2 and 3. A run that reaches the end of the text is reset by the block after
          // the loop.
          offset = -1;
          for (int j = 0; j < done.Length; j++) {
            if (done[j]) {
              if (offset > -1 && j > 0) {
                textBox.SelectionStart = offset;
                textBox.SelectionLength = j - offset;
                textBox.SelectionColor = textBox.ForeColor;
                textBox.SelectionFont = textBox.Font;
                offset = -1;
                }
              }
            else if (offset == -1)
              offset = j;
            }
          if (offset > -1) {
            textBox.SelectionStart = offset;
            textBox.SelectionLength = done.Length - offset;
            textBox.SelectionColor = textBox.ForeColor;
            textBox.SelectionFont = textBox.Font;
            }
          }
        finally {
          // The user's selection is restored even if the colouring throws, because every Find and
          // reset moved it.
          textBox.SelectionStart = start;
          textBox.SelectionLength = length;
          _needRecolor = false;
          }
        }
      }

    /// <summary>
    /// Runs only while visible. Errors from text sync and compilation are swallowed here, so only
    /// Check reports them. Reading the clipboard can throw, and in that case paste is disabled.
    /// </summary>
    private void actionList_Update(object sender, EventArgs e)
      {
      if (!Visible) return;
      actColor.Checked = Coloring;
      if (_needRecolor)
        WordColoring();
      try {
        RefreshText();
        if (!textBox.ReadOnly)
          Compile();
        }
      catch {}
      actCopy.Enabled = actCut.Enabled = textBox.SelectionLength > 0;
      try {
        actPaste.Enabled = Clipboard.ContainsText(TextDataFormat.Text);
        }
      catch {
        actPaste.Enabled = false;
        }
      }

    /// <summary>
    /// Setting Coloring to false leaves the box's colours alone, so the system window colours are
    /// restored explicitly here.
    /// </summary>
    private void actColor_Click(object sender, EventArgs e)
      {
      Coloring = !Coloring;
      _needRecolor = true;
      ExpressionBackColor = _expressionBackColor;
      ExpressionForeColor = _expressionForeColor;
      if (!Coloring) {
        textBox.BackColor = Color.FromKnownColor(KnownColor.Window);
        textBox.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
        }
      }

    /// <summary>
    /// Replaces the current selection, or inserts at the caret when nothing is selected.
    /// </summary>
    public void InsertText(string p)
      {
      textBox.SelectedText = p;
      }

    /// <summary>
    /// Data of any other type leaves Effect unchanged, so the drop is refused.
    /// </summary>
    private void textBox_DragOver(object sender, DragEventArgs e)
      {
      if ((e.Data.GetDataPresent(typeof(DraggedIndicator))) || (e.Data.GetDataPresent(typeof(DraggedExpressionName))))
        e.Effect = DragDropEffects.Copy;
      }

    /// <summary>
    /// When a dropped indicator has editable properties, a dialog opens first, and cancelling it
    /// aborts the drop. Otherwise the indicator's call text is inserted. A dragged expression name
    /// inserts its Name.
    /// </summary>
    private void textBox_DragDrop(object sender, DragEventArgs e)
      {
      DraggedIndicator selectedNode = e.Data.GetData(typeof(DraggedIndicator)) as DraggedIndicator;
      if (selectedNode != null) {
        var ts = selectedNode.TimeSeriesContext.CreateInstance();
        var provider = new TimeSeriesTypeDescriptionProvider();
        var td = provider.GetTypeDescriptor(ts);
        if (td.GetProperties().Count > 0) {
          if (!PropertyDialog.Edit(ts, ts.Name)) return;
          }
        InsertText(selectedNode.TimeSeriesContext.CallWithoutEnums);
        return;
        }

      DraggedExpressionName exptree = e.Data.GetData(typeof(DraggedExpressionName)) as DraggedExpressionName;
      if (exptree != null) {
        InsertText(exptree.ExpressionName.Name);
        }
      }

    /// <summary>
    /// Restarting the timer on every move makes it tick 150 ms after the pointer comes to rest, and
    /// it keeps ticking until the next move.
    /// </summary>
    private void textBox_MouseMove(object sender, MouseEventArgs e)
      {
      timerHover.Stop();
      timerHover.Start();
      }

    /// <summary>
    /// Scans backward from charIndex over letters, digits, '.' and '_'. With bothDirections it then
    /// scans forward. withBrackets skips bracketed content by nesting depth and turns '[' into
    /// ".Item", so "x[1]" read from its last character gives "x.Item". Whitespace is skipped only
    /// when skipWhitespace is set and the adjacent character is a dot. Without skipWhitespace the
    /// forward scan stops at '.'. In "a.bc", index 2 gives "a.bc" and index 0 gives "a". Empty text
    /// returns an empty string.
    /// </summary>
    public static string GetIdent(RichTextBox richTextBox, int charIndex, 
      bool bothDirections, bool skipWhitespace, bool withBrackets)
      {
      string ident = string.Empty;
      if (richTextBox.TextLength == 0)
        return ident;
      bool flag = true;
      int level = 0;
      for (int i = Math.Min(charIndex, richTextBox.TextLength - 1); i >= 0; i--) {
        char ch = richTextBox.Text[i];
        if (withBrackets) {
          if ((ch == ')') || (ch == ']')) {
            level++;
            continue;
            }
          if ((ch == '(') || (ch == '[')) {
            level--;
            if (ch == '[')
              ident = ".Item" + ident;
            continue;
            }
          }
        if (level == 0) {
          if (char.IsWhiteSpace(ch)) {
            if (!skipWhitespace || !flag)
              break;
            continue;
            }
          if ((!char.IsLetterOrDigit(ch)) && (ch != '.') && (ch != '_'))
            break;
          ident = ch + ident;
          flag = ch == '.';
          }
        }
      if (bothDirections) {
        flag = ident.Length > 0 && ident[ident.Length - 1] == '.';
        for (int i = charIndex + 1; i < richTextBox.Text.Length; i++) {
          char ch = richTextBox.Text[i];
          if (char.IsWhiteSpace(ch)) {
            if (!skipWhitespace || !flag)
              break;
            continue;
            }
          if ((!char.IsLetterOrDigit(ch)) && (ch != '.') && (ch != '_') || (!skipWhitespace && ch == '.'))
            break;
          flag = ch == '.';
          ident = ident + ch;
          }
        }
      return ident.Trim();
      }

    /// <summary>
    /// textBox.Bounds is in this control's coordinates, so it is converted to screen coordinates
    /// before the check against the pointer. The tooltip appears one text line below the pointer
    /// and lasts 2000 ms. Names are matched exactly and case-sensitively.
    /// </summary>
    private void timerHover_Tick(object sender, EventArgs e)
      {
      if (Calculator == null) return;
      if (!RectangleToScreen(textBox.Bounds).Contains(Control.MousePosition)) return;
      Point pos = textBox.PointToClient(Control.MousePosition);
      int index = textBox.GetCharIndexFromPosition(pos);
      if (index <= -1) return;
      string ident = GetIdent(textBox, index, true, false, false);
      pos.Y += textBox.Font.Height;
      foreach (NameSolver ns in Calculator.NameSolvers)
        foreach (ExpressionName name in ns.Names) {
          if (name.Name == ident) {
            if (!string.IsNullOrEmpty(name.Description))
              toolTip.Show(name.Description, textBox, pos, 2000);
            break;
            }
          }
      }

    private void actCopy_Click(object sender, EventArgs e)
      {
      textBox.Copy();
      }

    private void actCut_Click(object sender, EventArgs e)
      {
      textBox.Cut();
      }

    /// <summary>
    /// Pastes as plain text, so no formatting comes in from the clipboard and the colouring pass
    /// styles the new text.
    /// </summary>
    private void actPaste_Click(object sender, EventArgs e)
      {
      textBox.Paste(DataFormats.GetFormat(DataFormats.Text));
      }

    System.ComponentModel.IContainer components;
    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
      if (disposing)
        _boldFont?.Dispose();
      }

    /// <summary>
    /// SetAction binds each toolbar button and context-menu item to an action. The action then
    /// drives the item's click and enabled state, which actionList_Update refreshes.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionControl));
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.tsbCheck = new System.Windows.Forms.ToolStripButton();
      this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
      this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
      this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
      this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
      this.actionGroup1 = new BRIRETO.WinForms.ActionList.ActionGroup();
      this.actCheck = new BRIRETO.WinForms.ActionList.Action();
      this.actInsert = new BRIRETO.WinForms.ActionList.Action();
      this.actColor = new BRIRETO.WinForms.ActionList.Action();
      this.actionGroup2 = new BRIRETO.WinForms.ActionList.ActionGroup();
      this.actCopy = new BRIRETO.WinForms.ActionList.Action();
      this.actCut = new BRIRETO.WinForms.ActionList.Action();
      this.actPaste = new BRIRETO.WinForms.ActionList.Action();
      this.checkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.timerHover = new System.Windows.Forms.Timer(this.components);
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.lblError = new System.Windows.Forms.TextBox();
      this.textBox = new BRIRETO.Clients.Charts.Controls.RichTextBoxExt();
      this.toolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
      this.contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStrip
      // 
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCheck,
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripDropDownButton1,
            this.toolStripSeparator2,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripButton4});
      resources.ApplyResources(this.toolStrip, "toolStrip");
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      // 
      // tsbCheck
      // 
      this.actionList.SetAction(this.tsbCheck, "actCheck");
      this.tsbCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.tsbCheck, "tsbCheck");
      this.tsbCheck.Name = "tsbCheck";
      // 
      // toolStripButton1
      // 
      this.actionList.SetAction(this.toolStripButton1, "actColor");
      this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
      this.toolStripButton1.Name = "toolStripButton1";
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // toolStripDropDownButton1
      // 
      this.actionList.SetAction(this.toolStripDropDownButton1, "actInsert");
      this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
      this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // toolStripButton2
      // 
      this.actionList.SetAction(this.toolStripButton2, "actCopy");
      this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
      this.toolStripButton2.Name = "toolStripButton2";
      // 
      // toolStripButton3
      // 
      this.actionList.SetAction(this.toolStripButton3, "actCut");
      this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
      this.toolStripButton3.Name = "toolStripButton3";
      // 
      // toolStripButton4
      // 
      this.actionList.SetAction(this.toolStripButton4, "actPaste");
      this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
      this.toolStripButton4.Name = "toolStripButton4";
      // 
      // actionList
      // 
      this.actionList.ActionGroups.Add(this.actionGroup1);
      this.actionList.ActionGroups.Add(this.actionGroup2);
      this.actionList.DesignAtRuntime = false;
      this.actionList.Images = null;
      this.actionList.UpdateEnabled = true;
      this.actionList.Update += new System.EventHandler(this.actionList_Update);
      // 
      // actionGroup1
      // 
      this.actionGroup1.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actCheck,
            this.actInsert,
            this.actColor});
      this.actionGroup1.Name = "actionGroup1";
      resources.ApplyResources(this.actionGroup1, "actionGroup1");
      // 
      // actCheck
      // 
      this.actCheck.Image = ((System.Drawing.Image)(resources.GetObject("actCheck.Image")));
      this.actCheck.Name = "actCheck";
      resources.ApplyResources(this.actCheck, "actCheck");
      this.actCheck.Click += new System.EventHandler(this.actCheck_Click);
      // 
      // actInsert
      // 
      this.actInsert.HasCases = true;
      this.actInsert.Name = "actInsert";
      resources.ApplyResources(this.actInsert, "actInsert");
      this.actInsert.TreeCases = true;
      this.actInsert.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actInsert_CaseClick);
      // 
      // actColor
      // 
      this.actColor.Image = global::BRIRETO.Clients.Charts.Properties.Resources.ColorHS;
      this.actColor.Name = "actColor";
      resources.ApplyResources(this.actColor, "actColor");
      this.actColor.Click += new System.EventHandler(this.actColor_Click);
      // 
      // actionGroup2
      // 
      this.actionGroup2.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actCopy,
            this.actCut,
            this.actPaste});
      this.actionGroup2.Name = "actionGroup2";
      resources.ApplyResources(this.actionGroup2, "actionGroup2");
      // 
      // actCopy
      // 
      this.actCopy.Image = ((System.Drawing.Image)(resources.GetObject("actCopy.Image")));
      this.actCopy.IntroductionDate = new System.DateTime(2008, 6, 12, 11, 6, 11, 546);
      this.actCopy.Name = "actCopy";
      resources.ApplyResources(this.actCopy, "actCopy");
      this.actCopy.Click += new System.EventHandler(this.actCopy_Click);
      // 
      // actCut
      // 
      this.actCut.Image = ((System.Drawing.Image)(resources.GetObject("actCut.Image")));
      this.actCut.IntroductionDate = new System.DateTime(2008, 6, 12, 11, 7, 0, 218);
      this.actCut.Name = "actCut";
      resources.ApplyResources(this.actCut, "actCut");
      this.actCut.Click += new System.EventHandler(this.actCut_Click);
      // 
      // actPaste
      // 
      this.actPaste.Image = ((System.Drawing.Image)(resources.GetObject("actPaste.Image")));
      this.actPaste.IntroductionDate = new System.DateTime(2008, 6, 12, 11, 7, 29, 109);
      this.actPaste.Name = "actPaste";
      resources.ApplyResources(this.actPaste, "actPaste");
      this.actPaste.Click += new System.EventHandler(this.actPaste_Click);
      // 
      // checkToolStripMenuItem
      // 
      this.actionList.SetAction(this.checkToolStripMenuItem, "actCheck");
      resources.ApplyResources(this.checkToolStripMenuItem, "checkToolStripMenuItem");
      this.checkToolStripMenuItem.Name = "checkToolStripMenuItem";
      // 
      // insertToolStripMenuItem
      // 
      this.actionList.SetAction(this.insertToolStripMenuItem, "actInsert");
      this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
      resources.ApplyResources(this.insertToolStripMenuItem, "insertToolStripMenuItem");
      // 
      // copyToolStripMenuItem
      // 
      this.actionList.SetAction(this.copyToolStripMenuItem, "actCopy");
      resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
      this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
      // 
      // cutToolStripMenuItem
      // 
      this.actionList.SetAction(this.cutToolStripMenuItem, "actCut");
      resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
      this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
      // 
      // pasteToolStripMenuItem
      // 
      this.actionList.SetAction(this.pasteToolStripMenuItem, "actPaste");
      resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
      this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.cutToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripMenuItem1,
            this.checkToolStripMenuItem,
            this.insertToolStripMenuItem});
      this.contextMenuStrip.Name = "contextMenuStrip";
      resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      // 
      // timerHover
      // 
      this.timerHover.Interval = 150;
      this.timerHover.Tick += new System.EventHandler(this.timerHover_Tick);
      // 
      // lblError
      // 
      this.lblError.BackColor = System.Drawing.SystemColors.Info;
      resources.ApplyResources(this.lblError, "lblError");
      this.lblError.ForeColor = System.Drawing.Color.DarkRed;
      this.lblError.Name = "lblError";
      // 
      // textBox
      // 
      this.textBox.AutoWordSelection = true;
      this.textBox.ContextMenuStrip = this.contextMenuStrip;
      this.textBox.DetectUrls = false;
      resources.ApplyResources(this.textBox, "textBox");
      this.textBox.EnableAutoDragDrop = true;
      this.textBox.HideSelection = false;
      this.textBox.Name = "textBox";
      this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      this.textBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseMove);
      // 
      // ExpressionControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.textBox);
      this.Controls.Add(this.lblError);
      this.Controls.Add(this.toolStrip);
      this.Name = "ExpressionControl";
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
      this.contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private ToolStrip toolStrip;
    private BRIRETO.WinForms.ActionList.ActionList actionList;
    private BRIRETO.WinForms.ActionList.ActionGroup actionGroup1;
    private BRIRETO.WinForms.ActionList.Action actCheck;
    private BRIRETO.WinForms.ActionList.Action actInsert;
    private ToolStripButton tsbCheck;
    private ToolStripDropDownButton toolStripDropDownButton1;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem checkToolStripMenuItem;
    private ToolStripMenuItem insertToolStripMenuItem;
    private Controls.RichTextBoxExt textBox;
    private BRIRETO.WinForms.ActionList.Action actColor;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton toolStripButton1;
    private ToolStripSeparator toolStripSeparator2;
    private Timer timerHover;
    private ToolTip toolTip;
    /// <summary>
    /// A TextBox used as the error label, so long messages can be selected and scrolled.
    /// </summary>
    private TextBox lblError;
    private BRIRETO.WinForms.ActionList.ActionGroup actionGroup2;
    private BRIRETO.WinForms.ActionList.Action actCopy;
    private BRIRETO.WinForms.ActionList.Action actCut;
    private BRIRETO.WinForms.ActionList.Action actPaste;
    private ToolStripMenuItem copyToolStripMenuItem;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem cutToolStripMenuItem;
    private ToolStripMenuItem pasteToolStripMenuItem;
    private ToolStripButton toolStripButton2;
    private ToolStripButton toolStripButton3;
    private ToolStripButton toolStripButton4;
  }
}

/*
 * The script editor window: one source file (C#, EasyLanguage indicator or strategy, ...) in the
 * RichTextBox code editor, coloured and read for completion by its IDE, with Save, Build (the IDE
 * compiles it into the custom indicator library), Import (translate to C#), Find and Replace, and
 * the build's errors listed below the text; double-clicking an error moves to its line. A file
 * already open is brought to the front instead of being opened twice.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
    [BusinessPanel("Code Editor", SuperCategory = "Custom Indicators", CreateViewMethodName = null)]
    internal class CodeEditorPanel : BasePanel
    {
        private readonly IIde _ide;
        private readonly SourceCodeEditorControl _editor = new SourceCodeEditorControl { Dock = DockStyle.Fill };
        private readonly CompilerErrorListView _errors = new CompilerErrorListView { Dock = DockStyle.Fill };
        private readonly ToolStripButton _build;
        private FindReplaceBaseForm _findForm;

        internal CodeEditorPanel(IIde ide)
        {
            _ide = ide;
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(_editor);
            split.Panel2.Controls.Add(_errors);
            var tools = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            tools.Items.Add(new ToolStripButton(Resources.Localize("Save"), null, (s, e) => Save()));
            _build = new ToolStripButton(Resources.Localize("Build"), null, (s, e) => Build());
            tools.Items.Add(_build);
            if (ide.Importing != ImportingOptions.None)
                tools.Items.Add(new ToolStripButton(Resources.Localize("Import to C#..."), null, (s, e) => Import()));
            tools.Items.Add(new ToolStripButton(Resources.Localize("Find"), null, (s, e) => ShowFind(FindReplaceBaseForm.Mode.Find)));
            tools.Items.Add(new ToolStripButton(Resources.Localize("Replace"), null, (s, e) => ShowFind(FindReplaceBaseForm.Mode.Replace)));
            Controls.Add(split);
            Controls.Add(tools);
            split.SplitterDistance = Math.Max(50, split.Height * 3 / 4);

            _editor.CompileRequested += ide.PreCompile;
            _errors.DoubleClick += (s, e) =>
            {
                var error = _errors.SelectedObject;
                if (error != null) _editor.MoveTo(error.Line, Math.Max(1, error.Column));
            };
            _editor.OnShow();
        }

        public string FileName => _ide.Filename;

        public string CodeText => _editor.CodeText;

        internal bool ReadOnly
        {
            get => _editor.richTextBox.ReadOnly;
            set
            {
                _editor.richTextBox.ReadOnly = value;
                _build.Enabled = !value;
            }
        }

        internal CompilerErrorExtList Errors => _errors.List;

        public static CodeEditorPanel EditFile(string fileName, IIde ide, bool readOnly = false, int goToLine = 0)
        {
            var panel = ViewManager.Manager.GetPanels<CodeEditorPanel>()
                .FirstOrDefault(p => string.Equals(Path.GetFullPath(p.FileName), Path.GetFullPath(fileName), StringComparison.OrdinalIgnoreCase));
            if (panel == null)
            {
                ide.Filename = fileName;
                panel = new CodeEditorPanel(ide) { HeaderText = Path.GetFileName(fileName) };
                panel._editor.CodeText = File.Exists(fileName) ? File.ReadAllText(fileName) : string.Empty;
                panel._editor.ChangesNotSaved = false;
                panel.ReadOnly = readOnly;
                Show(panel);
            }
            else ViewManager.Manager.Activate(panel);
            if (goToLine > 0) panel._editor.MoveTo(goToLine, 1);
            return panel;
        }

        public static CodeEditorPanel EditText(string text, IIde ide) => EditText(text, string.Empty, ide);

        /// <summary>Opens the text (an imported script) as a document to be saved as fileName.</summary>
        public static CodeEditorPanel EditText(string text, string fileName, IIde ide)
        {
            ide.Filename = fileName;
            var panel = new CodeEditorPanel(ide) { HeaderText = string.IsNullOrEmpty(fileName) ? Resources.Localize("New") + "." + ide.Extension : Path.GetFileName(fileName) };
            panel._editor.CodeText = text;
            Show(panel);
            return panel;
        }

        public static CodeEditorPanel EditClipboard(IIde ide) => EditText(Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty, ide);

        private static void Show(CodeEditorPanel panel)
        {
            ViewManager.Manager.AddNewView(panel);
            ViewManager.Manager.Activate(panel);
        }

        /// <summary>Writes the text to its file, asking for a name first when it has none; false when cancelled.</summary>
        internal bool Save()
        {
            if (string.IsNullOrEmpty(_ide.Filename))
            {
                using (var dialog = new SaveFileDialog { Filter = _ide.FileFilter, DefaultExt = _ide.Extension, InitialDirectory = _ide.DefaultFolder })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return false;
                    _ide.Filename = dialog.FileName;
                }
                HeaderText = Path.GetFileName(_ide.Filename);
            }
            File.WriteAllText(_ide.Filename, _editor.CodeText);
            _editor.ChangesNotSaved = false;
            return true;
        }

        /// <summary>Saves and builds the file; its errors (or none) are listed when the build ends.</summary>
        internal void Build()
        {
            if (!Save()) return;
            _errors.List.Clear();
            _build.Enabled = false;
            _ide.Build(errors => OnUiThread(() => ShowErrors(errors)),
                exception => OnUiThread(() =>
                {
                    _build.Enabled = true;
                    MessageDialog.Alert(OwnerStyle.LastFocused, exception.Message);
                }));
        }

        private void ShowErrors(Option<CICompileError> errors)
        {
            _build.Enabled = !ReadOnly;
            var results = new CompilerResults(new TempFileCollection());
            errors.IfSome(e =>
            {
                results.Errors.AddRange(e.CompilerErrors.ToArray());
                e.Exception.IfSome(ex => results.Errors.Add(new CompilerError(_ide.Filename, 0, 0, string.Empty, ex.Message)));
            });
            _errors.List.Load(results);
        }

        private void OnUiThread(Action action)
        {
            if (IsHandleCreated && InvokeRequired) BeginInvoke(action);
            else action();
        }

        private void Import()
        {
            using (var dialog = new SaveFileDialog { Filter = Resources.Localize("C# Files|*.cs"), DefaultExt = "cs" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                if (!string.IsNullOrEmpty(_ide.Filename) && _editor.ChangesNotSaved) Save();
                using (var reader = new StringReader(_editor.CodeText))
                    _ide.Import(reader, dialog.FileName);
            }
        }

        private void ShowFind(FindReplaceBaseForm.Mode mode) => _findForm = _editor.FindReplaceFormFactory(_findForm, mode);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _editor.OnHide();
                _editor.CompileRequested -= _ide.PreCompile;
                _findForm?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

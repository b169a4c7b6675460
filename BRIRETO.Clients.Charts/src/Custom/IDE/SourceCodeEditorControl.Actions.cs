/*
 * The ISourceCodeEditor members the RichTextBox editor lacked: its view options (kept, as a plain
 * text box has no outlining, line marking or column guide to show) and the edit commands it can
 * carry out on its text.
 */
using System.Linq;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
    internal partial class SourceCodeEditorControl
    {
        public bool CurrentLineHighlightingVisible { get; set; }
        public bool LineModificationMarkingEnabled { get; set; }
        public bool ShowColumnGuide { get; set; }
        public bool AutomaticOutlining { get; set; }

        public void ExecuteAppAction(AppAction action)
        {
            switch (action)
            {
                case AppAction.EditCut: Cut(); break;
                case AppAction.EditCopy: Copy(); break;
                case AppAction.EditPaste: Paste(); break;
                case AppAction.EditUndo: Undo(); break;
                case AppAction.EditRedo: Redo(); break;
                case AppAction.EditDelete: richTextBox.SelectedText = string.Empty; break;
                case AppAction.EditMakeLowercase: richTextBox.SelectedText = richTextBox.SelectedText.ToLower(); break;
                case AppAction.EditMakeUppercase: richTextBox.SelectedText = richTextBox.SelectedText.ToUpper(); break;
                case AppAction.EditCommentSelection: ChangeSelectedLines(line => "//" + line); break;
                case AppAction.EditUncommentSelection: ChangeSelectedLines(line => line.TrimStart().StartsWith("//") ? line.Remove(line.IndexOf("//"), 2) : line); break;
                case AppAction.EditIndent: ChangeSelectedLines(line => "\t" + line); break;
                case AppAction.EditOutdent: ChangeSelectedLines(line => line.StartsWith("\t") ? line.Substring(1) : line.StartsWith("    ") ? line.Substring(4) : line); break;
                case AppAction.EditTrimTrailingWhitespace: ChangeSelectedLines(line => line.TrimEnd()); break;
            }
        }

        private void ChangeSelectedLines(System.Func<string, string> change)
        {
            int first = richTextBox.GetLineFromCharIndex(richTextBox.SelectionStart);
            int last = richTextBox.GetLineFromCharIndex(richTextBox.SelectionStart + System.Math.Max(0, richTextBox.SelectionLength - 1));
            int start = richTextBox.GetFirstCharIndexFromLine(first);
            int end = last + 1 < richTextBox.Lines.Length ? richTextBox.GetFirstCharIndexFromLine(last + 1) - 1 : richTextBox.TextLength;
            richTextBox.SelectionStart = start;
            richTextBox.SelectionLength = end - start;
            richTextBox.SelectedText = string.Join("\n", richTextBox.SelectedText.Split('\n').Select(change));
        }
    }
}

/*
 * Edits the chat message templates (GlobalConfig.MessageTemplates): a tree of folders and
 * templates; a folder has a caption, a template a title and a body. New items go into the selected
 * folder (the root folder is made on first use). Closing the dialog tells the chat panels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using Global = BRIRETO.Clients.WinForms.Classes.Global.Global;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
    public class MessageTemplatesManager : DialogBase
    {
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Left, Width = 200, HideSelection = false };
        private readonly TextBox _title = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox _body = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        private bool _loading;

        public MessageTemplatesManager()
        {
            Text = Resources.Localize("Message Templates");
            ClientSize = new Size(520, 320);
            var templates = Global.GlobalConfig.MessageTemplates ?? (Global.GlobalConfig.MessageTemplates = new MessageTemplates());
            if (templates.Folders.Count == 0)
                templates.Folders.Add(new MessageTemplateFolder { Caption = Resources.Localize("Templates") });
            _tree.Nodes.Add(Node(templates.Folders[0]));
            _tree.ExpandAll();

            var newFolder = new Button { Text = Resources.Localize("New Folder"), AutoSize = true };
            var newTemplate = new Button { Text = Resources.Localize("New Template"), AutoSize = true };
            var delete = new Button { Text = Resources.Localize("Delete"), AutoSize = true };
            var close = new Button { Text = Resources.Localize("Close"), DialogResult = DialogResult.OK };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            buttons.Controls.AddRange(new Control[] { newFolder, newTemplate, delete, close });
            var editor = new Panel { Dock = DockStyle.Fill };
            editor.Controls.AddRange(new Control[] { _body, _title });
            Controls.AddRange(new Control[] { editor, _tree, buttons });
            CancelButton = close;

            newFolder.Click += (s, e) => Add(new MessageTemplateFolder { Caption = Resources.Localize("New Folder") });
            newTemplate.Click += (s, e) => Add(new MessageTemplate { Title = Resources.Localize("New Template") });
            delete.Click += (s, e) => Delete();
            _tree.AfterSelect += (s, e) => ShowSelected();
            _title.TextChanged += (s, e) => Edited();
            _body.TextChanged += (s, e) => Edited();
            FormClosed += (s, e) => MessageTemplateFolders.OnChanged();
            _tree.SelectedNode = _tree.Nodes[0];
        }

        private static TreeNode Node(object item)
        {
            var node = new TreeNode(item.ToString()) { Tag = item };
            if (item is MessageTemplateFolder folder)
            {
                foreach (var sub in folder.Folders)
                    node.Nodes.Add(Node(sub));
                foreach (var template in folder.Templates)
                    node.Nodes.Add(Node(template));
            }
            return node;
        }

        private TreeNode SelectedFolderNode
        {
            get
            {
                var node = _tree.SelectedNode ?? _tree.Nodes[0];
                return node.Tag is MessageTemplateFolder ? node : node.Parent;
            }
        }

        private void Add(object item)
        {
            var parent = SelectedFolderNode;
            var folder = (MessageTemplateFolder)parent.Tag;
            if (item is MessageTemplateFolder sub)
                folder.Folders.Add(sub);
            else
                folder.Templates.Add((MessageTemplate)item);
            var node = Node(item);
            parent.Nodes.Add(node);
            _tree.SelectedNode = node;
        }

        private void Delete()
        {
            var node = _tree.SelectedNode;
            if (node?.Parent == null)
                return;
            var folder = (MessageTemplateFolder)node.Parent.Tag;
            if (node.Tag is MessageTemplateFolder sub)
                folder.Folders.Remove(sub);
            else
                folder.Templates.Remove((MessageTemplate)node.Tag);
            node.Remove();
        }

        private void ShowSelected()
        {
            _loading = true;
            var item = _tree.SelectedNode?.Tag;
            _title.Text = (item as MessageTemplateFolder)?.Caption ?? (item as MessageTemplate)?.Title ?? string.Empty;
            _body.Text = (item as MessageTemplate)?.Body ?? string.Empty;
            _body.Enabled = item is MessageTemplate;
            _loading = false;
        }

        private void Edited()
        {
            var node = _tree.SelectedNode;
            if (_loading || node == null)
                return;
            if (node.Tag is MessageTemplateFolder folder)
                folder.Caption = _title.Text;
            else if (node.Tag is MessageTemplate template)
            {
                template.Title = _title.Text;
                template.Body = _body.Text;
            }
            node.Text = _title.Text;
        }
    }
}

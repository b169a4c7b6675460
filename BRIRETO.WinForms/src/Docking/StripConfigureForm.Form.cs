using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking.ToolStrips;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>
    /// Tool bar designer of one view: drag actions, groups, separators and sub-menus from the tree
    /// onto the tool bars, drag items between them; closing it ends the editing.
    /// </summary>
    public class StripConfigureForm : FormFixedToolStripTip
    {
        /// <summary> How new buttons with an image show </summary>
        public static ToolStripItemDisplayStyle ImageMode = ToolStripItemDisplayStyle.Image;

        private readonly DockContainer _container;
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill, ShowNodeToolTips = true, HideSelection = false };
        private readonly ToolAppearanceCombo _appearance = new ToolAppearanceCombo { Dock = DockStyle.Top };

        public StripConfigureForm(DockContainer container)
        {
            _container = container;
            Text = Resources.Localize("Customize") + " - " + container.Text;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 360);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var close = new Button { Text = Resources.Localize("Close"), DialogResult = DialogResult.OK };
            close.Click += (s, e) => Close();
            var newStrip = new Button { Text = Resources.Localize("New Toolbar"), AutoSize = true };
            newStrip.Click += (s, e) => NewToolStrip();
            var reset = new Button { Text = Resources.Localize("Reset"), AutoSize = true };
            reset.Click += (s, e) =>
            {
                _container.AutoConfigure(false, true, true, ImageMode);
                foreach (var strip in _container.ToolStrips)
                    strip.DesignAtRuntime = true;
                _container.MarkEdited();
            };
            buttons.Controls.AddRange(new Control[] { close, newStrip, reset });
            Controls.Add(_tree);
            Controls.Add(_appearance);
            Controls.Add(buttons);
            CancelButton = close;

            _appearance.SelectedIndexChanged += (s, e) =>
            {
                if (_appearance.SelectedItem is ToolStripItemDisplayStyle style)
                    ImageMode = style;
            };
            _tree.ItemDrag += Tree_ItemDrag;
            FillTree();
        }

        private void FillTree()
        {
            var actions = _container.ActionList;
            var images = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
            images.Images.Add(new Bitmap(16, 16));
            if (actions.Images != null)
                foreach (Image image in actions.Images.Images)
                    images.Images.Add(image);
            _tree.ImageList = images;

            var special = new SpecialTreeNode();
            special.Nodes.Add(new SeparatorNode());
            special.Nodes.Add(new SubmenuTreeNode());
            _tree.Nodes.Add(special);
            foreach (var group in actions.ActionGroups)
            {
                var groupNode = new ActionGroupNode(group);
                if (groupNode.Empty) continue;
                foreach (var action in group.Actions.Where(a => a.Visible && a.Configurable))
                    groupNode.Nodes.Add(new ActionNode(action));
                _tree.Nodes.Add(groupNode);
            }
            _tree.ExpandAll();
        }

        private void Tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item is BaseNode node && node.Draggable)
                _tree.DoDragDrop(new ConfDragObject(node), DragDropEffects.All);
        }

        private void NewToolStrip()
        {
            var strip = new ToolStrips.ToolStrip { Text = Resources.Localize("Toolbar") };
            _container.toolStripContainer.TopToolStripPanel.Join(strip, _container.toolStripContainer.TopToolStripPanel.Rows.Length);
            _container.ToolStrips.Add(strip);
            strip.DesignAtRuntime = true;
            _container.MarkEdited();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            _container.EndConfigure();
        }

        /// <summary> A tool bar button running the action (a drop-down for actions with cases) </summary>
        public static ToolStripItem CreateButtonFor(ActionList.Action action)
        {
            ToolStripItem item;
            if (action.HasCases)
                item = action.SplitButton ? new ToolSplitButton() : (ToolStripItem)new ToolDropDownButton();
            else
                item = new ToolButton();
            item.Text = action.LocalizedText;
            item.ToolTipText = action.LocalizedToolTipText;
            item.Image = action.ShownImage;
            item.DisplayStyle = action.ShownImage == null ? ToolStripItemDisplayStyle.Text : ImageMode;
            item.Tag = action.ActionList;
            return item;
        }

        /// <summary> A menu item running the action </summary>
        public static ToolStripItem CreateMenuItemFor(ActionList.Action action)
        {
            return new ToolMenuItem(action.LocalizedText)
            {
                Image = action.ShownImage,
                ToolTipText = action.LocalizedToolTipText,
                Tag = action.ActionList
            };
        }
    }
}

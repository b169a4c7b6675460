/*
 * Shows chart lines in an owner-drawn details list, one row per line, with columns for name,
 * colour, transparency, width and dash style, and lets each setting be edited in place. A mouse
 * click picks the row and cell and stores the edited line, item and cell in shared fields.
 * ShowEditor then opens the editor that matches the column number. Colour is edited in a modal
 * picker and written at once. The other three settings use hidden child controls laid over the
 * cell, whose Leave handlers write the value back and hide them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.Clients.Charts.Details.Lines
{
    public class LinePropertiesControl : UserControl
    {
        /// <summary>
        /// Produces the first-column text from the line and the row count before the row is added.
        /// The constructor sets TextOf to TextOfInternal, and CreateItem calls it unconditionally,
        /// so a null TextOf throws on the next add.
        /// </summary>
        public delegate string TextOfDelegate(LineProperties line, int index);
        public delegate object TagOfDelegate(LineProperties line, int index);

        public TextOfDelegate TextOf;
        public TagOfDelegate TagOf;

        /// <summary>
        /// When set, releasing Return or Escape in the list closes the drop-down through this
        /// service; when null, those keys do nothing here.
        /// </summary>
        internal IWindowsFormsEditorService WindowsService = null;

        // Edited line
        protected LineProperties EditedLine = null;
        // Edited item
        protected ListViewItem EditedItem = null;
        // Active editor
        protected Control ActiveEditor = null;
        // Edited SubItem
        private ListViewItem.ListViewSubItem _editedSubItem = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        internal BRIRETO.Clients.Charts.Utils.ComboBoxWidth comboBoxWidth;
        private BRIRETO.Clients.Charts.Utils.ComboBoxDashStyle comboBoxDashStyle;
        /// <summary>
        /// The list raises Scroll, which ListViewOnScroll uses to keep an open inline editor over
        /// its cell.
        /// </summary>
        public BRIRETO.Clients.Charts.Controls.ScrollableListView listView;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        /// <summary>
        /// Edits transparency. Its Leave handler also rewrites the cell text, because column 2 is
        /// painted by default from that text rather than from the line.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDown;

        public LinePropertiesControl()
        {
            InitializeComponent();

            TextOf = TextOfInternal;
        }

        /// <summary>
        /// Clears existing rows first, so repeated calls replace the list. Each element is cast to
        /// LineProperties, so any other element type throws InvalidCastException.
        /// </summary>
        public void LoadLines(IEnumerable lines)
        {
            listView.Items.Clear();
            foreach (LineProperties pl in lines)
                Add(pl);
        }

        /// <summary>
        /// The item text is column 0, and sub-items 1 to 4 hold colour, transparency, width and
        /// style, matching the column order set in InitializeComponent and the numbers used by
        /// drawing and ShowEditor. Items.Count is read before the item is added, so with the
        /// default TextOf the first row reads "0" and the second "1".
        /// </summary>
        protected virtual ListViewItem CreateItem(LineProperties Line)
        {
            var item = new ListViewItem
            {
                Text = TextOf(Line, listView.Items.Count),
                Tag = Line,
                SubItems =
                       {
                           Line.Color.ToString(),
                           Line.Transparency.ToString(),
                           Line.Width.ToString(),
                           Line.Style.ToString()
                       }
            };
            return item;
        }

        protected virtual void Add(LineProperties line)
        {
            listView.Items.Add(CreateItem(line));
        }

        string TextOfInternal(LineProperties a, int index)
        {
            return index.ToString();
        }

        /// <summary>
        /// Columns 1, 3 and 4 are painted from the row's LineProperties tag, so their sub-item text
        /// is never shown.
        /// </summary>
        protected virtual void listView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            switch (e.ColumnIndex)
            {
                case 0:
                    e.DrawDefault = true;
                    break;

                case 1:
                    DrawColor(e);
                    break;

                case 2:
                    e.DrawDefault = true;
                    break;

                case 3:
                    DrawWidth(e);
                    break;

                case 4:
                    DrawStyle(e);
                    break;
            }
        }

        /// <summary>
        /// Example: a cell at left 100 with height 17 gets a swatch from x 101 that is 19 wide and
        /// 15 tall. The colour name starts at x 122, two pixels right of the swatch.
        /// </summary>
        protected void DrawColor(DrawListViewSubItemEventArgs e)
        {
            var pl = e.Item.Tag as LineProperties;
            Brush brush = new SolidBrush(pl.Color);
            var rect = new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1,
                                 e.Bounds.Height + 2, e.Bounds.Height - 2);
            e.Graphics.FillRectangle(brush, rect);
            brush.Dispose();
            brush = new SolidBrush(listView.ForeColor);
            rect = new Rectangle(rect.Right + 2, rect.Top, e.Bounds.Width - rect.Width - 1, rect.Height);
            e.Graphics.DrawString(pl.Color.Name, listView.Font, brush, rect);
            brush.Dispose();
        }

        protected virtual void DrawWidth(DrawListViewSubItemEventArgs e)
        {
            var pl = e.Item.Tag as LineProperties;
            // Y is the vertical centre; for example, top 20 and bottom 37 give 28.5. The pen width
            // is the line's own width, so the preview shows its real thickness.
            float Y = (e.Bounds.Top + e.Bounds.Bottom) / 2.0f;
            Pen aPen = new Pen(listView.ForeColor, pl.Width);
            e.Graphics.DrawLine(aPen, e.Bounds.Left + 1, Y, e.Bounds.Right - 1, Y);
            aPen.Dispose();
        }

        protected void DrawStyle(DrawListViewSubItemEventArgs e)
        {
            var pl = e.Item.Tag as LineProperties;
            float Y = (e.Bounds.Top + e.Bounds.Bottom) / 2.0f;
            // The dash pattern comes from the line's style, drawn with the default one-pixel pen.
            Pen aPen = new Pen(listView.ForeColor) { DashStyle = pl.Style };
            e.Graphics.DrawLine(aPen, e.Bounds.Left + 1, Y, e.Bounds.Right - 1, Y);
            aPen.Dispose();
        }

        private void listView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// index picks the sub-item whose bounds place the editor, and id picks the kind of editor;
        /// the mouse handler passes the column number for both. An id outside 1 to 4, such as the
        /// name column 0, opens nothing. EditedLine must be set before the call.
        /// </summary>
        protected virtual void ShowEditor(ListViewItem listViewItem, int index, int id)
        {
            ListViewItem.ListViewSubItem item = listViewItem.SubItems[index];
            switch (id)
            {
                // Opens a modal colour editor just below the cell and applies the result through a
                // StoredColor built from the old colour. It then refreshes the transparency cell
                // text from the line and repaints.
                case 1: // Color
                    Point pl = item.Bounds.Location;
                    pl.Y = item.Bounds.Bottom;
                    pl = listView.PointToScreen(pl);
                    var color = (Color)EditedLine.Color;
                    var storedColor = new StoredColor(color);
                    var value = (Color)ModalDesignerForm.EditValue<ColorEditorEx>(FindForm(), pl, false, color);
                    storedColor.UpdateRGB(value);
                    EditedLine.Color = storedColor;
                    listViewItem.SubItems[2].Text = EditedLine.Transparency.ToString();
                    listView.Invalidate();
                    break;
                // Each inline editor follows the same steps: load the current value, cover the
                // cell, show it, bring it in front of the list and focus it. Tag holds the
                // sub-item so scrolling can move the editor, and ActiveEditor marks it open until
                // its Leave handler runs.
                case 2:
                    numericUpDown.Value = EditedLine.Transparency;
                    numericUpDown.Bounds = item.Bounds;
                    numericUpDown.Visible = true;
                    numericUpDown.BringToFront();
                    numericUpDown.Focus();
                    numericUpDown.Tag = item;
                    ActiveEditor = numericUpDown;
                    break;
                case 3:
                    comboBoxWidth.SelectedWidth = EditedLine.Width;
                    comboBoxWidth.Bounds = item.Bounds;
                    comboBoxWidth.Visible = true;
                    comboBoxWidth.BringToFront();
                    comboBoxWidth.Focus();
                    comboBoxWidth.Tag = item;
                    ActiveEditor = comboBoxWidth;
                    break;
                case 4:
                    comboBoxDashStyle.SelectedStyle = EditedLine.Style;
                    comboBoxDashStyle.Bounds = item.Bounds;
                    comboBoxDashStyle.Visible = true;
                    comboBoxDashStyle.BringToFront();
                    comboBoxDashStyle.Focus();
                    comboBoxDashStyle.Tag = item;
                    ActiveEditor = comboBoxDashStyle;
                    break;
            }
        }

        private void listView_MouseUp(object sender, MouseEventArgs e)
        {
            // Reset on every click, so a click that hits no cell leaves no cell marked as edited.
            _editedSubItem = null;
            ListViewItem listViewItem = listView.GetItemAt(e.X, e.Y);
            if (listViewItem != null)
            {
                EditedLine = listViewItem.Tag as LineProperties;
                ListViewItem.ListViewSubItem listViewSubItem = listViewItem.GetSubItemAt(e.X, e.Y);
                if (listViewSubItem != null)
                {
                    int index = listViewItem.SubItems.IndexOf(listViewSubItem);
                    EditedItem = listViewItem;
                    _editedSubItem = listViewSubItem;
                    ShowEditor(listViewItem, index, index);
                }
            }
        }

        /// <summary>
        /// Commits only when an entry is selected; the editor is hidden either way.
        /// </summary>
        private void comboBoxWidth_Leave(object sender, EventArgs e)
        {
            if (EditedLine != null)
            {
                if (comboBoxWidth.SelectedItem != null)
                    EditedLine.Width = comboBoxWidth.SelectedWidth;
            }

            comboBoxWidth.Visible = false;
            ActiveEditor = null;
        }

        private void comboBoxDashStyle_Leave(object sender, EventArgs e)
        {
            if (EditedLine != null)
            {
                if (comboBoxDashStyle.SelectedItem != null)
                    EditedLine.Style = comboBoxDashStyle.SelectedStyle;
            }

            comboBoxDashStyle.Visible = false;
            ActiveEditor = null;
        }

        /// <summary>
        /// Unlike the combo boxes, the value is always committed, cast from decimal to int.
        /// </summary>
        private void numericUpDown_Leave(object sender, EventArgs e)
        {
            if (EditedLine != null)
            {
                EditedLine.Transparency = (int)numericUpDown.Value;
                if (_editedSubItem != null)
                    _editedSubItem.Text = EditedLine.Transparency.ToString();
            }

            numericUpDown.Visible = false;
            ActiveEditor = null;
            listView.Invalidate();
        }

        private void listView_KeyUp(object sender, KeyEventArgs e)
        {
            if (WindowsService != null)
            {
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
                    WindowsService.CloseDropDown();
            }
        }

        /// <summary>
        /// Shared KeyUp handler for all three inline editors. Return moves focus to the list, which
        /// raises the editor's Leave and so commits and hides it.
        /// </summary>
        private void comboBoxWidth_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                listView.Focus();
        }

        private void ListViewOnScroll(object sender, EventArgs eventArgs)
        {
            // Keeps the open editor aligned with its cell as the list scrolls. The pattern match
            // skips the move when no editor is open or its Tag is not a sub-item.
            if (ActiveEditor?.Tag is ListViewItem.ListViewSubItem editor)
                ActiveEditor.Bounds = editor.Bounds;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinePropertiesControl));
            this.listView = new BRIRETO.Clients.Charts.Controls.ScrollableListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.comboBoxWidth = new BRIRETO.Clients.Charts.Utils.ComboBoxWidth();
            this.comboBoxDashStyle = new BRIRETO.Clients.Charts.Utils.ComboBoxDashStyle();
            this.numericUpDown = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader5,
            this.columnHeader3,
            this.columnHeader4});
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.OwnerDraw = true;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.Scroll += ListViewOnScroll;
            this.listView.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.listView_DrawColumnHeader);
            this.listView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listView_DrawSubItem);
            this.listView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView_KeyUp);
            this.listView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView_MouseUp);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // comboBoxWidth
            // 
            this.comboBoxWidth.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxWidth.DrawPoint = false;
            this.comboBoxWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWidth.FormattingEnabled = true;
            this.comboBoxWidth.Items.AddRange(new object[] {
            resources.GetString("comboBoxWidth.Items"),
            resources.GetString("comboBoxWidth.Items1"),
            resources.GetString("comboBoxWidth.Items2"),
            resources.GetString("comboBoxWidth.Items3"),
            resources.GetString("comboBoxWidth.Items4")});
            resources.ApplyResources(this.comboBoxWidth, "comboBoxWidth");
            this.comboBoxWidth.Name = "comboBoxWidth";
            this.comboBoxWidth.SelectedWidth = 1;
            this.comboBoxWidth.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxWidth_KeyUp);
            this.comboBoxWidth.Leave += new System.EventHandler(this.comboBoxWidth_Leave);
            // 
            // comboBoxDashStyle
            // 
            this.comboBoxDashStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxDashStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDashStyle.FormattingEnabled = true;
            this.comboBoxDashStyle.Items.AddRange(new object[] {
            resources.GetObject("comboBoxDashStyle.Items"),
            resources.GetObject("comboBoxDashStyle.Items1"),
            resources.GetObject("comboBoxDashStyle.Items2"),
            resources.GetObject("comboBoxDashStyle.Items3"),
            resources.GetObject("comboBoxDashStyle.Items4")});
            resources.ApplyResources(this.comboBoxDashStyle, "comboBoxDashStyle");
            this.comboBoxDashStyle.Name = "comboBoxDashStyle";
            this.comboBoxDashStyle.SelectedStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboBoxDashStyle.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxWidth_KeyUp);
            this.comboBoxDashStyle.Leave += new System.EventHandler(this.comboBoxDashStyle_Leave);
            // 
            // numericUpDown
            // 
            resources.ApplyResources(this.numericUpDown, "numericUpDown");
            this.numericUpDown.Name = "numericUpDown";
            this.numericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxWidth_KeyUp);
            this.numericUpDown.Leave += new System.EventHandler(this.numericUpDown_Leave);
            // 
            // LinePropertiesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numericUpDown);
            this.Controls.Add(this.comboBoxDashStyle);
            this.Controls.Add(this.comboBoxWidth);
            this.Controls.Add(this.listView);
            this.Name = "LinePropertiesControl";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using Xunit;

namespace BRIRETO.Tests.WinForms
{
    /// <summary>Keys typed into the focused control as the message loop hands them on: its key filters, then the control's key processing (up its parents), then the control.</summary>
    internal static class Keyboard
    {
        private static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);

        private static Control Focused(Control c) => c.Focused ? c : c.Controls.Cast<Control>().Select(Focused).FirstOrDefault(f => f != null);

        private static void Send(int msg, int key)
        {
            var control = Application.OpenForms.Cast<Form>().Select(Focused).First(f => f != null);
            var m = Message.Create(control.Handle, msg, (IntPtr)key, IntPtr.Zero);
            if (!Application.FilterMessage(ref m) && (msg == 0x0101 || !control.PreProcessMessage(ref m)))
                WndProc.Invoke(control, new object[] { m });
            Application.DoEvents();
        }

        /// <summary>Types the text; '\r' is Enter, '\t' is Tab.</summary>
        internal static void Type(string text)
        {
            foreach (var c in text)
            {
                var key = c == '\r' ? Keys.Return : c == '\t' ? Keys.Tab : (Keys)char.ToUpperInvariant(c);
                Send(0x0100, (int)key);
                if (c != '\t') Send(0x0102, c);
                Send(0x0101, (int)key);
            }
        }
    }

    /// <summary>The in-place editor of BRIRETO.WinForms' editable lists, as a user meets it on screen (under Mono and Xvfb).</summary>
    public class EditableListViewTests
    {
        public class RowView : ExtView<Row>
        {
            public RowView() => AddColumns(new Column<string>("Name", r => r.Name),
                new EditableColumn<Row, int>(new Column<int>("Qty", r => r.Qty), Singleton<IntEditorStyle>.Instance, (r, value) => r.Qty = value));
        }

        public class RowListView : ExtEditableListView<Row, ExtList<Row>, RowView> { }

        internal static void Pump(Func<bool> until)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!until())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static IEnumerable<Control> Parts(Control control) => new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Parts));

        /// <summary>Whether the pointer, put on the middle of the cell, lands on a part of the editor that takes input (not on the list, nor on the editor's blank ground): it is seen and clicked over the cell.</summary>
        internal static bool PointerLandsOn(Control editor, ListViewItem.ListViewSubItem cell)
        {
            var bounds = cell.Bounds;
            var parts = Parts(editor).Where(p => p.Controls.Count == 0).ToList();
            var entered = false;
            EventHandler enter = (s, e) => entered = true;
            parts.ForEach(p => p.MouseEnter += enter);
            try
            {
                Cursor.Position = Point.Empty;
                Application.DoEvents();
                Cursor.Position = editor.Parent.PointToScreen(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
                var end = DateTime.UtcNow.AddSeconds(1);
                while (!entered && DateTime.UtcNow < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                return entered;
            }
            finally { parts.ForEach(p => p.MouseEnter -= enter); }
        }

        [Fact]
        public void The_editor_shows_over_its_cell_and_takes_typed_text()
        {
            var row = new Row { Name = "a" }; // quantity 0, the numeric editor's own: its value is set without a change
            var list = new RowListView { Dock = DockStyle.Fill, View = View.Details };
            using (var form = new Form { Size = new Size(400, 300) })
            {
                form.Controls.Add(list);
                list.List.Add(row);
                form.Show();
                Pump(() => list.Items.Count == 1);

                var cell = list.Items[0].SubItems[1];
                Assert.True(list.ShowEditor(list.Items[0], cell));
                var editor = list.CurrentEditor;
                Pump(() => editor.ContainsFocus);
                Assert.True(PointerLandsOn(editor, cell));

                Keyboard.Type("7");
                Assert.Equal("7", editor.Text);
                list.HideEditor(false);
                Assert.Equal(7, row.Qty);
            }
        }

        [Fact]
        public void A_row_ticked_with_the_space_key_is_told_with_its_new_check()
        {
            var row = new Row { Name = "a" };
            var list = new ExtListView<Row, ExtList<Row>>(new RowView()) { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true };
            using (var form = new Form { Size = new Size(400, 300) })
            {
                form.Controls.Add(list);
                list.List.Add(row);
                form.Show();
                Pump(() => list.Items.Count == 1);
                list.Focus();
                list.FocusedIndex = 0;
                Pump(() => list.Focused && list.SelectedIndices.Count == 1);

                var told = new List<string>();
                list.ItemChecked += (s, e) => told.Add(((Row)e.Item.Tag).Name + " " + e.Item.Checked);
                Keyboard.Type(" ");
                Assert.Equal("a True", told.Last()); // (Mono's list view tells its own toggle of the key first)
                Assert.Equal(new[] { row }, list.CheckedObjects);
            }
        }
    }
}

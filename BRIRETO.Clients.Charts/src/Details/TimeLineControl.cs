/*
 * A drop-down editing list for time lines. Each row shows a TimeLine's Value in the current
 * culture's short-time format and keeps the line object itself as its Tag. The list items are the
 * working set that TimeLinesEditor reads back after the drop-down closes. Users can add a line and
 * type its time straight away, remove a row, or clear the list. Label edits are parsed into the
 * line's Value, and text that does not parse is rejected.
 */
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.WinForms.Classes;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Details {
    internal class TimeLineControl : LinePropertiesControl {
        public TimeLineControl() {
            InitializeComponent();
            // These delegates let the base control build each row. The row text is the formatted
            // time, and the tag is the line object, so later edits and the editor's read-back
            // reach the same TimeLine instance.
            TextOf = TextOfInternal;
            TagOf = TagOfInternal;
            listView.Columns[0].Text = Resources.Localize("Time");
        }

        private string TextOfInternal(LineProperties Line, int Index) {
            // The "t" pattern shows only hours and minutes, so seconds and the date part of Value
            // are not displayed.
            return (Line as TimeLine).Value.ToString("t");
        }

        private object TagOfInternal(LineProperties Line, int Index) {
            return Line;
        }

        private void listView_AfterLabelEdit(object sender, LabelEditEventArgs e) {
            var Line = listView.Items[e.Item].Tag as TimeLine;
            // A null label means the edit ended without new text, so the old text is kept.
            if (e.Label == null) {
                e.CancelEdit = true;
                return;
            }
            try {
                // Value is written in place on the tagged TimeLine. A time-only entry such as
                // "14:30" parses with today's date.
                Line.Value = DateTime.Parse(e.Label);
            }
            catch {
                // If parsing fails, the edit is cancelled, so the row keeps its previous text and
                // Value is unchanged.
                e.CancelEdit = true;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e) {
            base.Add(new TimeLine());
            // Opens the last list item for label editing so the user can type the new time at
            // once.
            listView.Items[listView.Items.Count - 1].BeginEdit();
        }

        private void btnRemove_Click(object sender, EventArgs e) {
            // Only the first selected row is removed, even when several are selected.
            if (listView.SelectedItems.Count > 0) {
                listView.SelectedItems[0].Remove();
            }
        }

        private void btnClearAll_Click(object sender, EventArgs e) {
            listView.Items.Clear();
        }

        #region Component Designer generated code

        private IContainer components;

        private Panel panel1;
        private Button btnRemove;
        private Button btnAdd;
        private Button btnClearAll;

        /// <summary>
        /// Disposes the designer's component container before the base control disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeLineControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.LabelEdit = true;
            resources.ApplyResources(this.listView, "listView");
            this.listView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView_AfterLabelEdit);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnClearAll);
            this.panel1.Controls.Add(this.btnRemove);
            this.panel1.Controls.Add(this.btnAdd);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnClearAll
            // 
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Name = "TimeLineControl";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.listView, 0);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

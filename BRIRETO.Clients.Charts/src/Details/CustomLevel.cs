/*
 * Defines a horizontal level as line styling plus a numeric Value, an editor control for a list of
 * such levels, and the list type edited through CustomLevelsEditor. The control shows each level's
 * value as the item text and keeps the level itself in the item's Tag, so label edits write
 * straight back into the level object.
 */
using Tools = BRIRETO.Clients.Charts.Utils.Tools;
using BRIRETO.Clients.Charts.Details.Lines;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using Panel = System.Windows.Forms.Panel;

namespace BRIRETO.Clients.Charts.Details
{
    [XmlSerializable]
    [XmlInclude(typeof(Custom.NinjaTrader.Gui.Chart.Line))]
    public class CustomLevel : LineProperties
    {
        public CustomLevel()
            : base(Color.Black)
        {
        }

        public CustomLevel(double value, Color color, int width, System.Drawing.Drawing2D.DashStyle style)
            : base(color, width, style)
        {
            Value = value;
        }

        public double Value { get; set; }

        /// <summary>
        /// Orders levels by Value. A null level counts as NaN, which Comparer&lt;double&gt;.Default
        /// places before every number.
        /// </summary>
        public static readonly IComparer<CustomLevel> DefaultComparer = new Comparer();
		public class Comparer : IComparer<CustomLevel>
        {
            public int Compare(CustomLevel x, CustomLevel y)
            {
                var xVal = x?.Value ?? double.NaN;
                var yVal = y?.Value ?? double.NaN;
                return Comparer<double>.Default.Compare(xVal, yVal);
            }
        }
    }

    internal class CustomLevelControl : LinePropertiesControl
    {
        private IContainer components;

        public CustomLevelControl()
        {
            InitializeComponent();
            TextOf = TextOfInternal;
            TagOf = TagOfInternal;
            listView.Columns[0].Text = Resources.Localize("Level");
        }


        string TextOfInternal(LineProperties line, int a)
        {
            return (line as CustomLevel).Value.ToString();
        }

        object TagOfInternal(LineProperties line, int a)
        {
            return line;
        }


        private void listView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            var item = listView.Items[e.Item].Tag as CustomLevel;
            // A null Label means the user cancelled the edit without a change, so nothing is
            // parsed.
            if (e.Label == null)
            {
                e.CancelEdit = true;
                return;
            }
            // Parses with the current culture first and falls back to Tools.ToInvariantDouble;
            // when both fail the edit is cancelled and the level keeps its old value.
            try
            {
                item.Value = Double.Parse(e.Label);
            }
            catch
            {
                try
                {
                    item.Value = Tools.ToInvariantDouble(e.Label);
                }
                catch
                {
                    e.CancelEdit = true;
                }
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The new level starts at Value 0, and its row goes straight into label edit so the
            // user types the level.
            Add(new CustomLevel());
            listView.Items[listView.Items.Count - 1].BeginEdit();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Only the first selected row is removed.
            if (listView.SelectedItems.Count > 0)
                listView.SelectedItems[0].Remove();
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            listView.Items.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomLevelControl));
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
            // CustomLevelControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Name = "CustomLevelControl";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.listView, 0);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private Panel panel1;
        private Button btnRemove;
        private Button btnAdd;
        private Button btnClearAll;
    }

    [System.ComponentModel.Editor(typeof(CustomLevelsEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class CustomLevels: List<CustomLevel>
    {
        public event EventHandler Changed;

        /// <summary>
        /// Changed is raised only through this method, with null event args; List operations such
        /// as Add or Remove do not raise it.
        /// </summary>
        internal void OnChanged()
        {
            Changed?.Invoke(this, null);
        }

        public override string ToString()
        {
            // Returns localized text in place of the type name wherever the collection is
            // displayed as a string.
            return Resources.Localize("List of Levels");
        }
    }
}

/*
 * Edits a list of chart series styles in the line-properties list view. It adds a Type column at
 * index 1, so the columns are name, type, color, highlight, width and style. Some editing and
 * drawing is handled here and the rest goes back to LinePropertiesControl. Combo editors for chart
 * type and marker style are placed over the clicked cell. Their Leave handlers write the choice
 * back into the edited ChartStyle and into the cell text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.Charts.Utils
{
    public partial class ChartStyleEditor : LinePropertiesControl
    {
		public event EventHandler SelectedItemChanged;

		public ChartStyleEditor()
        {
            InitializeComponent();
            // Inserted after InitializeComponent, so it goes between the base columns that already
            // exist.
            var c = new ColumnHeader {Text = Resources.Localize("Type")};
            listView.Columns.Insert(1, c);
        }

		#region event handlers
        /// <summary>
        /// Area, column and range series show no width, and only line-type series get a drawn line
        /// style. Point series show the marker-style text, and the remaining types leave column 5
        /// blank.
        /// </summary>
        protected override void listView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            var line = listView.Items[e.ItemIndex].Tag as ChartStyle;
            switch (e.ColumnIndex)
            {
                case 0://Name and icon
                case 1://Type
                    e.DrawDefault = true;
                    break;
                case 2://Color
                    DrawColor(e);
                    break;
                case 3://HighlightOnMouseOver
                    e.DrawDefault = true;
                    break;
                case 4://Width
                    if (line.ChartType != SeriesChartType.SplineArea &&
                        line.ChartType != SeriesChartType.Area &&
                        line.ChartType != SeriesChartType.Column &&
                        line.ChartType != SeriesChartType.Range)
                        DrawWidth(e);
                    break;
                case 5:
                    if (line.ChartType == SeriesChartType.Line ||
                        line.ChartType == SeriesChartType.StepLine ||
                        line.ChartType == SeriesChartType.Spline)
                        DrawStyle(e);
                    else if (line.ChartType == SeriesChartType.Point)
                        e.DrawDefault = true;
                    break;
            }
        }
        #endregion

        protected override System.Windows.Forms.ListViewItem CreateItem(LineProperties line)
        {
            ChartStyle chartStyle = line as ChartStyle;
            System.Windows.Forms.ListViewItem listViewItem = base.CreateItem(line);
            string text = Resources.Localize(chartStyle.ChartType); 
            // The type text goes in at position 1 to match the inserted column. The last cell then
            // has its text overwritten with the marker style, which is seen only where drawing
            // uses the default, which is for Point series.
            listViewItem.SubItems.Insert(1, new System.Windows.Forms.ListViewItem.ListViewSubItem(listViewItem, text));
            listViewItem.SubItems[listViewItem.SubItems.Count - 1].Text = Resources.Localize(chartStyle.MarkerStyle);
            return listViewItem;
        }

        /// <summary>
        /// Routes a clicked column to an editor. Column 1 opens the chart-type combo. The last
        /// column opens the marker combo for Point series and the base style editor for line types.
        /// The width column is skipped for area-like types. Column 0 opens nothing here.
        /// </summary>
        protected override void ShowEditor(System.Windows.Forms.ListViewItem listViewItem, int index, int id)
        {
            var chartStyle = listViewItem.Tag as ChartStyle;
            var dataSeries = TagOf(chartStyle, listViewItem.Index) as DataSeries;
            if (index > 1)
            {
                // Lets the width picker show dots instead of lines for Point series.
                comboBoxWidth.DrawPoint = chartStyle.ChartType == SeriesChartType.Point;
                if (index == listViewItem.SubItems.Count - 1)
                {
                    if (chartStyle.ChartType == SeriesChartType.Point)
                    {
                        System.Windows.Forms.ListViewItem.ListViewSubItem listViewSubItem = listViewItem.SubItems[index];
                        cmbPointStyle.SelectedItem = chartStyle.MarkerStyle;
                        cmbPointStyle.Bounds = listViewSubItem.Bounds;
                        cmbPointStyle.Visible = true;
                        cmbPointStyle.BringToFront();
                        cmbPointStyle.Focus();
                        cmbPointStyle.Tag = listViewSubItem;
                        ActiveEditor = cmbPointStyle;
                        return;
                    }
                    if (chartStyle.ChartType != SeriesChartType.Line &&
                        chartStyle.ChartType != SeriesChartType.Spline &&
                        chartStyle.ChartType != SeriesChartType.StepLine)
                        return;
                }
                if (index == listViewItem.SubItems.Count - 2)
                {
                    if (chartStyle.ChartType == SeriesChartType.SplineArea ||
                        chartStyle.ChartType == SeriesChartType.Area ||
                        chartStyle.ChartType == SeriesChartType.Column ||
                        chartStyle.ChartType == SeriesChartType.Range)
                        return;
                }
                // index - 1 maps back to the base column order, which has no Type column.
                base.ShowEditor(listViewItem, index, index - 1);
                return;
            }
            if (index == 1)
            {
                // The choices come from the series itself, so each series offers only the types it
                // supports.
                cmbChartType.Items.Clear();
                foreach (SeriesChartType type in dataSeries.AvailableSeriesTypes)
                {
                    cmbChartType.Items.Add(type);
                }
                System.Windows.Forms.ListViewItem.ListViewSubItem listViewSubItem2 = listViewItem.SubItems[index];
                cmbChartType.SelectedItem = chartStyle.ChartType;
                cmbChartType.Bounds = listViewSubItem2.Bounds;
                cmbChartType.Visible = true;
                cmbChartType.BringToFront();
                cmbChartType.Focus();
                cmbChartType.Tag = listViewSubItem2;
                ActiveEditor = cmbChartType;
            }
        }

        private void cmbChartType_Leave(object sender, EventArgs e)
        {
            // Runs whenever focus leaves the combo. The selection is stored only when there is an
            // edited line and something is selected, and the combo is hidden either way.
            if (EditedLine != null && cmbChartType.SelectedItem != null)
            {
                SeriesChartType chartType = (EditedLine as ChartStyle).ChartType = (SeriesChartType) cmbChartType.SelectedItem;
                EditedItem.SubItems[1].Text = Resources.Localize(chartType);
            }
            cmbChartType.Visible = false;
            ActiveEditor = null;
        }

        protected override void DrawWidth(DrawListViewSubItemEventArgs e)
        {
            ChartStyle chartStyle = e.Item.Tag as ChartStyle;
            switch (chartStyle.ChartType)
            {
                case SeriesChartType.Point:
                    {
                        // For Point series, draws a line as long as it is thick, centred in the
                        // cell, which forms a square dot. With a cell spanning 0–40 and a width of
                        // 4, it runs from x=18 to x=22 at the vertical middle.
                        float middleY = (e.Bounds.Top + e.Bounds.Bottom) / 2f;
                        float left = (e.Bounds.Left + e.Bounds.Right - chartStyle.Width) / 2f;
                        using (Pen pen = new Pen(listView.ForeColor, chartStyle.Width))
                        {
                            e.Graphics.DrawLine(pen, left, middleY, left + chartStyle.Width, middleY);
                        }
                        break;
                    }
                default:
                    base.DrawWidth(e);
                    break;
            }
        }

		#region Marker Style
        private void cmbPointStyle_Leave(object sender, EventArgs e)
        {
            if (EditedLine != null && cmbPointStyle.SelectedItem != null)
            {
                (EditedLine as ChartStyle).MarkerStyle = cmbPointStyle.SelectedValue;
                // The cell gets the localized text of the marker style, the same text that
                // CreateItem uses.
                EditedItem.SubItems[EditedItem.SubItems.Count - 1].Text = Resources.Localize((EditedLine as ChartStyle).MarkerStyle);
            }
            cmbPointStyle.Visible = false;
            ActiveEditor = null;
        }
		#endregion

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
			// Raised with null event arguments.
			if (SelectedItemChanged != null)
				SelectedItemChanged(this, null);
        }

        public int SelectedIndex
        {
            get
            {
                // Returns -1 when nothing is selected.
                if (listView.SelectedIndices.Count > 0)
                    return listView.SelectedIndices[0];
                return -1;
            }
            set
            {
                listView.SelectedIndices.Clear();
                // An index out of range leaves the list with nothing selected.
                if (value < listView.Items.Count && value > -1)
                    listView.SelectedIndices.Add(value);
            }
        }

        /// <summary>
        /// The designer also wires this to the chart-type combo. Moving focus to the list view
        /// raises the combo's Leave event, and that event saves the choice.
        /// </summary>
        private void cmbPointStyle_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                listView.Focus();
        }
    }
}

/*
 * Base toolbar that undoes a drag ending outside its starting container. OnBeginDrag records the
 * strip's location, its panel, and the location of every strip in that panel's rows. If the
 * strip's new grandparent differs from the starting panel's parent, OnEndDrag joins it back to the
 * start panel at its start point and puts the other strips back where they were. ToString returns
 * the toolbar text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
    public class ToolStripUnhidden : System.Windows.Forms.ToolStrip
    {
        private readonly List<KeyValuePair<System.Windows.Forms.ToolStrip, Point>> StartState =
            new List<KeyValuePair<System.Windows.Forms.ToolStrip, Point>>();

        private Point StartDragPoint;
        private ToolStripPanel StartDragPanel;

        protected override void OnBeginDrag(EventArgs e)
        {
            base.OnBeginDrag(e);
            StartDragPoint = Location;
            StartDragPanel = Parent as ToolStripPanel;
            StartState.Clear();
            foreach (ToolStripPanelRow row in StartDragPanel.Rows)
            {
                foreach (System.Windows.Forms.ToolStrip ts in row.Controls)
                {
                    StartState.Add(new KeyValuePair<System.Windows.Forms.ToolStrip, Point>(ts, ts.Location));
                }
            }
        }

        protected override void OnEndDrag(EventArgs e)
        {
            base.OnEndDrag(e);
            if (StartDragPanel.Parent != Parent.Parent)
            {
                StartDragPanel.Join(this, StartDragPoint);
                foreach (KeyValuePair<System.Windows.Forms.ToolStrip, Point> p in StartState)
                {
                    p.Key.Location = p.Value;
                }
            }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}

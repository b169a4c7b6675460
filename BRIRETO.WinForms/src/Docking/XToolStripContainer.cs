/*
 * Re-docks a tool strip into the nearest side panel of the container: vertical strips go to the
 * left or right panel, horizontal ones to the top or bottom panel.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    public class XToolStripContainer : ToolStripContainer
    {
        //-----------------------------------------------------------------------------------------
        public XToolStripContainer()
            : base()
        {
        }

        //-----------------------------------------------------------------------------------------
        internal void Join(ToolStrips.ToolStrip toolStrip, Point screenLocation)
        {
            ToolStripPanel left, right;
            // The strip's bounds are mapped from its parent to the screen and then to this
            // container's coordinates, so the strip's Parent must be set.
            Rectangle screenRect = toolStrip.Parent.RectangleToScreen(toolStrip.Bounds);
            screenRect = RectangleToClient(screenRect);

            if (toolStrip.Orientation == Orientation.Vertical)
            {
                left = LeftToolStripPanel;
                right = RightToolStripPanel;
                // Picks the panel whose X is closer to the strip's, with the right panel winning
                // ties; a strip at X 30 with panels at 0 and 800 joins the left panel at the drop
                // point converted to that panel's client coordinates.
                if (Math.Abs(left.Location.X - screenRect.Location.X) < Math.Abs(right.Location.X - screenRect.Location.X))
                    left.Join(toolStrip, left.PointToClient(screenLocation));
                else
                    right.Join(toolStrip, right.PointToClient(screenLocation));
            }
            else
            {
                left = TopToolStripPanel;
                right = BottomToolStripPanel;

                // Makes the same choice by Y between the top and bottom panels, with the bottom
                // panel winning ties.
                if (Math.Abs(left.Location.Y - screenRect.Location.Y) < Math.Abs(right.Location.Y - screenRect.Location.Y))
                    left.Join(toolStrip, left.PointToClient(screenLocation));
                else
                    right.Join(toolStrip, right.PointToClient(screenLocation));
            }
        }
    }
}

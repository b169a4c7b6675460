/*
 * Stacks two children top and bottom with two dock sites, and serves their resize requests by
 * moving the split first and passing to the parent only what it cannot absorb. Shrinking moves the
 * split directly; growing takes height from the sibling down to its minimum height. Each request
 * ends by recomputing this control's minimum size and propagating it upward.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.WinForms.Docking.Split
{
    /// <summary>
    /// Like Panel, but with "IDockSite"'s.
    /// These can attract docked content.
    /// </summary>
    public class VSplit : SplitContainer, IResizeByRequest
    {
        public VSplit()
        {
            Orientation = Orientation.Horizontal;
            Sites.Add(new DockSiteSplit(this, DockPlace.Left, 0.2, 5));
            Sites.Add(new DockSiteSplit(this, DockPlace.Right, 0.2, 5));
        }

        public bool ResizeRequest(Control sender, Size deltaSize)
        {
            // If the request doesn't come from one of my children,
            // it run me into an endless loop:
            if (sender != One && sender != Two)
            {
                return false;
            }
            SuspendLayout();
            try
            {
                // Panel minimums are cleared so the split can move freely here, before
                // UpdateMinSize recomputes the minimums in the finally block.
                Panel1.MinimumSize = new Size(0, 0);
                Panel2.MinimumSize = new Size(0, 0);
                if (deltaSize.Height < 0)
                {
                    MoveSplit(sender, deltaSize.Height);
                    deltaSize.Height = 0;
                }
                else if (deltaSize.Height > 0)
                {
                    // Example: a sibling 100 high with minimum 40 and a delta of 80 gives
                    // targetheight max(40, 20) = 40 and targetdelta 60, so the split moves 60 and
                    // 20 is left for the parent.
                    Control other = sender == One ? Two : One;
                    int maxheight = other.MinimumSize.Height;
                    int targetheight = System.Math.Max(maxheight, other.Height - deltaSize.Height);
                    int targetdelta = other.Height - targetheight;
                    if (targetdelta > 0)
                    {
                        MoveSplit(sender, targetdelta);
                        deltaSize.Height -= targetdelta;
                    }
                }
                if (deltaSize.Height != 0 || deltaSize.Width != 0)
                {
                    // The wanted parent height is noted first; after forwarding, the split is
                    // moved by the gap between that target and the height the parent actually
                    // reached.
                    var targetheight = sender.Parent.Height + deltaSize.Height;
                    var result = DockContainer.CallParentResizeRequest(this, deltaSize);
                    MoveSplit(sender, targetheight - sender.Parent.Height);
                    return result;
                }
                return true;
            }
            finally
            {
                UpdateMinSize();
                ResumeLayout();
            }
        }

        // Set the movable split so the requested child is resized in height by deltaheight
        private void MoveSplit(Control sender, int deltaHeight)
        {
            // Growing the top child moves the split down and growing the bottom one moves it up;
            // Ratio never drops below 0.01.
            var factor = sender == One ? 1 : -1;
            var Delta = factor * deltaHeight;
            Ratio = System.Math.Max(0.01, 1.0 * (Panel1.Height + Delta) / (ClientRectangle.Height - Splitter.Height));
        }

        public override void UpdateMinSize()
        {
            base.UpdateMinSize();
            var p1 = One?.MinimumSize ?? new Size(0, 0);
            var p2 = Two?.MinimumSize ?? new Size(0, 0);
            // The minimum width is the wider child's; the minimum height is both children plus the
            // splitter.
            MinimumSize = new Size(
                System.Math.Max(p1.Width, p2.Width),
                p1.Height + p2.Height + Splitter.Height);
            DockContainer.PropagateMinSize(this);
        }
    }
}

/*
 * Sizes the panel's first child to fill its display rectangle, deferring the resize through
 * BeginInvoke once the window handle exists so it runs after the current layout pass; before that
 * it resizes at once so the child is right on first display.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace BRIRETO.WinForms.Controls
{
    // Help to fix a huge container flickering effect which
    // sometimes makes the form hard to look at
    public class DelayedLayoutPanel : Panel
    {
        public override LayoutEngine LayoutEngine { get; } = new DelayedLayout();

        // Delays the layout for the child to the next event message pump
        private class DelayedLayout : LayoutEngine
        {
            bool _settingBounds;

            public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
            {
                // DockChild sets this flag while assigning Bounds, so the layout that change
                // raises on the container is ignored instead of queuing another resize.
                if (_settingBounds) return false;

                var container1 = (DelayedLayoutPanel)container;

                if (container1.Controls.Count == 0) return false;

                // Only the first child is sized; others keep their own bounds.
                var fillControl = container1.Controls[0];
                var area = container1.DisplayRectangle;

                if (!container1.IsHandleCreated)
                {
                    // Display properly on startup
                    DockChild(area, fillControl);
                }
                else
                {
                    container1.BeginInvoke(
                        (Action<Rectangle, Control>)DockChild,
                        area, fillControl
                    );
                }

                return false;   // Don't center
            }

            void DockChild(Rectangle newBounds, Control child)
            {
                _settingBounds = true;
                child.Bounds = newBounds;
                _settingBounds = false;
            }
        }
    }
}

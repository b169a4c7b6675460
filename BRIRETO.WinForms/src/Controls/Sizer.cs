/*
 * A 7×7 grip that keeps itself in its parent's bottom-right corner and resizes the parent while
 * dragged with the left button. A left-button press stores the grab point, and each move adds the
 * pointer's offset from it to the parent's size. The grip is then re-anchored to the new corner,
 * so the offsets stay incremental.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace BRIRETO.WinForms.Controls {
    public class Sizer : Panel {
        private Point _mouseLanding = Point.Empty;

        public Sizer() {
            Cursor = Cursors.SizeNWSE;
            Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BackColor = Color.Red;
        }

        protected override void OnResize(EventArgs eventargs) {
            // Forces the fixed 7×7 size whenever any resize is attempted.
            Size = new Size(7, 7);
        }

        protected override void OnLocationChanged(EventArgs e) {
            if (Parent != null) {
                // Any move snaps back to the corner. Setting the same location again raises no
                // further change.
                Location = new Point(Parent.Width - Size.Width, Parent.Height - Size.Height);
            }

        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            // A press exactly at (0,0) equals Point.Empty, so it starts no drag.
            _mouseLanding = e.Location;
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            _mouseLanding = Point.Empty;
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (e.Button.HasFlag(MouseButtons.Left) && Parent != null && _mouseLanding != Point.Empty) {
                // For a grab at (3,3) and a move to (8,5), the parent grows by 5 in width and 2 in
                // height. Neither dimension drops below the parent's MinimumSize.
                int width = Math.Max(Parent.MinimumSize.Width, Parent.Size.Width + (e.X - _mouseLanding.X));
                int height = Math.Max(Parent.MinimumSize.Height, Parent.Size.Height + (e.Y - _mouseLanding.Y));
                Parent.Size = new Size(width, height);
            }
        }

        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20;  // Turn on WS_EX_TRANSPARENT
                return cp;
            }
        }

        /// <summary>
        /// Left empty so that nothing is painted behind the grip, which works with the transparent
        /// style.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent) { }
    }
}
